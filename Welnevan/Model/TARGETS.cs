/*
 * Target kinds with implicit values: Unssuported is 0, object kinds run up to Bin at 10, Empty is
 * 11, and colors take 12 to 17, in an order that differs from FieldColor.
 */
namespace Welnevan.Model
{
	public enum TARGETS
	{
        Unssuported,
        Ambulance,
        Train,
        Tram,
        Snow,
        Chopper,
        Grass,
        Wreck,
        Balloon,
        Tire,
        Bin,
        Empty,
		Blue, 
		Green,
		Orange, 
		Red,
		Violet,
		Yellow
	}
}
