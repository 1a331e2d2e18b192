/*
 * Loads a resource at a path and deserializes its JSON into type T.
 */
namespace Welnevan.Controller.Services
{
	public interface IResourcesService
	{
		T LoadFromJson<T> (string path);
	}
}
