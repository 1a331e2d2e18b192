/*
 * Hands out IPromise instances, the type that IExecutor.Than and Always accept, for map and crud
 * bundle downloads, social and level updates, game state synchronization, Facebook initialization,
 * and discount, settings and version downloads. Game state synchronization comes in blocking and
 * non-blocking forms.
 */
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService
{
    public interface IPromisesProvider
    {
        IPromise GetDownloadMapBundlePromise();

        IPromise GetDownloadCrudBundlePromise();

        IPromise GetUpdateSocialRequestPromise();

        IPromise GetUpdateSocialPromise();

        IPromise GetUpdateLevelPromise();

        IPromise GetBlockingSynchronizeGameStatePromise();

        IPromise GetNoBlockingSynchronizeGameStatePromise();

        IPromise GetFacebookInitializerPromise();

        IPromise GetDownloadDiscountsPromise();

        IPromise GetDownloadSettingsPromise();

        IPromise GetVersionsPromise();
    }
}
