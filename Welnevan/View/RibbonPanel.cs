/*
 * Manages a pooled panel that shows the moves left. Show takes the object from the pool, parents
 * it to the game canvas, and attaches or reuses its ribbon and moves-left animators. Destroy
 * returns the object to the pool. HideRibbon, ShowRibbon, SetMovesDescription and both properties
 * read go, so Show must run first.
 */
using Welnevan.Controller.Services;
using Welnevan.View.Game.MovesLeftAnimator;
using Welnevan.View.Game.RibbonAnimator;
using UnityEngine;

namespace Welnevan.View {
    /// <summary>
    /// RibbonPanel. Shows a ribbon with the moves left.
    /// </summary>
    public class RibbonPanel : BaseGui, IRibbonPanel {
        private readonly IApplicationServices Services;

        /// <inheritdoc />
        public Vector3 CarPosition {
            // World-space position of the panel's local origin.
            get { return go.transform.TransformPoint(Vector3.zero); }
        }

        /// <inheritdoc />
        public GameObject Go {
            get { return go; }
        }

        /// <summary>
        /// The Animator.
        /// </summary>
        public IRibbonAnimator Animator { get; set; }

        ///<summary>Moves left Animator</summary>
        public IMovesLeftAnimator MovesLeftAnimator { get; set; }

        /// <summary>
        /// Creates a ribbon panel.
        /// </summary>
        /// <param name="services">Application Services.</param>
        public RibbonPanel(IApplicationServices services)
            : base(services.AudioService) {
            Services = services;
        }

        #region IRibbonPanel

        /// <inheritdoc />
        public void Show() {
            // Each call replaces go with an object from the pool.
            go = Services.PoolService.GetObject("RibbonPanel", true);
            go.transform.SetParent(Services.LayerService.GetGameCanvas(), false);

            // Reuses the component when the pooled object already has one and adds one otherwise;
            // Init runs on every Show either way.
            Animator = go.GetComponent<RibbonAnimator>() ?? go.AddComponent<RibbonAnimator>();
            Animator.Init(Services.SpriteFactoryService);

            // Same get-or-add pattern for the moves-left text child, which must exist under the
            // panel.
            GameObject mGO = go.transform.Find("MovesLeftText").gameObject;
            MovesLeftAnimator = mGO.GetComponent<MovesLeftAnimator>() ?? mGO.AddComponent<MovesLeftAnimator>();
            MovesLeftAnimator.Init(Services.AudioService);
        }

        /// <inheritdoc />
        public override void Destroy() {
            // Only hands the object back to the pool; go keeps its reference.
            Services.PoolService.SetObject(go);
        }

        /// <inheritdoc />
        public void HideRibbon() {
            go.SetActive(false);
        }

        /// <inheritdoc />
        public void ShowRibbon() {
            go.SetActive(true);
        }

        /// <inheritdoc />
        public void SetMovesDescription(string text) {
            go.transform.Find("MovesDescription").GetComponent<TMPro.TextMeshProUGUI>().text = text;
        }

        #endregion
    }
}
