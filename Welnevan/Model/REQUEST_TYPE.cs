/*
 * Social request kinds, the type of IRequestModel.type, where UNSUPPORTED is 0.
 */
namespace Welnevan.Model
{
	public enum REQUEST_TYPE
	{
		UNSUPPORTED = 0,
		HEART_ASK = 1,
		HEART_ASK_REPLY = 2
	}
}
