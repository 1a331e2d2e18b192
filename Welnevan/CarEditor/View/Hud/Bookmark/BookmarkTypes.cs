/*
 * The tabs of the editor's palette, chosen through IBookmarkPanel.SetBookmark.
 */
namespace Welnevan.CarEditor.View.Hud.Bookmark
{
    public enum BookmarkTypes
    {
        NONE,
        COLORS,
        BOARD,
        BLOCKERS,
        STATES,
        OBJECTIVES,
        SPECIAL_OBJECTS,
        SEED_FINDER
    }
}
