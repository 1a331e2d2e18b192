/*
 * Click outcomes with explicit values 0 to 6, where Default is 0.
 */
namespace Welnevan.View
{
	public enum ClickAction
	{
		Default = 0,
		Close = 1,
		Retry = 2,
		FbFail = 3,
		Invite = 4,
		PromoBought = 5,
		SynchroFail = 6
        
    }
}
