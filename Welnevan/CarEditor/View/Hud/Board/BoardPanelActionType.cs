/*
 * The operations that callers ask the board panel to perform through ExecuteAction.
 */
namespace Welnevan.CarEditor.View.Hud.Board
{
    public enum BoardPanelActionType
    {
        REFRESH,
        RESET,
        ADD_ROW,
        REMOVE_ROW,
        ADD_COLUMN,
        REMOVE_COLUMN,
        CREATE_FROM_DATA
    }
}
