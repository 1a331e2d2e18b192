namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// Carries no data; listeners register for this exact type.
    /// </summary>
    public class PlayerMissclickEvent : CarEvent
    {
    }
}
