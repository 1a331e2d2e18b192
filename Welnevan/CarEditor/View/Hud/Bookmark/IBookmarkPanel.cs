namespace Welnevan.CarEditor.View.Hud.Bookmark
{
    /// <summary>The editor's palette: the tabs (bookmarks) and the objects of the chosen tab.</summary>
    public interface IBookmarkPanel
    {
        /// <summary>
        /// The objectives popup calls this twice after OK, to COLORS and then to OBJECTIVES, to
        /// bring the objectives tab back.
        /// </summary>
        void SetBookmark(BookmarkTypes type);
    }
}
