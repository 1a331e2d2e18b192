using System.Text;
using UnityEngine.UI;
using Welnevan.CarEditor.Controller;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Finder
{
    /// <summary>
    /// Makes a board seed of the long kind read by CarColorAndDirectionProcess: for each field of the board with a
    /// random colour or direction, in the board's order, a digit for the car id and a digit for the direction. A field
    /// with a car marked in the seed finder (SeedCarModifier) gives that car and direction, another one its own.
    /// Seeds of three digits or fewer are read as numbers by the game, so a short seed is filled up with zeros.
    /// </summary>
    public class SeedFinder : ISeedFinder
    {
        /// <summary>
        /// One random field gives two digits, e.g. "13", which is filled up to "1300".
        /// </summary>
        private const int MIN_SEED_LENGTH = 4;

        private readonly BoardData BoardData;
        private readonly Text InfoText;
        private readonly IWebGlExtension WebGlExtension;
        private bool active;

        public string Seed { get; private set; }

        public SeedFinder(BoardData boardData, Text infoText, IWebGlExtension webGlExtension)
        {
            BoardData = boardData;
            InfoText = infoText;
            WebGlExtension = webGlExtension;
            Seed = "";
        }

        public void Start()
        {
            active = true;
            Refresh();
        }

        public void Exit()
        {
            active = false;
            foreach (var field in BoardData.Fields)
            {
                // Marks are cleared on every field, not only the random ones.
                field.SeedObjectId = 0;
                field.SeedDirection = 0;
                field.SeedAsset = null;
            }
            Seed = "";
            SetInfo("");
        }

        public void Refresh()
        {
            var seed = new StringBuilder();
            var marked = 0;
            var random = 0;
            foreach (var field in BoardData.Fields)
            {
                if (!IsRandom(field))
                {
                    continue;
                }
                random++;
                if (field.SeedObjectId > 0)
                {
                    marked++;
                }
                // Car digit: the marked car, else the field's own car, else 1.
                seed.Append(Digit(field.SeedObjectId > 0 ? field.SeedObjectId : (field.ObjectId > 0 ? field.ObjectId : 1)));
                // A marked direction counts only together with a marked car. Otherwise the field's
                // direction is used, else LEFT.
                seed.Append(Digit(field.SeedObjectId > 0 && field.SeedDirection > 0 ? field.SeedDirection : (field.Direction > 0 ? field.Direction : (int)Direction.LEFT)));
            }
            while (seed.Length < MIN_SEED_LENGTH)
            {
                seed.Append('0');
            }
            Seed = seed.ToString();
            // The seed is kept up to date even while inactive; only the info text waits for Start.
            if (active)
            {
                // E.g. "Seed: 1324 (1/2)" means one of two random fields is marked.
                SetInfo("Seed: " + Seed + " (" + marked + "/" + random + ")");
            }
        }

        /// <summary>Shows the seed on the page, to be copied.</summary>
        public void Show()
        {
            WebGlExtension.ShowPopup(Seed);
        }

        private static bool IsRandom(FieldData field)
        {
            // The digits follow the order of BoardData.Fields. Changing which fields count here
            // shifts every later digit.
            return field.isTypeOf(FIELDS.Car)
                && (field.hasStatus(CarStateTypes.RANDOM_COLOR) || field.hasStatus(CarStateTypes.RANDOM_DIRECTION));
        }

        private static char Digit(int value)
        {
            // Only the last digit is kept: id 12 writes '2', and a negative value writes '0'.
            return (char)('0' + (value < 0 ? 0 : value % 10));
        }

        private void SetInfo(string text)
        {
            // Without an info text, nothing is shown.
            if (InfoText != null)
            {
                InfoText.text = text;
            }
        }
    }
}
