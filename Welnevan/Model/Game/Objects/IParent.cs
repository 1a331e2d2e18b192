/*
 * Generic parent with a settable list of child objects and a read-only list of child ids, both
 * marked StringifyIgnore.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
    public interface IParent <T>
    {
        [StringifyIgnore]
        List<T> Children { get; set; }
        
        [StringifyIgnore]
        List<int> ChildrenById { get; }
    }
}
