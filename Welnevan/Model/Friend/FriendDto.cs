/*
 * Plain struct that pairs a player id string with an integer level.
 */
namespace Welnevan.Model.Friend
{
    public struct FriendDto
    {
        public string playerId;
        public int    level;
    }
}
