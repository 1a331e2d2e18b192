/*
 * Keeps the registered map elements and shows or hides those whose map index matches the map being
 * shown or hidden.
 */
using System.Collections.Generic;
using Welnevan.Model;

namespace Welnevan.Controller.Services.MapService
{
	public class MapElementsHolder : IMapElementsHolder
	{
		private readonly List<IMapElement> Elements = new List<IMapElement>();
		/// <summary>
		/// Duplicates are allowed, but Get only ever returns the earliest one.
		/// </summary>
		public void Add(IMapElement element)
		{
			Elements.Add(element);
		}

		public IMapElement Get(MapElementType type)
		{
			// Returns the first element of that type, or null when none is registered.
			return Elements.Find(e => e.Type == type);
		}

		public void Remove(IMapElement element)
		{
			Elements.Remove(element);
		}

		public void OnMapShown(int index)
		{
			for (int i = 0; i < Elements.Count; i++)
			{
				if (Elements[i].MapIndex == index)
				{
					Elements[i].Show();
				}
			}
		}

		public void OnMapHidden(int index)
		{
			for (int i = 0; i < Elements.Count; i++)
			{
				if(Elements[i].MapIndex == index)
				{
					Elements[i].Hide();
				}
			}
		}
	}
}
