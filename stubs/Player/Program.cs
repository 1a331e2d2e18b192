// The Unity player's part (Unity is not here): `dotnet run --project stubs/Player [-- --scene Editor] [--data DIR] [--resources DIR] [--content DIR]`
// starts the game (see Session) and reads commands, one a line, from standard input until "quit" or its end.
using System;
using System.IO;
using System.Net;

namespace Welnevan.Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = Session.CarScene;
            string data = null;
            string resources = null;
            string content = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length)
                {
                    scene = args[++i];
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--resources" && i + 1 < args.Length)
                {
                    resources = args[++i];
                }
                else if (args[i] == "--content" && i + 1 < args.Length)
                {
                    content = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: Player [--scene Car|Editor] [--data DIR] [--resources DIR] [--content DIR]");
                    return 2;
                }
            }
            TextWriter console = Console.Out;
            Session session;
            try
            {
                session = Session.Start(scene, data, resources, content, console);
            }
            catch (Exception e) when (e is ArgumentException || e is HttpListenerException)
            {
                Console.Error.WriteLine("cannot start: " + e.Message);
                return 1;
            }
            using (session)
            {
                string line;
                while (!session.Quit && (line = Console.In.ReadLine()) != null)
                {
                    session.Run(line);
                }
                if (!session.Quit)
                {
                    // The end of the commands closes the game as "quit" does.
                    session.Run("quit");
                }
            }
            // As the app's process on a device: gone with the app, whatever threads the game left running.
            Environment.Exit(0);
            return 0;
        }
    }
}
