/*
 * Fills the ranking slot with the player's name and picture, falling back to a translated label
 * when the rank has no named player.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;

namespace Welnevan.View
{
    /// <summary>The player's own line in a level's ranking.</summary>
    public class PlayerRankSlot : AbstractRankSlot
    {
        public PlayerRankSlot(ICarServices services) : base(services, PrefabUtils.FRIEND_LIST_SLOT)
        {
        }

        protected override string GetName()
        {
            var player = Rank.player;
            if (player == null || string.IsNullOrEmpty(player.name))
            {
                return Services.TranslationService.Translate("RankSlot_You");
            }

            return player.name;
        }

        /// <summary>
        /// A rank without a player gives no URL.
        /// </summary>
        protected override string GetAvatarUrl()
        {
            return Rank.player != null ? Rank.player.url : null;
        }
    }
}
