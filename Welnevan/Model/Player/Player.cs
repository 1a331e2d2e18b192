/*
 * Holds a player's profile fields. IsFake reports true when the id is null, empty or equal to
 * DEFAULT, which is also the field's initial value.
 */
namespace Welnevan.Model.Player
{
    public class Player
    {
        public const string DEFAULT = "";
        
        public string PlayerId = DEFAULT;
        public string url;
        public string name;
        public string email;
        public string gender;
        public string locale;

        public Player(string id)
        {
            PlayerId = id;
        }

        public bool IsFake()
        {
            return string.IsNullOrEmpty(PlayerId) || PlayerId.Equals(DEFAULT);
        }
    }
}
