/*
 * Compresses a settings document with zlib, as the game downloads it, then checks that Decompress
 * inflates it and JSON.Parse fills the Settings model: an episode, and a board whose nested board
 * data arrives as a JSON string.
 */
using System.IO;
using System.Text;
using Ionic.Zlib;
using Welnevan;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game;
using Xunit;

namespace Welnevan.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The board's "data" is JSON escaped inside a string, and the "Unknown" key has no place
        /// in the model, so parsing must skip it.
        /// </summary>
        const string SettingsJson = @"{
            ""Episodes"": [{ ""Id"": 1, ""name"": ""Downtown"", ""episode"": 1, ""yPos"": 12.5, ""coinReward"": 50 }],
            ""Boards"": [{ ""id"": 7, ""name"": ""1"", ""position"": 1, ""isHard"": true,
                ""data"": ""{\""moves\"": 20, \""fields\"": [{\""Position\"": \""2_3\""}]}"" }],
            ""Unknown"": { ""ignored"": true }
        }";

        static byte[] Zlib(string text)
        {
            using (var output = new MemoryStream())
            {
                using (var zlib = new ZlibStream(output, CompressionMode.Compress))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    zlib.Write(bytes, 0, bytes.Length);
                }
                // The compressed bytes are read only after the inner using ends, so the compressor
                // has written its final block.
                return output.ToArray();
            }
        }

        [Fact]
        public void DownloadedSettingsInflateAndParseIntoTheModel()
        {
            var text = Zlib(SettingsJson).Decompress(1024);
            var settings = JSON.Parse<Settings>(text);

            Assert.Equal("Downtown", settings.Episodes[0].name);
            Assert.Equal(12.5f, settings.Episodes[0].yPos);
            Assert.Equal(1, settings.Episodes[0].Id);
            var board = settings.Boards[0];
            Assert.Equal(7, board.Id);
            Assert.True(board.isHard);
            Assert.Equal(20, board.BoardData.Moves);
            Assert.Equal("2_3", board.BoardData.Fields[0].Position);
            // The document has no Car entry, so that member stays null.
            Assert.Null(settings.Car);
            // An argument of 16, far below the text's length, still yields the whole text, so that
            // value doesn't cap the output.
            Assert.Equal(SettingsJson.Length, Zlib(SettingsJson).Decompress(16).Length);
        }
    }
}
