using Welnevan.Controller.Services;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>
    /// The line of a made-up rival in a level's ranking, so that a player without friends in the
    /// game still has scores to beat. It looks like a friend's line.
    /// </summary>
    public class FakeFriendRankSlot : AbstractRankSlot
    {
        public FakeFriendRankSlot(ICarServices services) : base(services, PrefabUtils.FRIEND_LIST_SLOT)
        {
        }

        protected override string GetName()
        {
            // The rival's Id is shown as the name. The friend slot prefab makes the line look the
            // same as a real friend's.
            return Rank.fakeFriend.Id;
        }

        protected override string GetAvatarUrl()
        {
            return Rank.fakeFriend.Url;
        }
    }
}
