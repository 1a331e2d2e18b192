/*
 * Turns image URLs into sprites by checking an in-memory dictionary first. When cache is requested
 * it then looks for a base64 JPEG copy in player prefs keyed by the URL, and only after that
 * downloads through WwwService. Hits call onLoaded synchronously; downloads call it later from
 * OnTextureLoaded, which also fills both caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.AvatarService
{
    public class AvatarService : IAvatarService
    {
		private readonly ICarServices Services;
		private readonly Dictionary<string, Sprite> Avatars = new Dictionary<string, Sprite>();

		public AvatarService(ICarServices services)
        {
			this.Services = services;
        }

        public void Get(string url, Action<Sprite> onLoaded, bool cache = false)
		{
			if (Avatars.ContainsKey(url))
			{
				onLoaded(Avatars[url]);
				return;
			}
			if (cache && Services.PlayerPrefsService.HasKey(url))
			{
				Sprite sprite = CreateAvatarFromCache(url);
				Avatars.Add(url, sprite);
				onLoaded(sprite);
				return;
			}

			Services.WwwService.LoadTexture(url,
				texture => { OnTextureLoaded(url, texture, onLoaded, cache); }, null);
		}

		private void OnTextureLoaded(string url, Texture2D texture, Action<Sprite> onLoaded, bool cache)
		{
			if (cache && !Services.PlayerPrefsService.HasKey(url))
			{
				// The JPEG is encoded at quality 100 and stored once per URL; an existing entry is
				// not overwritten.
				Services.PlayerPrefsService.SaveString(url, Convert.ToBase64String(texture.EncodeToJPG(100)));
			}

			// Two overlapping requests for the same URL both download; the later one finds the
			// first sprite already stored, destroys its own texture and reuses that sprite, so Add
			// never sees a duplicate key.
			if (Avatars.ContainsKey(url))
			{
				ObjectExtension.SafeDestroy(texture);
				onLoaded(Avatars[url]);
				return;
			}
			Sprite sprite = CreateSprite(texture);
			Avatars.Add(url, sprite);
			onLoaded(sprite);
		}

		private Sprite CreateSprite(Texture2D texture)
		{
			// The sprite covers the whole texture, pivots at its centre and maps 100 pixels to one
			// world unit, so a 200x200 avatar spans 2x2 units.
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f, 0, SpriteMeshType.FullRect);
		}

		private Sprite CreateAvatarFromCache(string url)
		{
			Texture2D loadedTexture = new Texture2D(100, 100, TextureFormat.ETC_RGB4, false);
			loadedTexture.LoadImage(Convert.FromBase64String(Services.PlayerPrefsService.GetString(url)));
			return CreateSprite(loadedTexture);
		}

    }
}
