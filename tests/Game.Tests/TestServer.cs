using System;
using System.IO;
using GameSparks.Core;

namespace Game.Tests
{
    /// <summary>
    /// A copy of the stand-in server's default folder in which a test replaces answers; with a player's folder
    /// beside it (server-guild), that folder's answers over the default ones.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "gs-test-" + Guid.NewGuid().ToString("N"));

        public TestServer(string player = null)
        {
            GS.StandInFolder = null;
            Directory.CreateDirectory(Folder);
            string server = GS.StandInFolder;
            foreach (string from in player == null ? new[] { server } : new[] { server, Path.Combine(Path.GetDirectoryName(server), player) })
                foreach (string file in Directory.GetFiles(from))
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)), true);
            GS.StandInFolder = Folder;
        }

        public TestServer Answer(string name, string json)
        {
            File.WriteAllText(Path.Combine(Folder, name + ".json"), json);
            return this;
        }

        public string Read(string name) { return File.ReadAllText(Path.Combine(Folder, name + ".json")); }

        public void Dispose()
        {
            GS.StandInFolder = null;
            Directory.Delete(Folder, true);
        }
    }
}
