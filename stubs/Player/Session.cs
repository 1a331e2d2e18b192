// The Unity player's part (Unity is not here): one run of the game as the player makes it. Start starts the server
// stand-in, resets the engine stand-in with a data folder and the Resources folder, and adds the scene's start class
// (found by name in the game's assembly, as Unity binds a scene's script) to a new GameObject; Run then carries out
// one command a call, as a person types them:
//   frames N | seconds S | screen | click NAME | type NAME TEXT | select NAME OPTION | tap X Y | drag X1 Y1 X2 Y2 | key NAME | pause | resume | server off | server on | quit
// and hands back what was printed meanwhile (the game's logs and the command's own lines).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnevan.Player
{
    public sealed class Session : IDisposable
    {
        public const string CarScene = "Car";
        public const string EditorScene = "Editor";
        public const string CarStartClass = "Welnevan.Controller.CarController";
        public const string EditorStartClass = "Welnevan.CarEditor.Controller.EditorController";
        public const int FramesPerSecond = 30;

        private readonly ConsoleCapture capture;
        private readonly TextWriter previousOut;
        private readonly bool ownsDataPath;
        private bool disposed;
        private long eventsDate;

        private Session(GameFolders folders, string dataPath, bool ownsDataPath, TextWriter echo)
        {
            Folders = folders;
            DataPath = dataPath;
            this.ownsDataPath = ownsDataPath;
            previousOut = Console.Out;
            capture = new ConsoleCapture(echo);
            Console.SetOut(TextWriter.Synchronized(capture));
        }

        public GameFolders Folders { get; }

        // Application.persistentDataPath of this run.
        public string DataPath { get; }

        public GameServer.GameServer Server { get; private set; }

        // The object holding the start class, and the start class's component (null when the class is not found).
        public GameObject StartObject { get; private set; }

        public MonoBehaviour StartComponent { get; private set; }

        // What was printed while starting (Awake and OnEnable of the start class run then).
        public string StartOutput { get; private set; }

        // True once "quit" was run or the game quit the application.
        public bool Quit { get; private set; }

        // scene: "Car" (the game) or "Editor" (the level editor). dataPath: the persistent data folder (PlayerPrefs and
        // the game's files; a new temporary one, removed on Dispose, when null), given again it keeps the progress of an
        // earlier run. resourcesPath/contentPath: Welnevan/Resources and Welnevan/Content when null. echo: where the
        // printed text also goes as it comes (the console for a person; null for tests, which read Run's result).
        public static Session Start(string scene = CarScene, string dataPath = null, string resourcesPath = null,
            string contentPath = null, TextWriter echo = null)
        {
            string startClass = StartClassOf(scene);
            GameFolders folders = GameFolders.Find(resourcesPath, contentPath);
            bool ownsDataPath = dataPath == null;
            string data = Path.GetFullPath(dataPath ?? Path.Combine(Path.GetTempPath(), "welnevan-player-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(data);
            Session session = new Session(folders, data, ownsDataPath, echo);
            try
            {
                session.Begin(startClass);
            }
            catch
            {
                session.Dispose();
                throw;
            }
            return session;
        }

        private void Begin(string startClass)
        {
            if (!Folders.FromParameters)
            {
                Say("no 127.0.0.1 URL in " + Path.Combine(Folders.ResourcesPath, "Parameters.json") +
                    ": the server stand-in takes port " + Folders.Port);
            }
            // The device's clock ran on while the game was closed: the game's goes on from its last time, if later than the
            // machine's. The timed events are dated once for this player's data, at its first start, on that clock.
            Server = new GameServer.GameServer(Folders.Port, Folders.ContentPath, Folders.StaticPath, Folders.ApiPath, Folders.RestPath,
                () => eventsDate, Path.Combine(Amazon.AwsStandIn.DataPath, "levels.json"));
            Server.Start();
            Say("server stand-in on " + Server.Url + " (static " + Folders.StaticPath + ", api " + Folders.ApiPath +
                ", content " + Folders.ContentPath + ")");

            Engine.PersistentDataPath = DataPath;
            Engine.ResourcesPath = Folders.ResourcesPath;
            Engine.Reset();
            ReadClock();

            // What the game's scene holds besides its start class: the main camera (Unity's default one).
            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            Camera camera = mainCamera.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            mainCamera.transform.position = new Vector3(0f, 0f, -10f);
            // And the logger overlay (an outside console asset, tagged "Logger"), blank: a development build's DevService
            // shows its DevButton, which opens the dev menu.
            GameObject logger = GameObject.Instantiate(Resources.Load<GameObject>("Logger"));
            logger.name = "Logger";
            logger.tag = "Logger";

            Type type = FindStartClass(startClass);
            if (type == null)
            {
                Say("start class " + startClass + " not found in the game's assembly: frames run without it");
            }
            else
            {
                StartObject = new GameObject(type.Name);
                StartComponent = (MonoBehaviour)StartObject.AddComponent(type);
            }
            StartOutput = capture.Take();
        }

        // Carries out one command line and hands back what was printed since the last command.
        public string Run(string command)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(Session));
            }
            string[] words = (command ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0 && !words[0].StartsWith("#", StringComparison.Ordinal))
                {
                    Execute(words);
                }
                if (Engine.HasQuit && !Quit)
                {
                    // The game called Application.Quit: the run is over, as the app is gone from a device's screen.
                    Quit = true;
                    Say("the application quit");
                }
            }
            catch (UsageException e)
            {
                Say(e.Message);
            }
            catch (Exception e)
            {
                Say("error in \"" + command + "\": " + e);
            }
            return capture.Take();
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            WriteClock();
            if (Server != null)
            {
                Server.Dispose();
            }
            capture.Take();
            Console.SetOut(previousOut);
            Engine.Reset();
            if (ownsDataPath)
            {
                try
                {
                    Directory.Delete(DataPath, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private void Execute(string[] words)
        {
            string name = words[0].ToLowerInvariant();
            switch (name)
            {
                case "frames":
                    RunFrames(Count(words, "frames N"));
                    break;
                case "seconds":
                    RunFrames((int)Math.Round(Number(words, 1, "seconds S") * FramesPerSecond));
                    break;
                case "screen":
                    string tree = ScreenTree.Print();
                    Console.Out.Write(tree.Length == 0 ? "(no active object)\n" : tree);
                    break;
                case "click":
                    Click(Rest(words, "click NAME"));
                    break;
                case "type":
                    if (words.Length < 2)
                    {
                        throw new UsageException("type NAME TEXT");
                    }
                    TypeText(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "select":
                    if (words.Length < 3)
                    {
                        throw new UsageException("select NAME OPTION");
                    }
                    Select(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "tap":
                    Tap(Number(words, 1, "tap X Y"), Number(words, 2, "tap X Y"));
                    break;
                case "drag":
                    Drag(Number(words, 1, "drag X1 Y1 X2 Y2"), Number(words, 2, "drag X1 Y1 X2 Y2"),
                        Number(words, 3, "drag X1 Y1 X2 Y2"), Number(words, 4, "drag X1 Y1 X2 Y2"));
                    break;
                case "key":
                    Key(Rest(words, "key NAME"));
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    Say("paused");
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    Say("resumed");
                    break;
                case "server":
                    Switch(words.Length == 2 ? words[1].ToLowerInvariant() : "");
                    break;
                case "quit":
                    // As a device closes an app: it pauses it first (the game saves then), then ends it.
                    Engine.ApplicationPause(true);
                    Quit = true;
                    Say("quit");
                    break;
                default:
                    Say("unknown command \"" + string.Join(" ", words) + "\"; commands: frames N, seconds S, screen, " +
                        "click NAME, type NAME TEXT, select NAME OPTION, tap X Y, drag X1 Y1 X2 Y2, key NAME, pause, resume, server off, server on, quit");
                    break;
            }
        }

        // The file of the player's data that keeps the game's last time and the events' date (ms since 1970), a line each.
        private string ClockPath
        {
            get { return Path.Combine(DataPath, "PlayerClock.txt"); }
        }

        // Carries the game's clock on from the kept time, and takes the events' date (now, at a first start).
        private void ReadClock()
        {
            string[] kept = File.Exists(ClockPath) ? File.ReadAllLines(ClockPath) : new string[0];
            if (kept.Length == 2)
            {
                Welnevan.Controller.Services.TimeUtils.Continue(long.Parse(kept[0], CultureInfo.InvariantCulture));
                eventsDate = long.Parse(kept[1], CultureInfo.InvariantCulture);
            }
            else
            {
                eventsDate = Welnevan.Controller.Services.TimeUtils.Time;
            }
            WriteClock();
        }

        private void WriteClock()
        {
            if (Directory.Exists(DataPath))
            {
                File.WriteAllLines(ClockPath, new[]
                {
                    Welnevan.Controller.Services.TimeUtils.Time.ToString(CultureInfo.InvariantCulture),
                    eventsDate.ToString(CultureInfo.InvariantCulture)
                });
            }
        }

        private void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
            }
            Say("frame " + Engine.FrameCount + ", " + Time.time.ToString("0.###", CultureInfo.InvariantCulture) + " s");
        }

        // As Unity's input module: a press selects the button (or toggle), then the click runs its onClick (flips it).
        private void Click(string name)
        {
            // "NAME#N": the Nth of the buttons so found, in the screen's order (e.g. of palette items alike but for their
            // rotation); else the last, the topmost.
            int nth;
            int hash = name.LastIndexOf('#');
            if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out nth))
            {
                nth = 0;
            }
            else
            {
                name = name.Substring(0, hash);
            }
            List<Selectable> buttons = ScreenTree.FindButtons(name);
            if (buttons.Count == 0)
            {
                Say("no active button \"" + name + "\"");
                return;
            }
            Selectable button = buttons[nth >= 1 && nth <= buttons.Count ? nth - 1 : buttons.Count - 1];
            string path = ScreenTree.PathOf(button.transform);
            if (buttons.Count > 1 && nth == 0)
            {
                Say(buttons.Count + " active buttons \"" + name + "\": pressing the last (topmost): " + path);
            }
            if (!button.IsInteractable())
            {
                Say("button " + path + " is not interactable");
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            try
            {
                button.OnPointerDown(data);
                ((IPointerClickHandler)button).OnPointerClick(data);
            }
            catch (Exception e)
            {
                // Unity's event system logs an exception of a handler and goes on.
                Debug.LogException(e);
            }
            Say("clicked " + path);
        }

        // As a person types into a field: it takes the focus, and each change of its text fires onValueChanged.
        private void TypeText(string name, string text)
        {
            List<InputField> fields = ScreenTree.Find<InputField>(name);
            List<TMPro.TMP_InputField> tmpFields = ScreenTree.Find<TMPro.TMP_InputField>(name);
            if (fields.Count > 0)
            {
                InputField field = fields[fields.Count - 1];
                EventSystem.current.SetSelectedGameObject(field.gameObject);
                field.text = text;
                Say("typed \"" + text + "\" into " + ScreenTree.PathOf(field.transform));
            }
            else if (tmpFields.Count > 0)
            {
                TMPro.TMP_InputField field = tmpFields[tmpFields.Count - 1];
                EventSystem.current.SetSelectedGameObject(field.gameObject);
                field.ActivateInputField();
                field.text = text;
                Say("typed \"" + text + "\" into " + ScreenTree.PathOf(field.transform));
            }
            else
            {
                Say("no active input field \"" + name + "\"");
            }
        }

        // As a person opens a dropdown and picks an option by its text: its value changes and onValueChanged fires.
        private void Select(string name, string option)
        {
            List<Dropdown> dropdowns = ScreenTree.Find<Dropdown>(name);
            if (dropdowns.Count == 0)
            {
                Say("no active dropdown \"" + name + "\"");
                return;
            }
            Dropdown dropdown = dropdowns[dropdowns.Count - 1];
            string path = ScreenTree.PathOf(dropdown.transform);
            int index = dropdown.options.FindIndex(o => o.text == option);
            if (index < 0)
            {
                Say("no option \"" + option + "\" in " + path);
                return;
            }
            EventSystem.current.SetSelectedGameObject(dropdown.gameObject);
            dropdown.value = index;
            Say("selected \"" + option + "\" in " + path);
        }

        // A finger down at this world position for one frame and up on the next: two frames run.
        private void Tap(float x, float y)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                Say("no camera: nothing to tap");
                return;
            }
            // A press beside the UI: Unity's input module selects nothing.
            EventSystem.current.SetSelectedGameObject(null);
            Vector3 screen = camera.WorldToScreenPoint(new Vector3(x, y, 0f));
            Engine.Touch(screen);
            Engine.Frame();
            Engine.Frame();
            Say("tapped (" + x.ToString(CultureInfo.InvariantCulture) + ", " + y.ToString(CultureInfo.InvariantCulture) +
                ") at screen (" + Math.Round(screen.x) + ", " + Math.Round(screen.y) + "); frame " + Engine.FrameCount);
        }

        // A finger pressed at world position 1, drawn to position 2 over ten frames and lifted: thirteen frames run.
        private void Drag(float x1, float y1, float x2, float y2)
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                Say("no camera: nothing to drag");
                return;
            }
            EventSystem.current.SetSelectedGameObject(null);
            Vector3 from = camera.WorldToScreenPoint(new Vector3(x1, y1, 0f));
            Vector3 to = camera.WorldToScreenPoint(new Vector3(x2, y2, 0f));
            const int steps = 10;
            for (int i = 0; i <= steps; i++)
            {
                float t = i / (float)steps;
                Engine.Touch(from + (to - from) * t);
                Engine.Frame();
            }
            Engine.Frame();
            Engine.Frame();
            Say("dragged (" + x1.ToString(CultureInfo.InvariantCulture) + ", " + y1.ToString(CultureInfo.InvariantCulture) + ") to (" +
                x2.ToString(CultureInfo.InvariantCulture) + ", " + y2.ToString(CultureInfo.InvariantCulture) + "); frame " + Engine.FrameCount);
        }

        // The key down for one frame and up on the next: two frames run.
        private void Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
            {
                Say("no key \"" + name + "\"");
                return;
            }
            Engine.Key(key);
            Engine.Frame();
            Engine.Frame();
            Say("key " + key + "; frame " + Engine.FrameCount);
        }

        private void Switch(string state)
        {
            if (state == "off")
            {
                Server.Off();
                Say("server off");
            }
            else if (state == "on")
            {
                Server.On();
                Say("server on");
            }
            else
            {
                Say("server off | server on");
            }
        }

        private static string StartClassOf(string scene)
        {
            if (string.IsNullOrEmpty(scene) || string.Equals(scene, CarScene, StringComparison.OrdinalIgnoreCase))
            {
                return CarStartClass;
            }
            if (string.Equals(scene, EditorScene, StringComparison.OrdinalIgnoreCase))
            {
                return EditorStartClass;
            }
            throw new ArgumentException("scene \"" + scene + "\": Car or Editor", nameof(scene));
        }

        // By full name, else a MonoBehaviour of that short name, in the game's assembly.
        private static Type FindStartClass(string fullName)
        {
            Assembly game = Assembly.Load("Welnevan");
            Type type = game.GetType(fullName);
            if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                return type;
            }
            string shortName = fullName.Substring(fullName.LastIndexOf('.') + 1);
            Type[] types;
            try
            {
                types = game.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.FirstOrDefault(t => t.Name == shortName && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract);
        }

        private static int Count(string[] words, string usage)
        {
            int count;
            if (words.Length != 2 || !int.TryParse(words[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out count) || count < 0)
            {
                throw new UsageException(usage);
            }
            return count;
        }

        private static float Number(string[] words, int index, string usage)
        {
            float value;
            if (words.Length <= index || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new UsageException(usage);
            }
            return value;
        }

        private static string Rest(string[] words, string usage)
        {
            if (words.Length < 2)
            {
                throw new UsageException(usage);
            }
            return string.Join(" ", words.Skip(1));
        }

        private static void Say(string text)
        {
            Console.Out.WriteLine("[player] " + text);
        }

        // A command typed in a wrong form.
        private sealed class UsageException : Exception
        {
            public UsageException(string usage) : base("usage: " + usage)
            {
            }
        }
    }
}
