using System;
using System.IO;
using GameSparks.Core;

namespace Game.Tests
{
    /// <summary>
    /// A copy of the stand-in server's default folder in which a test replaces answers.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "gs-test-" + Guid.NewGuid().ToString("N"));

        public TestServer()
        {
            GS.StandInFolder = null;
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(GS.StandInFolder))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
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
