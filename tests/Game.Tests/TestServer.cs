using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using Host;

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

        /// <summary>Delivers a push message, as the host's message command does; the screen after it.</summary>
        public string Push(Session session, string json)
        {
            Answer("push", json);
            session.Execute("message " + Path.Combine(Folder, "push.json"));
            return session.Show();
        }

        /// <summary>How many requests of that event key or request type the game sent.</summary>
        public static int Sent(string name) { return GS.StandInSent.Count(s => s.Name == name); }

        /// <summary>The JSON of the last request of that event key or request type.</summary>
        public static string LastSent(string name) { return GS.StandInSent.Last(s => s.Name == name).Json; }

        public void Dispose()
        {
            GS.StandInFolder = null;
            Directory.Delete(Folder, true);
        }
    }
}
