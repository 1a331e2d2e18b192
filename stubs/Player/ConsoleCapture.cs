// The Unity player's part (Unity is not here): keeps what is printed (the game's logs go to Console.Out through the
// engine stand-in's Debug) so that a command can hand it back, and passes it on to the console when asked to.
using System.IO;
using System.Text;

namespace Welnevan.Player
{
    internal sealed class ConsoleCapture : TextWriter
    {
        private readonly object gate = new object();
        private readonly StringBuilder buffer = new StringBuilder();
        private readonly TextWriter echo;

        public ConsoleCapture(TextWriter echo)
        {
            this.echo = echo;
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        public override void Write(char value)
        {
            lock (gate)
            {
                buffer.Append(value);
                if (echo != null)
                {
                    echo.Write(value);
                }
            }
        }

        public override void Write(string value)
        {
            lock (gate)
            {
                buffer.Append(value);
                if (echo != null)
                {
                    echo.Write(value);
                }
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            Write(new string(buffer, index, count));
        }

        public override void WriteLine(string value)
        {
            Write((value ?? "") + new string(CoreNewLine));
        }

        public override void Flush()
        {
            lock (gate)
            {
                if (echo != null)
                {
                    echo.Flush();
                }
            }
        }

        // What was printed since the last Take.
        public string Take()
        {
            lock (gate)
            {
                string text = buffer.ToString();
                buffer.Clear();
                if (echo != null)
                {
                    echo.Flush();
                }
                return text;
            }
        }
    }
}
