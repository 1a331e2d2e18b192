/*
 * Resource kinds, with implicit values Life = 0 and Fuel = 1.
 */
namespace Welnevan.Controller.Services.PlayService
{
	public enum Resource
	{
		Life,
		Fuel,
	}
}
