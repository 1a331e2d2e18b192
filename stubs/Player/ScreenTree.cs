// The Unity player's part (Unity is not here): what the screen shows, as a tree of the active objects, and the
// buttons and toggles on it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnevan.Player
{
    internal static class ScreenTree
    {
        // One line an active object, children indented by two spaces: name (x, y), "text" of each Text/TMP_Text,
        // <sprite> of each Image/SpriteRenderer that holds one, [Input "text"] of each input field, [Toggle on] (or off),
        // [Dropdown "chosen" of "option" ...], [Button] (or [Button, not interactable]).
        public static string Print()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
            {
                Print(root.transform, 0, text);
            }
            return text.ToString();
        }

        // The active buttons and toggles whose name is NAME or whose path ends with NAME ("Popup/Ok"), in tree order;
        // where none is, those that show NAME as their text (on the control's object or its children); where none is,
        // those that hold an object of that name or path or an image of the sprite NAME (or <NAME>), as Unity hands a
        // click on an object up to the control it lies in: last those where nothing lies over that object.
        public static List<Selectable> FindButtons(string name)
        {
            string wanted = name.Trim();
            string sprite = wanted.Trim('<', '>');
            List<Selectable> byName = new List<Selectable>(), byText = new List<Selectable>();
            List<Selectable> covered = new List<Selectable>(), bare = new List<Selectable>();
            foreach (GameObject root in Engine.Roots)
            {
                Walk(root.transform, "", (t, path) =>
                {
                    Selectable control = Clickable(t);
                    bool named = path == wanted.Trim('/') || path.EndsWith("/" + wanted.Trim('/'), System.StringComparison.Ordinal);
                    if (control != null && named)
                    {
                        byName.Add(control);
                    }
                    if (control != null && ShowsText(t.gameObject, wanted))
                    {
                        byText.Add(control);
                    }
                    Transform holder = t;
                    while (holder != null && Clickable(holder) == null)
                    {
                        holder = holder.parent;
                    }
                    if (holder != null && (named || ShowsSprite(t.gameObject, sprite)))
                    {
                        (Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).gameObject.activeInHierarchy) ? covered : bare).Add(Clickable(holder));
                    }
                });
            }
            return byName.Count > 0 ? byName : byText.Count > 0 ? byText : covered.Concat(bare).Distinct().ToList();
        }

        // The active, enabled components T whose object's name is NAME or whose path ends with NAME, in tree order;
        // where none is, those whose object shows NAME as its text (an objective's input beside its target's name).
        public static List<T> Find<T>(string name) where T : Behaviour
        {
            List<T> found = new List<T>();
            string wanted = name.Trim('/');
            foreach (GameObject root in Engine.Roots)
            {
                Walk(root.transform, "", (t, path) => found.AddRange(t.GetComponents<T>().Where(c => c.enabled &&
                    (path == wanted || path.EndsWith("/" + wanted, System.StringComparison.Ordinal))).Take(1)));
            }
            if (found.Count == 0)
            {
                foreach (GameObject root in Engine.Roots)
                {
                    Walk(root.transform, "", (t, path) => found.AddRange(t.GetComponents<T>().Where(c => c.enabled && ShowsText(t.gameObject, name.Trim())).Take(1)));
                }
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
            foreach (Toggle toggle in go.GetComponents<Toggle>())
            {
                text.Append(toggle.isOn ? " [Toggle on]" : " [Toggle off]");
            }
            foreach (Dropdown dropdown in go.GetComponents<Dropdown>())
            {
                text.Append(" [Dropdown ").Append(Quote(dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : "")).Append(" of");
                foreach (Dropdown.OptionData option in dropdown.options)
                {
                    text.Append(' ').Append(Quote(option.text));
                }
                text.Append(']');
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

        private static void Walk(Transform t, string parentPath, System.Action<Transform, string> visit)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            string path = parentPath.Length == 0 ? t.gameObject.name : parentPath + "/" + t.gameObject.name;
            visit(t, path);
            for (int i = 0; i < t.childCount; i++)
            {
                Walk(t.GetChild(i), path, visit);
            }
        }

        // The object's enabled button or toggle, else null.
        private static Selectable Clickable(Transform t)
        {
            return t.GetComponents<Selectable>().FirstOrDefault(c => c.enabled && c is IPointerClickHandler);
        }

        private static bool ShowsSprite(GameObject go, string name)
        {
            return go.GetComponents<Image>().Any(i => i.enabled && i.sprite != null && i.sprite.name == name)
                || go.GetComponents<SpriteRenderer>().Any(r => r.enabled && r.sprite != null && r.sprite.name == name);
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
