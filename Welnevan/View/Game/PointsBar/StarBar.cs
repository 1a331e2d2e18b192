/*
 * Wraps a star progress bar: a scrollbar whose size shows progress, and three star objects that
 * light up independently. The constructor finds the children by name and hides all stars. Setup
 * gives the on sprite to the stars and the off sprite to the markers. Destroy resets to no stars
 * and zero progress rather than destroying objects.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.UI;
using StarType = Welnevan.Controller.Services.Game.Controller.StarType;


namespace Welnevan.View.Game.PointsBar
{
    public class StarBar : IStarBar
    {
        private readonly Transform Transform;

        private readonly Scrollbar Scrollbar;

        private readonly GameObject FirstStar;
        private readonly GameObject SecondStar;
        private readonly GameObject ThirdStar;

        public StarBar(Transform transform)
        {
            Transform = transform;

            // The child names must match those in the bar's prefab.
            Scrollbar = transform.Find("Scrollbar").GetComponent<Scrollbar>();

            FirstStar = transform.Find("Star1").gameObject;
            FirstStar.SetActive(false);

            SecondStar = transform.Find("Star2").gameObject;
            SecondStar.SetActive(false);

            ThirdStar = transform.Find("Star3").gameObject;
            ThirdStar.SetActive(false);
        }

        public void Setup(UnityEngine.Sprite spriteOn, UnityEngine.Sprite spriteOff)
        {
            // All three stars share spriteOn and all three markers share spriteOff.
            SetSprite(new string[] { "Star1", "Star2", "Star3" }, spriteOn);
            SetSprite(new string[] { "StarMarker1", "StarMarker2", "StarMarker3" }, spriteOff);
        }

        public void AnimateScrollbar()
        {
            Scrollbar.GetComponent<Animator>().SetTrigger(AnimationHashes.SCROLLBAR_BOUNCE);
        }

        public void Destroy()
        {
            DeactivateStars();
            SetProgress(0);
        }

        public void ActivateStar(StarType star)
        {
            // The checks are independent. Each call activates at most one star and never turns
            // others off, so stars accumulate until DeactivateStars.
            if(star == StarType.FIRST)
                FirstStar.SetActive(true);
            if(star == StarType.SECOND)
                SecondStar.SetActive(true);
            if(star == StarType.THIRD)
                ThirdStar.SetActive(true);
        }

        public void DeactivateStars()
        {
            FirstStar.SetActive(false);
            SecondStar.SetActive(false);
            ThirdStar.SetActive(false);
        }

        public void SetProgress(float value)
        {
            // Progress is written as the scrollbar size, which Unity keeps within 0 to 1; 0.5
            // shows half.
            Scrollbar.size = value;
        }

        private void SetSprite(string[] children, UnityEngine.Sprite sprite)
        {
            for (int i = 0; i < children.Length; i++)
            {
                // Each name is looked up as a child of the bar's own transform.
                Transform.Find(children[i]).GetComponent<Image>().sprite = sprite;
            }
        }
    }
}
