/*
 * Uploads the player's improved scores to the server from a queue kept in SQLite. Nothing starts
 * until the update service reports completion; then it listens for score improvements and social
 * connection changes. While connected it works through the queue one entry at a time: read the
 * next entry, send it, delete it on success and read again, retrying after 30 seconds on failure,
 * until the queue is empty and the state returns to idle.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
    public class ScoreSender
    {
        private readonly ICarServices Services;

        public const float requestFailTimeout = 30f;

        enum ScoreSenderState
        {
            IDLE,
            WORK,
        }

        /// <summary>
        /// WORK means a read-send-delete chain is running; WorkIfCan starts one only from IDLE.
        /// </summary>
        private ScoreSenderState state;
        public bool connected;
        
        public ScoreSender(ICarServices services)
        {
            state = ScoreSenderState.IDLE;
            Services = services;
            Services.UpdateService.OnComplete += OnUpdateComplete;
        }

        private void OnUpdateComplete()
        {
            // Unsubscribing first makes the setup below run only once.
            Services.UpdateService.OnComplete -= OnUpdateComplete;
            Services.GameStateService.OnScoreImproved += OnScoreImproved;
            Services.EventService.AddListener<EventService.SocialConnectionChangeEvent>(OnSocialConnectionChange);
            // The starting connection state comes from the Facebook login status.
            connected = Services.FacebookService.IsLoggedIn;
            WorkIfCan();
        }

        private void Work()
        {
            Services.SqlLiteService.GetScoreToSend(OnScoreLoaded);
        }

        private void OnScoreLoaded(ScoreToSendModel obj)
        {
            // An empty queue or a lost connection ends the chain and returns to IDLE, so WorkIfCan
            // can start a new one later.
            if (obj == null || !connected)
            {
                state = ScoreSenderState.IDLE;
                return;
            }

            Services.HttpService.Send(new PutScoreRequest(
                Services.PlayerService.Player.PlayerId,
                obj.level,
                obj.score), OnSuccess, OnFail);
        }

        private void OnSuccess(PutScoreRequest obj)
        {
            // The deletion callback is Work, so the next queued score is read only after this one
            // is removed.
            Services.SqlLiteService.DeleteScoreToSend(obj.Level, obj.Score, Work);
        }

        private void OnFail(int obj)
        {
            Services.TweenService.Delay(requestFailTimeout, t => { Work(); });
        }

        private void OnScoreImproved(int position, int score)
        {
            // Queues the improved score and calls Work once the upsert completes.
            Services.SqlLiteService.UpsertScoreToSend(position, score, Work);
        }

        void OnSocialConnectionChange(EventService.SocialConnectionChangeEvent e)
        {
            connected = e.connected;
            WorkIfCan();
        }

        private void WorkIfCan()
        {
            if (state == ScoreSenderState.IDLE && connected)
            {
                state = ScoreSenderState.WORK;
                Work();
            }
        }
    }
}
