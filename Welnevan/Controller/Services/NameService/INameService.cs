/*
 * Checks whether a name is set, sets one, and returns a random name string.
 */
namespace Welnevan.Controller.Services.NameService
{
	public interface INameService
	{
		bool IsNameSet { get; }

		void SetName(string name);
		string GetRandomName();
	}
}
