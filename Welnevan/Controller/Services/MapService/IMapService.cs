/*
 * Contract for the level map. It exposes the maps, the info provider, the avatar creator and
 * controller, the element holder, the entrance, the episodes and the map manager, along with
 * start, scroll and offset positions. It handles level clicks, play-next and won-close actions,
 * entry and exit, clamping of a position, and preloading a map with a callback.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.View;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.MapService
{
    public interface IMapService
    {
        float StartPosition { get; }
        float ScrollPosition { get; }
        
        IMapInfoProvider Provider { get; }

        IAvatarCreator AvatarCreator { get; }
        
        IMap[] Maps { get; }

        int LastIndex { get; }
        
        IAvatarController AvatarController { get; }

        IMapElementsHolder ElementsHolder { get; }
        
        IMapEntrance MapEntrance { get; }
        
        #region Init
        void Init(System.Action onComplete);
        #endregion

        /// <summary>
        /// The first overload defaults the source to LevelStartSource.Default, and the second also
        /// takes a y position.
        /// </summary>
        void Clicked(int index, LevelStartSource source = LevelStartSource.Default);
        
        void Clicked(float yPosition, int index, LevelStartSource source);

        void OnWonPlayNext();
        
        void OnWonClose();

        void PlayNext();

        void NextClicked();
        
        /// <summary>
        /// Takes a float position and returns a float, limited by its name's min and max.
        /// </summary>
        float MinMaxPosition(float value);

        IMapManager MapManager { get; }

        IEpisodesController EpisodesController { get; }

        float MapOffset { get; }

        /// <summary>
        /// Returns a pair of ints for a level index.
        /// </summary>
        KeyValuePair<int, int> FindMapPositionIndices(int index);

        void OnExit();

        void OnEnter();
        
        void PreloadMap(int mapIndex, System.Action onMapPreloaded);

    }
}
