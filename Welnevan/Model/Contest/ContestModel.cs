/*
 * Holds one contest entry: the player id, score, timestamp and display name. The parameterless
 * constructor leaves every field at its default value.
 */
namespace Welnevan.Model.Contest
{
    public class ContestModel
    {
        public int score;
        public long timestamp;
        public string name;
        public string player_id;

        public ContestModel()
        {
        }
        
        public ContestModel(string playerId, int score, long timestamp, string name)
       {
            // The field uses the name player_id while the parameter is playerId.
            player_id = playerId;
            this.score = score;
            this.timestamp = timestamp;
            this.name = name;
        }
    }
}
