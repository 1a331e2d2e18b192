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
        // <sprite> of each Image/SpriteRenderer that holds one, [Input "text"] of each input field, [Button] (or
        // [Button, not interactable]).
        public static string Print()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
            {
                Print(root.transform, 0, text);
            }
            return text.ToString();
        }

        // The active buttons whose name is NAME or whose path ends with NAME ("Popup/Ok"), in tree order; where none
        // is, those that show NAME as their text (on the button's object or its children).
        public static List<Button> FindButtons(string name)
        {
            List<Button> found = Find<Button>(name);
            if (found.Count == 0)
            {
                foreach (GameObject root in Engine.Roots)
                {
                    foreach (Button button in root.GetComponentsInChildren<Button>())
                    {
                        if (button.enabled && button.gameObject.activeInHierarchy && ShowsText(button.gameObject, name.Trim()))
                        {
                            found.Add(button);
                        }
                    }
                }
            }
            return found;
        }

        // The active, enabled components T whose object's name is NAME or whose path ends with NAME, in tree order.
        public static List<T> Find<T>(string name) where T : Behaviour
        {
            List<T> found = new List<T>();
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
            foreach (InputField input in go.GetComponents<InputField>())
            {
                text.Append(" [Input ").Append(Quote(input.text)).Append(']');
            }
            foreach (TMP_InputField input in go.GetComponents<TMP_InputField>())
            {
                text.Append(" [Input ").Append(Quote(input.text)).Append(']');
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

        private static void Collect<T>(Transform t, string parentPath, string wanted, List<T> found) where T : Behaviour
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            string path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
            if (path == wanted || path.EndsWith("/" + wanted, System.StringComparison.Ordinal))
            {
                foreach (T component in go.GetComponents<T>())
                {
                    if (component.enabled)
                    {
                        found.Add(component);
                        break;
                    }
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), path, wanted, found);
            }
        }

        private static bool ShowsText(GameObject go, string text)
        {
            foreach (Text label in go.GetComponentsInChildren<Text>())
            {
                if (label.enabled && label.gameObject.activeInHierarchy && (label.text ?? "").Trim() == text)
                {
                    return true;
                }
            }
            foreach (TMP_Text label in go.GetComponentsInChildren<TMP_Text>())
            {
                if (label.enabled && label.gameObject.activeInHierarchy && (label.text ?? "").Trim() == text)
                {
                    return true;
                }
            }
            return false;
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
