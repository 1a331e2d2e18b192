/*
 * Answers map layout queries: map count, element count and start index per map, asset path by
 * index, and map index for a level.
 */
namespace Welnevan.View
{
    public interface IMapInfoProvider
    {
        int GetElementCount(int map);
        int GetMapCount();
        int GetStartIndex(int index);
        string GetAssetPath(int index);

	    int GetMapIndex(int level);
    }
}
