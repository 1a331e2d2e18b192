/*
 * Dev-panel reset of local data. It deletes the cached binary files for game state, settings,
 * versions, the fake friends seed and the unlock model, wipes the AWS wrapper's stored data and
 * clears all PlayerPrefs.
 */
using System.IO;
using Welnevan.Controller.Services.AwsService;
using Welnevan.Model.Friend;
using Welnevan.Model.Game;
using Welnevan.Model.Player;
using Welnevan.Model.Unlock;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class ClearCacheButton: IDevButton
    {
        private readonly ICarServices Services;

        public ClearCacheButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            // File.Delete does not throw when a file is absent, so pressing this again on a
            // cleared cache still works.
            File.Delete(GetFilePath<GameState>());
            File.Delete(GetFilePath<Settings>());
            File.Delete(GetFilePath<Versions>());
            File.Delete(GetFilePath<FakeFriendsSeed>());
            File.Delete(GetFilePath<UnlockModel>());
            (Services.AwsService as AwsService.AwsService).Wrapper.Wipe();
            PlayerPrefs.DeleteAll();
        }

        public string Title()
        {
            return "ClearCache";
        }

        private string GetFilePath<T>()
        {
            // The file name is the type's short name, so GameState maps to
            // persistentDataPath/GameState.bin.
            string name = typeof(T).Name;
            return Application.persistentDataPath + "/" + name + ".bin";
        }
    }
}
