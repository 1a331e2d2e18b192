namespace Welnevan.Controller.Services.EventService
{
    /// <summary>
    /// EventService reuses one instance and sets level before each dispatch.
    /// </summary>
    public class RankRefreshedEvent : CarEvent
    {
        public int level;
    }
}
