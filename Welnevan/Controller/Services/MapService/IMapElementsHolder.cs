/*
 * Keeps map elements, fetched by MapElementType, and is told when a map index is shown or hidden.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.MapService
{
    public interface IMapElementsHolder
    {
        IMapElement Get(MapElementType type);

        void Add(IMapElement element);

        void Remove(IMapElement element);

        void OnMapShown(int index);

        void OnMapHidden(int index);
    }
}
