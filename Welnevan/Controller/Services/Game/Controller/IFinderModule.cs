/*
 * Declares board queries for matches, neighbours and fields, several of them filtered by a
 * caller-supplied Predicate, and exposes an IFinderHelper for the narrower searches.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IFinderModule
    {
        IFinderHelper Helper { get; }
        /// <summary>
        /// Returns a list of groups, each of which is a list of field models.
        /// </summary>
        List<List<IFieldModel>> FindMatches();
        List<ITileModel> GetNeighbours(Point position, bool empty);
        List<IFieldModel> FindNeighbours(Point position, System.Predicate<IFieldModel> predicate);
        List<IFieldModel> FindFields(System.Predicate<IFieldModel> predicate);
        List<IFieldModel> FindNeighboursAndExtremes(Point position, System.Predicate<IFieldModel> predicate);
        bool IsMatchThree(Point point);
        bool HasStatus(IFieldModel field, CarStateTypes status);
    }
}
