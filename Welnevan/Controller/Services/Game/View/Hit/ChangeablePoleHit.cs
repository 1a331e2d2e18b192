namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a changeable pole (ChangeablePoleBehaviour) once all the poles are active: it leaves the board as a pole does.
    /// </summary>
    public class ChangeablePoleHit : PoleHit
    {
        /// <summary>
        /// Adds nothing to PoleHit; only the type differs.
        /// </summary>
        public ChangeablePoleHit(IBoardView view) : base(view)
        {
        }
    }
}
