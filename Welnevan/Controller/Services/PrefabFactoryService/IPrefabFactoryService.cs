/*
 * Produces GameObjects from prefab paths through Create, Load and CreateDynamic, and through
 * CreateButton, which also takes a label and a click Action.
 */
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
	public interface IPrefabFactoryService
	{
		GameObject Create(string path);
		GameObject Load(string path);
		GameObject CreateButton(string prefabPath, string label, System.Action onClick);
		GameObject CreateDynamic(string prefabPath);
	}
}
