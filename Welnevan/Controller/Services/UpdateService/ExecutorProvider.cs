/*
 * Builds the promise chain for one synchronization run as an executor. Every chain starts with the
 * versions, settings and discounts promises added through Always, followed by Than steps. The
 * first-entry path adds Facebook initialization and a non-blocking game-state sync, while later
 * runs use a blocking sync instead. The single PromiseProvider created in the constructor caches
 * promises by type, so successive executors share the same promise objects and whatever state
 * those objects keep.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.UpdateService.Promises;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService
{
    public class ExecutorProvider : IExecutorProvider
    {
        readonly ICarServices services;

        readonly Dictionary<System.Type, IPromise> TypeToPromiseMap = new Dictionary<System.Type, IPromise>();

        public IPromisesProvider promiseProvider;

        public ExecutorProvider(ICarServices services)
        {
            this.services = services;
            this.promiseProvider = new PromiseProvider(services);
        }

        public IExecutor CreateExecutor(bool IsFirstEnter, System.Action OnFinished, System.Action OnCorupted)
        {
            // Each call builds a new executor, but the promises added to it below come from the
            // provider's shared cache.
            IExecutor executor = new Executor(services.MeasureService);

            executor
                .Always(promiseProvider.GetVersionsPromise())
                .Always(promiseProvider.GetDownloadSettingsPromise())
                .Always(promiseProvider.GetDownloadDiscountsPromise());
            // UpdateService passes true for its first run and false for later runs.
            if (IsFirstEnter)
            {
                executor
                    .Than(promiseProvider.GetFacebookInitializerPromise())
                    .Than(promiseProvider.GetNoBlockingSynchronizeGameStatePromise());
            }
            else
            {
                executor
                    .Than(promiseProvider.GetBlockingSynchronizeGameStatePromise());
            }
            // Both paths then run the level, social, social request, crud bundle and map bundle
            // steps in this order.
            return executor
                .Than(promiseProvider.GetUpdateLevelPromise())
                .Than(promiseProvider.GetUpdateSocialPromise())
                .Than(promiseProvider.GetUpdateSocialRequestPromise())
                .Than(promiseProvider.GetDownloadCrudBundlePromise())
                .Than(promiseProvider.GetDownloadMapBundlePromise())
                .OnFinished(OnFinished)
                .OnCorupted(OnCorupted);
        }
    }
}
