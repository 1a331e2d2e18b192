/*
 * Plain data holder for a friend's player id, level progress, URL and name.
 */
namespace Welnevan.Model.Friend
{
    public class Friend
    {
        public string playerId;
        public int levelProgress;
        public string url;
        public string name;
    }
}
