namespace Welnevan.Controller
{
    /// <summary>What the running build says of itself: the client version sent with analytics and reviews.</summary>
    public class Config
    {
        /// <summary>
        /// Stays null until something outside this class assigns it.
        /// </summary>
        public string clientVersion;
    }
}
