/*
 * Renders a GameObject to a texture using a camera shift and returns a GameObject.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.RenderTextureService
{
	public interface IBackgroundRenderer
	{
		GameObject RenderToTexture(GameObject go, Vector3 cameraShift);
	}
}
