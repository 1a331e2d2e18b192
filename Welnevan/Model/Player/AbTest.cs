/*
 * An A/B test entry that adds a percentage to the fields inherited from CarStaticData. Versions
 * keeps a list of these.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Player
{
    public class AbTest : CarStaticData
    {
        public int percentage;
    }
}
