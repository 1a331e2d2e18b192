/*
 * Picks the next seed string for a board from its regular (hard) or easy seed lists, without
 * repeats until a list has been used up. Per-board played lists and a games-played count are
 * cached in memory and saved to local storage after each pick. The chosen string is split into a
 * seed and a secret and returned with the seed's rating. The caller's random value drives the
 * shuffle and is the fallback seed and secret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.LocalStorage;
using Welnevan.Controller.Services.RatingService;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.Utils;

namespace Welnevan.Controller.Services.PlayService.Provider
{
    [LogAttributes("SeedsProvider")]
    public class SeedsProvider : ISeedsProvider
    {
		public const char COMMA = ',';
		private readonly ILocalStorageService LocalStorageService;
		private readonly IRatingService SeedRatingService;
		private readonly Dictionary<int, PlayedSeeds> BoardIdToSeed = new Dictionary<int, PlayedSeeds>();

		public SeedsProvider(
			ILocalStorageService localStorageService, 
			IRatingService seedRatingService
		)
		{
			LocalStorageService = localStorageService;
			SeedRatingService = seedRatingService;
		}
		
		public IGameSeedsModel GetAvailableSeeds (Board board, int random, bool isBoardConquered)
		{
			var playedSeeds = GetPlayedSeeds(board.Id);
			var result = "";
			var type = SeedType.Easy;

			if (playedSeeds != null) {
				result = GetNextSeed (board, playedSeeds, random, isBoardConquered, out type);
				// Incremented after choosing, so CanUseHardSeeds sees the count from before this
				// game.
				playedSeeds.GamesPlayed++;
				LocalStorageService.Save (playedSeeds, board.Id.ToString ());
			}

			return FormatStringToGameSeedsModel (board.position, random, result, type);
		}

		public void ResetSeed(int boardId)
		{
			var playedSeeds = GetPlayedSeeds(boardId);
			if (playedSeeds.EasySeeds != null) { playedSeeds.EasySeeds.Clear(); }
			if (playedSeeds.RegularSeeds != null) { playedSeeds.RegularSeeds.Clear(); }

			LocalStorageService.Save(playedSeeds, boardId.ToString());
		}

		private string GetNextSeed(
			Board board, 
			PlayedSeeds playedSeeds, 
			int random,
			bool isBoardConquered, 
			out SeedType type
		)
		{
			var result = "";

			// Example with a threshold of 3: games 0 to 2 use hard seeds. From game 3 on, easy
			// seeds are used unless the board is conquered, which keeps hard seeds on.
			if (CanUseHardSeeds (board, playedSeeds, isBoardConquered)) {
				result = GetRandomHardSeeds (board, playedSeeds, random);
				playedSeeds.RegularSeeds.Add (result);
				type = SeedType.Hard;
			} else {
				if (CanUseEasySeed (board)) {
					result = GetRandomEasySeed (board, playedSeeds, random);
					playedSeeds.EasySeeds.Add (result);
				}
				// Reported as Easy even when the board has no easy seeds and the result stays
				// empty.
				type = SeedType.Easy;
			}

			return result;
		}

		private bool CanUseHardSeeds (Board board, PlayedSeeds playedSeeds, bool isBoardConquered)
		{
			return
				board.regularSeeds != null &&
				board.regularSeeds.Count > 0 &&
				(isBoardConquered || playedSeeds.GamesPlayed < board.gamesRequiredToChangeSeed [0]);
		}

		private string GetRandomHardSeeds (Board board, PlayedSeeds playedSeeds, int random)
		{
			// Once as many seeds have been played as the board has, the history is cleared and the
			// cycle starts over.
			if (board.regularSeeds.Count <= playedSeeds.RegularSeeds.Count) {
				playedSeeds.RegularSeeds.Clear ();
			}

			return FindRandomUnrepeatedString (playedSeeds.RegularSeeds, board.regularSeeds, random);
		}

		private bool CanUseEasySeed (Board board)
		{
			return 
				board.easySeeds != null &&
				board.easySeeds.Count > 0;
		}

		private string GetRandomEasySeed (Board board, PlayedSeeds playedSeeds, int random)
		{
			if (board.easySeeds.Count <= playedSeeds.EasySeeds.Count) { 
				playedSeeds.EasySeeds.Clear (); 
			}

			return FindRandomUnrepeatedString (playedSeeds.EasySeeds, board.easySeeds, random);
		}

		private PlayedSeeds GetPlayedSeeds(int boardId)
		{
			if (!BoardIdToSeed.ContainsKey(boardId)) { return LoadOrCreatePlayedSeeds(boardId); }
			return BoardIdToSeed[boardId];
		}

		private PlayedSeeds LoadOrCreatePlayedSeeds(int boardId)
		{
			PlayedSeeds result = null;
			
			if (LocalStorageService.DoesExist<PlayedSeeds>(boardId.ToString())) { 
				result = LocalStorageService.Load<PlayedSeeds>(boardId.ToString()); 
			}
			
			if (result == null) { result = new PlayedSeeds(); }
			
			BoardIdToSeed.Add(boardId, result);
			
			return result;
		}	

		private string FindRandomUnrepeatedString(List<string> seeds, List<string> list, int random)
		{
			// Shuffles with the caller's random value and returns the first entry not yet played,
			// or an empty string when every entry has been played.
			var randomList = List.ShuffleFY(list, random);

			for (var i = 0; i < randomList.Count; i++) {
				if (!seeds.Contains(randomList[i])) {
					return randomList[i];
				}
			}
			
			return "";
		}

		private IGameSeedsModel FormatStringToGameSeedsModel(int position, int random, string result, SeedType type)
		{
			var seed = random.ToString(); 
			var secret = random;
			
			// An empty string has IndexOf -1, which equals Length - 1, so both seed and secret
			// fall back to random. "abc," gives seed "abc" with random as secret. "abc,42" gives
			// seed "abc" and secret 42.
			if (result.IndexOf(COMMA) != (result.Length - 1)) { //secret seed
				var values = result.Split(COMMA);
				seed = values[0];
				secret = ConvertToInt(values[1]);
			} else if (!string.IsNullOrEmpty(result)) {
				seed = result.Remove(result.Length - 1);
			}
			
			return new GameSeedsModel(seed, secret, type, SeedRatingService.GetSeedRating(position, seed));
		}
		
		private int ConvertToInt(string seed)
		{
			// A secret that is not numeric becomes 0.
			try { return System.Convert.ToInt32(seed); } catch { return 0;}
		}
	}
}
