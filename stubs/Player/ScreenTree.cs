// The Unity player's part (Unity is not here): what the screen shows, as a tree of the active objects, and the
// buttons on it.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.Player
{
    internal static class ScreenTree
    {
        // One line an active object, children indented by two spaces: name (x, y), "text" of each Text/TMP_Text,
        // <sprite> of each Image/SpriteRenderer that holds one, [Button] (or [Button, not interactable]).
        public static string Print()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
            {
                Print(root.transform, 0, text);
            }
            return text.ToString();
        }

        // The active buttons whose name is NAME or whose path ends with NAME ("Popup/Ok"), in tree order.
        public static List<Button> FindButtons(string name)
        {
            List<Button> found = new List<Button>();
            string wanted = name.Trim('/');
            foreach (GameObject root in Engine.Roots)
            {
                Collect(root.transform, "", wanted, found);
            }
            return found;
        }

        public static string PathOf(Transform t)
        {
            string path = t.gameObject.name;
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                path = p.gameObject.name + "/" + path;
            }
            return path;
        }

        private static void Print(Transform t, int depth, StringBuilder text)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            text.Append(' ', depth * 2).Append(go.name).Append(" (")
                .Append(Number(t.position.x)).Append(", ").Append(Number(t.position.y)).Append(')');
            foreach (Text label in go.GetComponents<Text>())
            {
                if (label.enabled)
                {
                    text.Append(' ').Append(Quote(label.text));
                }
            }
            foreach (TMP_Text label in go.GetComponents<TMP_Text>())
            {
                if (label.enabled)
                {
                    text.Append(' ').Append(Quote(label.text));
                }
            }
            foreach (Image image in go.GetComponents<Image>())
            {
                if (image.enabled && image.sprite != null)
                {
                    text.Append(" <").Append(image.sprite.name).Append('>');
                }
            }
            foreach (SpriteRenderer renderer in go.GetComponents<SpriteRenderer>())
            {
                if (renderer.enabled && renderer.sprite != null)
                {
                    text.Append(" <").Append(renderer.sprite.name).Append('>');
                }
            }
            foreach (Button button in go.GetComponents<Button>())
            {
                if (button.enabled)
                {
                    text.Append(button.IsInteractable() ? " [Button]" : " [Button, not interactable]");
                }
            }
            text.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Print(t.GetChild(i), depth + 1, text);
            }
        }

        private static void Collect(Transform t, string parentPath, string wanted, List<Button> found)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            string path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
            if (path == wanted || path.EndsWith("/" + wanted, System.StringComparison.Ordinal))
            {
                foreach (Button button in go.GetComponents<Button>())
                {
                    if (button.enabled)
                    {
                        found.Add(button);
                        break;
                    }
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), path, wanted, found);
            }
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
        }
    }
}
