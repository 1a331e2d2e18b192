namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// EventService reuses one instance and sets connected before each dispatch.
    /// </summary>
    public class SocialConnectionChangeEvent : CarEvent
    {
        public bool connected;
    }
}
