/*
 * Supplies the name and picture address of a friend's ranking line to the shared rank slot base,
 * which uses the FRIEND_LIST_SLOT prefab.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>A Facebook friend's line in a level's ranking.</summary>
    public class FriendRankSlot : AbstractRankSlot
    {
        public FriendRankSlot(ICarServices services) : base(services, PrefabUtils.FRIEND_LIST_SLOT)
        {
        }

        protected override string GetName()
        {
            // A rank without a friend gives an empty name and a null avatar address.
            return Rank.friend != null ? Rank.friend.name : string.Empty;
        }

        protected override string GetAvatarUrl()
        {
            return Rank.friend != null ? Rank.friend.url : null;
        }
    }
}
