/*
 * Holds three integer codes, 1177, 1178 and 1179, named for barrier, roller and runner signs.
 */
namespace Welnevan.Model
{
    public class EditorUtils
    {
        public static readonly int BarrierSign = 1177;
        public static readonly int RollerSign = 1178;
        public static readonly int RunnerSign = 1179;
    }
}
