/*
 * Names three boost events, numbered 0 to 2: Choose, ChooseEmpty and Cancel.
 */
namespace Welnevan.Model
{
	public enum BoostEventType
	{
		Choose,
		ChooseEmpty,
		Cancel
	}
}
