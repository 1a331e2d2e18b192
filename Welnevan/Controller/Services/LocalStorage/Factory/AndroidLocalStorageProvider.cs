/*
 * Stores each value as a text file named after its type, inside a directory chosen once at
 * construction. The constructor queues candidate directories and keeps the first one that can be
 * created and written to. Candidates are tried in order: the app's persistent data path, then
 * fixed internal paths, then SD-card paths. Every read, write and delete resolves its file through
 * GetFilePath against that directory. Failed reads return an empty string, and failed writes and
 * deletes are silently ignored. One StringBuilder is shared by path building and file-name
 * building and is cleared before each use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;

namespace Welnevan.Controller.Services.LocalStorage.Factory
{
    [LogAttributes("AndroidLocalStorageProvider")]
    public class AndroidLocalStorageProvider : ILocalStorageProvider
    {
        public string WritablePath { get; set; }

        private const string underscore = "_";
        private const string formatSeperator = ".";

        /// <summary>
        /// Candidate directories in the order they are tried; the queue is only consumed while the
        /// constructor searches for WritablePath.
        /// </summary>
        private readonly Queue<string> Queue = new Queue<string>();
        private readonly StringBuilder StringBuilder;

        public AndroidLocalStorageProvider()
        {
            StringBuilder = new StringBuilder();
            // Runs at construction, so WritablePath is settled before any file call; if no
            // candidate passes, it stays null.
            FindWritablePath();
        }

        #region ILocalStorageProvider implementation

        public bool DoesExist<T>(FileFormat format = FileFormat.bin)
        {
            return File.Exists(GetFilePath<T>(format));
        }

        public bool DoesExist<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            return File.Exists(GetFilePath<T>(sufix, format));
        }

        public string Load<T>(FileFormat format = FileFormat.bin)
        {
            try
            {
                return File.ReadAllText(GetFilePath<T>(format));
            }
            catch (Exception)
            {
                // A missing or unreadable file is reported as an empty string rather than an
                // exception, so callers cannot tell it apart from an empty file.
                return "";
            }
        }

        public string Load<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                return File.ReadAllText(GetFilePath<T>(sufix, format));
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void Save<T>(string value, FileFormat format = FileFormat.bin)
        {
            try
            {
                // WriteAllText replaces any existing file. Errors are swallowed, so a failed save
                // gives the caller no signal.
                File.WriteAllText(GetFilePath<T>(format), value);
            }
            catch (Exception)
            {
            }
        }

        public void Save<T>(string value, string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                File.WriteAllText(GetFilePath<T>(sufix, format), value);
            }
            catch (Exception)
            {
            }
        }

        public void Delete<T>(FileFormat format = FileFormat.bin)
        {
            try
            {
                File.Delete(GetFilePath<T>(format));
            }
            catch (Exception)
            {
            }
        }

        public void Delete<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                File.Delete(GetFilePath<T>(sufix, format));
            }
            catch (Exception)
            {
            }
        }

        #endregion

        private void FindWritablePath()
        {
            AddInternalPaths();
            AddExternalPaths();
            // Stops at the first writable candidate. Later entries are then never tested and stay
            // in the queue.
            while (Queue.Count > 0 && string.IsNullOrEmpty(WritablePath))
            {
                var path = Queue.Dequeue();
                if (IsWritable(path))
                    WritablePath = path;
            }
        }

        private bool IsWritable(string path)
        {
            try
            {
                // Only the last directory level is created. If the parent is missing, the
                // candidate is rejected instead of the whole tree being built.
                var parent = Directory.GetParent(path);
                if (parent != null && !parent.Exists)
                    return false;
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                if (!IsDirectoryWritable(path))
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool IsDirectoryWritable(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                    return false;
                // Writability is proven by writing and deleting a randomly named empty file,
                // because an existing directory may still refuse writes.
                var file = Path.Combine(path, Path.GetRandomFileName());
                File.WriteAllText(file, "");
                var created = File.Exists(file);
                File.Delete(file);
                return created;
            }
            catch
            {
                return false;
            }
        }

        private void AddInternalPaths()
        {
            // The path reported by Unity is tried first; the fixed absolute paths below are
            // fallbacks.
            var persistentDataPath = Application.persistentDataPath;
            if (!string.IsNullOrEmpty(persistentDataPath))
                Queue.Enqueue(persistentDataPath);
            Queue.Enqueue(GetPersistentDataPath(new[]
            {
                "storage", "emulated", "0", "Android", "data",
                Application.identifier, "files"
            }));
            Queue.Enqueue(GetPersistentDataPath(new[]
            {
                "data", "data",
                Application.identifier, "files"
            }));
        }

        private void AddExternalPaths()
        {
            Queue.Enqueue(GetPersistentDataPath(new[]
            {
                "storage", "sdcard0", "Android", "data",
                Application.identifier, "files"
            }));
            Queue.Enqueue(GetPersistentDataPath(new[]
            {
                "storage", "sdcard1", "Android", "data",
                Application.identifier, "files"
            }));
            Queue.Enqueue(GetPersistentDataPath(new[]
            {
                "mnt", "sdcard", "Android", "data",
                Application.identifier, "files"
            }));
        }

        private string GetPersistentDataPath(params string[] components)
        {
            // The shared builder is cleared so text from an earlier call is not carried over.
            StringBuilder.Length = 0;
            for (var i = 0; i < components.Length; i++)
                StringBuilder.Append(Path.DirectorySeparatorChar).Append(components[i]);
            return StringBuilder.ToString();
        }

        private string GetFilePath<T>(FileFormat format)
        {
            StringBuilder.Length = 0;
            var filename = typeof(T).Name;
            // Appending the enum writes its name, so type Foo with FileFormat.bin maps to Foo.bin
            // inside WritablePath.
            return Path.Combine(WritablePath, StringBuilder.Append(filename).Append(formatSeperator).Append(format).ToString());
        }

        private string GetFilePath<T>(string sufix, FileFormat format)
        {
            StringBuilder.Length = 0;
            var filename = typeof(T).Name;
            // The suffix form inserts an underscore: type Foo, suffix 2 and bin give Foo_2.bin,
            // kept apart from the plain Foo.bin.
            return Path.Combine(WritablePath, StringBuilder.Append(filename).Append(underscore).Append(sufix).Append(formatSeperator).Append(format).ToString());
        }

    }
}
