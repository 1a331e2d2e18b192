/*
 * Names the level editor's two modes: Default and SeedFinder.
 */
namespace Welnevan.CarEditor.Models
{
    public enum LevelEditorMode
    {
        Default,
        SeedFinder
    }
}
