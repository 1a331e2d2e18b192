/*
 * Request outcomes with implicit values 0 to 4, from None to Success.
 */
namespace Welnevan.Model
{
    public enum RequestResult
    {
        None,
        Error,
        Cancel,
        Empty,
        Success
    }
}
