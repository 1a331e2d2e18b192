/*
 * A friend read from the Graph API; its name and large-picture fields make up the friends query.
 */
using Welnevan.Model.Facebook;

namespace Welnevan.Controller.Services.FacebookService
{
    [GraphFields("name", "picture.type(large)")]
    public class CarFbFriend : FbFriend
    {
    }
}
