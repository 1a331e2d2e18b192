/*
 * A non-generic base shared by every Pool<T> type.
 */
namespace Welnevan.Controller.Utils.Pool {
    public abstract class AbstractPool {
        protected AbstractPool () {}
    }
}
