/*
 * Hands out the update promises, creating each concrete promise type at most once per provider and
 * returning that same instance on later requests. Each public getter maps to one promise class and
 * delegates to GetOrCreatePromise. That method looks the type up in a dictionary and, if it is
 * missing, builds it by reflection with the shared services object. Because instances persist, any
 * state a promise keeps between runs, such as a completed flag, carries over into every executor
 * built from this provider.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.UpdateService.Promises;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService
{
    public class PromiseProvider : IPromisesProvider
    {
        readonly ICarServices services;

        readonly Dictionary<System.Type, IPromise> TypeToPromiseMap = new Dictionary<System.Type, IPromise>();

        public PromiseProvider(ICarServices services)
        {
            this.services = services;
        }

        public IPromise GetVersionsPromise()
        {
            return this.GetOrCreatePromise<GetVersionsPromise>();
        }

        public IPromise GetDownloadSettingsPromise()
        {
            return this.GetOrCreatePromise<DownloadSettingsPromise>();
        }

        public IPromise GetDownloadCrudBundlePromise()
        {
            return this.GetOrCreatePromise<DownloadCrudBundlePromise>();
        }

        public IPromise GetDownloadDiscountsPromise()
        {
            return this.GetOrCreatePromise<DownloadDiscountsPromise>();
        }
     
        public IPromise GetUpdateSocialPromise()
        {
            return this.GetOrCreatePromise<UpdateSocialPromise>();
        }

        public IPromise GetUpdateSocialRequestPromise()
        {
            return this.GetOrCreatePromise<UpdateSocialRequestPromise>();
        }

        public IPromise GetDownloadMapBundlePromise()
        {
            return this.GetOrCreatePromise<DownloadMapBundlePromise>();

        }

        public IPromise GetBlockingSynchronizeGameStatePromise()
        {
            return this.GetOrCreatePromise<BlockingSynchronizeGameStatePromise>();
        }

        public IPromise GetNoBlockingSynchronizeGameStatePromise()
        {
            return this.GetOrCreatePromise<NoBlockingSynchronizeGameStatePromise>();
        }

        public IPromise GetFacebookInitializerPromise()
        {
            return this.GetOrCreatePromise<FacebookInitializerPromise>();
        }

        public IPromise GetUpdateLevelPromise()
        {
            return this.GetOrCreatePromise<UpdateLevelPromise>();
        }

        /// <summary>
        /// T must derive from Promise. The type object is used as the dictionary key, so there is
        /// one entry per concrete class.
        /// </summary>
        IPromise GetOrCreatePromise<T>() where T : Promise
        {
            System.Type key = typeof(T);
            IPromise promise;
            if (!TypeToPromiseMap.TryGetValue(key, out promise))
            {
                // Activator.CreateInstance needs a public constructor that accepts the services
                // argument; a promise class without one throws here at run time instead of failing
                // to compile. The assignment inside Add both stores the new instance and sets the
                // value returned below.
                TypeToPromiseMap.Add(key, promise = (IPromise)System.Activator.CreateInstance(key, services));
            }
            return promise;
        }
    }
}
