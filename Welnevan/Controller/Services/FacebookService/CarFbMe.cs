/*
 * The signed-in player read from the Graph API; its listed fields make up the /me query, and
 * email, gender and locale receive them.
 */
using Welnevan.Model.Facebook;

namespace Welnevan.Controller.Services.FacebookService
{
    [GraphFields("name", "email", "gender", "locale", "picture.type(large)")]
    public class CarFbMe : FbMe
    {
        public string email;
        public string gender;
        public string locale;
    }
}
