// Stand-in for the GameSparks server: answers each request with the JSON file named after its event key or
// request type (event_GetGameDefinitions.json, DeviceAuthenticationRequest.json) from the server folder,
// or from the default folder where another folder has no such file (so a player's folder holds only what
// differs); a file also named after one of the request's values answers that request only
// (event_GetPlayerDataOther.player-0002.json for that player); a request with no file gets an error.
// Replies arrive on the next frame, in request order.
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.StandIn;

namespace GameSparks.Core
{
    internal static class StandInServer
    {
        internal static string folder;
        internal static readonly List<(string Name, string Json)> Sent = new List<(string, string)>();

        internal static string Folder
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAMESPARKS_STANDIN_DIR");
                return folder ?? (string.IsNullOrEmpty(env) ? FindDefault() : env);
            }
        }

        static string FindDefault()
        {
            string server = Path.Combine("stubs", "GameSparks", "server");
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, server)))
                        return Path.Combine(d.FullName, server);
            return server;
        }

        internal static GSData Answer(string name, GSData request)
        {
            Sent.Add((name, request.JSON));
            string file = Find(name + ".json");
            foreach (object value in request.BaseData.Values)
                if (value is string s)
                {
                    string valueFile = Find(name + "." + s + ".json");
                    if (File.Exists(valueFile))
                        file = valueFile;
                }
            string json = File.Exists(file) ? File.ReadAllText(file)
                : "{\"error\": {\"standIn\": \"no answer file " + name + ".json\"}}";
            return new GSRequestData(json);
        }

        /// <summary>The folder's file, else the default folder's.</summary>
        static string Find(string fileName)
        {
            string file = Path.Combine(Folder, fileName);
            return File.Exists(file) ? file : Path.Combine(FindDefault(), fileName);
        }

        /// <summary>Runs an action next frame; an exception is logged, as the Unity player would.</summary>
        internal static void Post(Action action)
        {
            Player.Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }
    }
}
