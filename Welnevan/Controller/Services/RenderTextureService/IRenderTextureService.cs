/*
 * Updatable service contract that maps a string value to a GameObject.
 */
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.RenderTextureService {
    public interface IRenderTextureService : Updatable  {
	    GameObject GetOrCreateText(string value);
    }
}
