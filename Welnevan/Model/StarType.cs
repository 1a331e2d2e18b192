/*
 * Three star levels, numbered 0 to 2 in declaration order.
 */
namespace Welnevan.Model {
    public enum StarType {
        FIRST = 0,
        SECOND = 1,
        THIRD = 2
    }
}
