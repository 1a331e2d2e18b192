/*
 * Developer button that renders an empty GameObject to a texture, then destroys the source, the
 * resulting texture and sprite, and the rendered object.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class RenderViewCreateAndDestroyButton : IDevButton
	{
		private readonly ICarServices Services;

		public RenderViewCreateAndDestroyButton(ICarServices services)
		{
            this.Services = services;
        }

        public void Action()
        {
			GameObject gameObject = new GameObject("dupa");
			GameObject renderedGo = Services.RendererBackground.RenderToTexture(gameObject, Vector3.zero);
			GameObject.Destroy(gameObject);		
			// A texture and sprite created at runtime are not freed with their GameObject, so each
			// is destroyed explicitly. Destroy waits until the end of the frame, so these
			// GetComponent reads still find the renderer.
			Object.Destroy(renderedGo.GetComponent<SpriteRenderer>().sprite.texture);
			Object.Destroy(renderedGo.GetComponent<SpriteRenderer>().sprite);
			Object.Destroy(renderedGo);
		}
   

        public string Title()
        {
            return "RenderCreateAndDestroyButton";
		}
	}
}
