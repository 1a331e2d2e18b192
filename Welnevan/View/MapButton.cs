using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// A level node of the map. It is open when the player has reached its level; a tap on an open
    /// node asks the map service for that level (the level-start popup).
    /// The tap reaches it through the map's input (MapManager), which finds the node's collider.
    /// </summary>
    public class MapButton : IMapButton
    {
        public const string Prefab = "MapButton";

        private readonly ICarServices Services;

        public int Index { get; private set; }

        public GameObject GO { get; private set; }

        public bool IsOpen
        {
            // With Level 5, the node of level 5 is open and the node of level 6 is locked.
            get { return Index <= Services.GameStateService.Level; }
        }

        public MapButton(ICarServices services, GameObject parent, int index, Vector3 position)
        {
            Services = services;
            Index = index;

            GO = Services.PrefabFactoryService.Create(Prefab);
            GO.name = "Level_" + index;
            GO.transform.SetParent(parent.transform, false);
            GO.transform.position = new Vector3(position.x, position.y, GO.transform.position.z);
            // MapManager finds tapped nodes with Physics2D.OverlapPoint, which only hits
            // colliders.
            if (GO.GetComponent<Collider2D>() == null)
            {
                GO.AddComponent<Collider2D>();
            }
            // The open or locked look is taken only when Refresh runs; it does not follow the
            // level by itself.
            Refresh();
        }

        /// <summary>Shows the node open or locked.</summary>
        public void Refresh()
        {
            GO.transform.Find("Open").gameObject.SetActive(IsOpen);
            GO.transform.Find("Locked").gameObject.SetActive(!IsOpen);
            GO.transform.Find("Number").GetComponent<TMPro.TextMeshProUGUI>().text = Index.ToString();
        }

        public void Click()
        {
            if (!IsOpen)
            {
                return;
            }

            // Input is turned off before the level is asked for, so no further tap or drag reaches
            // the map while the popup opens.
            Services.InputService.Deactivate();
            Services.MapService.Clicked(Index);
        }

        public void Destroy()
        {
            Object.Destroy(GO);
        }
    }
}
