/*
 * Holds a title, description, image URL, prefix text and per-invite reward.
 */
namespace Welnevan.Model.Game.Objects
{
	public class BranchObject : StaticData
	{
		public string title;
		public string description;
		public string imageUrl;
		public string prefixText;
		public int rewardPerInvite;
	}
}
