/*
 * Dev-panel validator for board seeds. For each A/B test in the client versions, and then for test
 * id -1, it requests English settings from the server and checks every board's easy and regular
 * seeds in that request's callback. Seeds of three characters or fewer must be plain integers.
 * Longer seeds must be digit pairs of car colour and direction, one pair per random car field,
 * with each colour present both in the car list and in the board's randomness pool. Each board's
 * gamesRequiredToChangeSeed length is checked as well, and every problem is passed to
 * LogWrongSeed.
 */
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Services.TranslationServices;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class CheckSeedsButton : IDevButton
    {
        private readonly ICarServices Services;

        public CheckSeedsButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            List<Model.Player.AbTest> tests = Services.UpdateService.ClientVersions.tests;
            for (int i = 0; i < tests.Count; i++)
            {
                // Each test id triggers its own settings request, and checking happens in that
                // request's callback.
                CheckTest(tests[i].Id);
            }

            // After the listed tests, settings fetched with test id -1 are checked as well.
            CheckTest(-1);
        }

        private void CheckTest(int testId)
        {
            // Settings are always requested in English, whatever the device language is.
            string languageCode = Languages.GetLanguageCode(SystemLanguage.English);
            Services.HttpService.Send(
                new GetSettingsRequest(testId, languageCode, Services.UpdateService.ServerVersions.settingsVersion),
                request =>
                {
                    // The settings JSON string from the response is parsed here, and the cars are
                    // put into a list so that board checks can look them up by Id.
                    Settings settings = JSON.Parse<Settings>(request.Settings);
                    List<Car> cars = new List<Car>(settings.Car);
                    // The counter is passed by ref, so every CheckBoard call for this response
                    // adds to one running total.
                    int seedsChecked = 0;
                    for (int i = 0; i < settings.Boards.Count; i++)
                    {
                        CheckBoard(testId, settings.Boards[i], cars, ref seedsChecked);
                    }
                },
                value => { });
        }

        public string Title()
        {
            return "CheckSeeds";
        }

        /// <summary>
        /// Runs every check for one board; failures go to LogWrongSeed and never stop the loop, so
        /// later seeds and boards are still checked.
        /// </summary>
        private void CheckBoard(int testId, Board board, List<Car> cars, ref int seedsChecked)
        {
            // Easy seeds are collected first and regular seeds after them, each with its comma
            // suffix removed by ParseSeeds.
            List<string> boardSeeds = new List<string>();
            List<string> easySeeds = board.easySeeds;
            List<string> seeds = board.regularSeeds;
            // Null or empty seed lists are skipped.
            if (easySeeds != null && easySeeds.Count > 0)
            {
                ParseSeeds(testId, board, easySeeds, boardSeeds);
            }

            if (seeds != null && seeds.Count > 0)
            {
                ParseSeeds(testId, board, seeds, boardSeeds);
            }

            for (int i = 0; i < boardSeeds.Count; i++)
            {
                string seed = boardSeeds[i];
                // Seeds of three characters or fewer are treated as plain numbers. For example,
                // "42" goes through the numeric and int checks, while "1324" is checked as car
                // data.
                if (seed.Length <= 3)
                {
                    AssertIsNumeric(testId, board, seed);
                    AssertCanBeParsedToInt(testId, board, seed);
                }
                else
                {
                    AssertBoardCanBeCreated(testId, board, seed, cars);
                }

                seedsChecked++;
            }

            // The board-level rule is checked once per board, even when the board has no seeds.
            AssertBoardRequiredSeeds(testId, board);
        }

        private void AssertBoardRequiredSeeds(int testId, Board board)
        {
            // A board with a non-null boards list needs exactly two gamesRequiredToChangeSeed
            // entries; a board without one needs exactly one.
            if (board.boards != null && board.gamesRequiredToChangeSeed.Length != 2)
            {
                LogWrongSeed(testId, board, "Expected gamesRequiredToChangeSeed length to be 2 for hard board");
            }

            if (board.boards == null && board.gamesRequiredToChangeSeed.Length != 1)
            {
                LogWrongSeed(testId, board, "Expected gamesRequiredToChangeSeed length to be 1 board without boards");
            }
        }

        private void AssertIsNumeric(int testId, Board board, string seed)
        {
            // The pattern accepts only the ASCII digits 0-9, and it also matches the empty string.
            if (!Regex.IsMatch(seed, "^[0-9]*$"))
            {
                LogWrongSeed(testId, board, seed, "Not numeric");
            }
        }

        private void AssertCanBeParsedToInt(int testId, Board board, string seed)
        {
            try
            {
                // An empty seed passes the regex but fails here with a format exception, which the
                // catch turns into a log entry.
                Convert.ToInt32(seed);
            }
            catch
            {
                LogWrongSeed(testId, board, seed, "Couldn't be parsed to int");
            }
        }

        private void AssertBoardCanBeCreated(int testId, Board board, string seed, List<Car> cars)
        {
            // The seed is split into single digits, and each random car consumes two of them:
            // colour first, then direction.
            List<int> chars = StringExtension.ConvertStringToDigits(seed);
            int k = 0;

            // An odd digit count is logged, but checking continues.
            if (chars.Count % 2 != 0)
            {
                LogWrongSeed(testId, board, seed, "Wrong length");
            }

            // Random cars are fields with RANDOM_COLOR or RANDOM_DIRECTION status; a field with
            // both statuses counts once.
            int randomCarsCount =
                board.BoardData.fields.FindAll((field => field.hasStatus(CarStateTypes.RANDOM_COLOR) ||
                                                         field.hasStatus(CarStateTypes.RANDOM_DIRECTION))).Count;

            // For example, three random fields need six digits: "132441" gives the pairs (1,3),
            // (2,4) and (4,1).
            if (chars.Count != randomCarsCount * 2)
            {
                LogWrongSeed(testId, board, seed, "Length does not match random cars count");
            }

            for (int i = 0; i < randomCarsCount; i++)
            {
                // k advances by two per car, so car i reads chars[2i] for colour and chars[2i+1]
                // for direction.
                int colorId = chars[k++];
                if (cars.FirstOrDefault(car => car.Id == colorId) == null)
                {
                    LogWrongSeed(testId, board, seed, "No car with index:" + colorId);
                }

                int direction = chars[k++];
                // Directions must be 1 to 4. The index in the message is the position of the
                // direction digit.
                if (direction != 2 && direction != 1 && direction != 3 && direction != 4)
                {
                    LogWrongSeed(testId, board, seed, "Can't parse direction at index: " + (k - 1));
                }

                // Each colour must also appear in the board's randomness in-pool list.
                AssertInPoolCars(testId, board, seed, colorId);
            }
        }

        private void AssertInPoolCars(int testId, Board board, string seed, int colorId)
        {
            // A null pool is logged and ends checking for this car.
            if (board.BoardData.Randomness.InPool == null)
            {
                LogWrongSeed(testId, board, seed, "Empty randomness pool");
                return;
            }

            bool foundPool = false;
            // The loop does not stop at the first match; it only sets the flag.
            foreach (Model.Game.Board.CarRandom carRandom in board.BoardData.Randomness.InPool)
            {
                if (carRandom.Type == colorId)
                {
                    foundPool = true;
                }
            }

            if (!foundPool)
            {
                LogWrongSeed(testId, board, seed, "No car in pool:" + colorId);
            }
        }

        private void ParseSeeds(int testId, Board board, List<string> seeds, List<string> boardSeeds)
        {
            for (int j = 0; j < seeds.Count; j++)
            {
                string instanceSeed = seeds[j];
                // Each entry must contain a comma, and the seed is the part before the first
                // comma.
                int commaPosition = instanceSeed.IndexOf(',');
                if (commaPosition < 0)
                {
                    LogWrongSeed(testId, board, instanceSeed, "Missing comma");
                }
                else if (commaPosition != instanceSeed.Length - 1)
                {
                    // When the comma is in the middle, only the part before it is kept: "1324,5"
                    // keeps "1324".
                    boardSeeds.Add(instanceSeed.Split(',')[0]);
                }
                else if (!string.IsNullOrEmpty(instanceSeed))
                {
                    // When the comma is the last character, it is removed: "42," becomes "42", and
                    // "," alone becomes the empty string.
                    boardSeeds.Add(instanceSeed.Remove(instanceSeed.Length - 1));
                }
            }
        }

        private void LogWrongSeed(int testId, Board board, string seed, string reason)
        {
        }

        private void LogWrongSeed(int testId, Board board, string reason)
        {
        }
    }
}
