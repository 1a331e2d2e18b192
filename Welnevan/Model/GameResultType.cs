/*
 * Game result kinds DEFAULT and QUIT, with implicit values 0 and 1.
 */
namespace Welnevan.Model {

    public enum GameResultType
    {
        DEFAULT,
        QUIT
    }
}
