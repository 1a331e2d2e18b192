using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
	/// <summary>
	/// Makes the game's objects from their prefabs: the interface prefabs (popups, views, icons)
	/// from Resources/Prefabs by their name, the backgrounds from Resources by their own path, and
	/// the dynamic ones (the cars, fields, effects and tutorial windows, named "folder/Name.prefab")
	/// from the crud bundle that the boot downloads. Each object is a fresh copy of its prefab,
	/// named as the prefab (without Unity's "(Clone)"), at the root of the scene until its caller
	/// parents it.
	/// </summary>
	public class PrefabFactoryService : IPrefabFactoryService
	{
		public const string PrefabsFolder = "Prefabs/";
		public const string CrudFolder = "assets/gfx/crud/";
		private const string CloneSuffix = "(Clone)";

		private readonly ICarServices Services;

		public PrefabFactoryService(ICarServices services)
		{
			Services = services;
		}

		/// <summary>The level editor's factory: the editor holds the dynamic prefabs in its Resources (it loads no bundle).</summary>
		public PrefabFactoryService()
		{
		}

		public GameObject Create(string path)
		{
			return Instantiate(PrefabsFolder + path);
		}

		/// <summary>
		/// The path is taken from the Resources root with no Prefabs/ prefix, as the backgrounds
		/// need.
		/// </summary>
		public GameObject Load(string path)
		{
			return Instantiate(path);
		}

		public GameObject CreateButton(string prefabPath, string label, Action onClick)
		{
			GameObject go = Create(prefabPath);
			// A missing prefab has already been logged by Instantiate; the caller gets null.
			if (go == null)
			{
				return null;
			}

			// Inactive children are searched too, and only the first Text found gets the label.
			Text text = go.GetComponentInChildren<Text>(true);
			if (text != null)
			{
				text.text = label;
			}

			if (onClick != null)
			{
				// The Button must sit on the root object; a Button on a child is not found here.
				go.GetComponent<Button>().onClick.AddListener(onClick.Invoke);
			}

			return go;
		}

		public GameObject CreateDynamic(string prefabPath)
		{
			// The bundle path keeps ".prefab", but Resources.Load takes none: "cars/Red.prefab"
			// becomes "assets/gfx/crud/cars/Red".
			GameObject go = Services != null
				? Services.AssetBundleService.LoadCrudGameObject(CrudFolder + prefabPath)
				: Instantiate(CrudFolder + RemovePrefabExtension(prefabPath));
			if (go != null)
			{
				go.name = RemoveCloneSuffix(go.name);
			}

			return go;
		}

		private static GameObject Instantiate(string resourcePath)
		{
			GameObject prefab = Resources.Load<GameObject>(resourcePath);
			if (prefab == null)
			{
				Debug.LogError("No prefab at Resources/" + resourcePath);
				return null;
			}

			GameObject go = UnityEngine.Object.Instantiate(prefab);
			// Gives the copy the prefab's name, dropping the "(Clone)" that Object.Instantiate
			// appends.
			go.name = prefab.name;
			return go;
		}

		private static string RemovePrefabExtension(string path)
		{
			const string extension = ".prefab";
			return path != null && path.EndsWith(extension, StringComparison.OrdinalIgnoreCase)
				? path.Substring(0, path.Length - extension.Length)
				: path;
		}

		private static string RemoveCloneSuffix(string name)
		{
			return name != null && name.EndsWith(CloneSuffix, StringComparison.Ordinal)
				? name.Substring(0, name.Length - CloneSuffix.Length)
				: name;
		}
	}
}
