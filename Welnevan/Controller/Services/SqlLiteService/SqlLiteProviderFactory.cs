/*
 * Builds the mobile provider with a connector for the given writable folder and the main-thread
 * queue its callbacks are posted through.
 */
using Welnevan.Controller.Services.MainThread;
using Welnevan.Controller.Services.SqlLiteService.Connector;

namespace Welnevan.Controller.Services.SqlLiteService {

    public static class SqlLiteProviderFactory {
        public static ISqlLiteProvider CreateProvider(string writablePath, IThreadSafeQueue queue) {
            return new MobileSqlLiteProvider(queue, new SqlLiteConnector(writablePath));
        }
    }
}
