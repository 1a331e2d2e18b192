/*
 * Board field kinds with explicit values 0 to 8, where Car is 0.
 */
namespace Welnevan.Model
{
	public enum FIELDS
	{
		Car = 0,
		Blocker = 1,
		Target = 2,
		Arrow = 3,
		Special = 4,
		Empty = 5,
        Police = 6,
        Roller = 7,
        Runner = 8
	}
}
