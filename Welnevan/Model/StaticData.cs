/*
 * Plain data record pairing an integer id with a hidden flag.
 */
namespace Welnevan.Model {
    public class StaticData {
        public int id;
        public bool hidden;
    }
}
