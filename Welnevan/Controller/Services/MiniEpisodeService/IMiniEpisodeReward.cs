/*
 * Lists the named rewards for an id and level, and grants them with Award.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MiniEpisodeService
{
    public interface IMiniEpisodeReward
    {
        List<NamedReward> Get(int id, int level);
        void Award(int id, int level);
    }
}
