using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.DataStoreService
{
    public class EditorDataStoreService : IDataStoreService, Initializable
    {
        /// <summary>
        /// The helpers are assigned here because their setters are private and nothing else sets
        /// them.
        /// </summary>
        public EditorDataStoreService()
        {
            GameHelper = new EditorDataStoreGameHelper();
            ActionHelper = new EditorDataStoreActionHelper();
        }

        /// <summary>
        /// Never assigned, so it always reads null.
        /// </summary>
        public string SessionId { get; private set; }

        public void Init()
        {
        }

        public void FacebookInfo(FacebookSource source)
        {
        }

        public void FacebookFriend(string friendId)
        {
        }

        public void Device()
        {
        }

        public void Session()
        {
        }

        /// <summary>
        /// Both Game overloads are empty, so neither forwards to the other the way the live service
        /// does.
        /// </summary>
        public void Game(int value, int secondValue, params object[] context)
        {
        }

        public void Game(int value, params object[] context)
        {
        }

        public IDataStoreGameHelper GameHelper { get; private set; }

        public void Action(int value, params object[] context)
        {
        }

        public void Payment(float value, string isoCurrencyCode, string transactionId)
        {
        }

        public void CoinsChange(int value)
        {
        }

        public void PaymentInfo(string transactionId, string packName, GaPaymentSource source)
        {
        }

        public void Crash(string stackTrace, string name, string reason)
        {
        }

        public IDataStoreActionHelper ActionHelper { get; private set; }
    }

    /// <summary>
    /// Accepts every game-side report, such as boosts, levels, moves, scores, seeds, boards,
    /// tutorials, ratings and extra boosts, and discards it, since each method body is empty.
    /// </summary>
    internal class EditorDataStoreGameHelper : IDataStoreGameHelper
    {
        public void BoostBuy(BoostType boostType, int value)
        {
        }

        public void BoostUse(BoostType boostType)
        {
        }

        public void BoostWindow(BoostType boostType, string action, int value)
        {
        }

        public void BoostHelper(BoostType boostType, int value)
        {
        }

        public void Level(string type)
        {
        }

        public void Level(string type, int value)
        {
        }

        public void Level(string eventName, string type)
        {
        }

        public void Level(string eventName, string type, int value)
        {
        }

        public void Moves(string type, int value)
        {
        }

        public void Match(int value)
        {
        }

        public void Score(int value)
        {
        }

        public void SeedBoard(string type, string value)
        {
        }

        public void SeedCar(string type, int value)
        {
        }

        public void Stars(int value)
        {
        }

        public void Board(string type, string value)
        {
        }

        public void Target(string type, int value)
        {
        }

        public void Tutorial(string eventName)
        {
        }

        public void UserRating(int boardPosition, int rating)
        {
        }

        public void Section(int index, int value, string type)
        {
        }

        public void LivesCost(int level, int count)
        {
        }

        public void AddMoves(int level, int count)
        {
        }

        public void ExtraBoosts(int position, List<BoostType> extraBoostList)
        {
        }
    }

    /// <summary>
    /// Discards every client action report, such as lives, loading, requests, windows and spins,
    /// because no method here has a body.
    /// </summary>
    internal class EditorDataStoreActionHelper : IDataStoreActionHelper
    {
        public void Lives(string type)
        {
        }

        public void Lives(string eventName, string type)
        {
        }

        public void Lives(string eventName, int value)
        {
        }

        public void Loading(string type)
        {
        }

        public void Requests(int value)
        {
        }

        public void Window(string type, string action)
        {
        }

        public void Window(string eventName, string type, string action)
        {
        }

        public void Spin(string type)
        {
        }

        public void Spin(string type, string eventName)
        {
        }
    }
}
