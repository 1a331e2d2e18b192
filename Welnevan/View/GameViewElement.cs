/*
 * Game view parts that IGameView.ChangeLayer and ChangeSortingOrder act on.
 */
namespace Welnevan.View
{
    public enum GameViewElement
    {
        RibbonPanel,
        ScorePanel,
        ObjectivesPanel
    }
}
