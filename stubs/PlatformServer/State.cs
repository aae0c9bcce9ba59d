// Part of the platform server stand-in (see Program.cs): the data it answers from.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public class State
    {
        public ServerOptions Options { get; }
        readonly object _lock = new object();
        /// <summary>Users of the user file: userguid, username, phone, password, danweiguid, danweiname, headpicurl, certdognum.</summary>
        public List<JObject> Users { get; } = new List<JObject>();
        /// <summary>Prefecture (platform/area) records of the data file, answered by getprefectureinfo.</summary>
        public List<JObject> Prefectures { get; } = new List<JObject>();
        /// <summary>userguid -> remaining paid uses. Absent = not paid. Only admin/setpaid (a test's own call) adds to it.</summary>
        public ConcurrentDictionary<string, int> Paid { get; } = new ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>phone -> last SMS code "sent".</summary>
        public ConcurrentDictionary<string, string> SmsCodes { get; } = new ConcurrentDictionary<string, string>();
        /// <summary>qrcodeid -> QR session (qrstatus, qrinfo).</summary>
        public ConcurrentDictionary<string, JObject> QrSessions { get; } = new ConcurrentDictionary<string, JObject>();
        public string LastQrCodeId;
        /// <summary>Free store for handlers that other helpers add.</summary>
        public ConcurrentDictionary<string, object> Bag { get; } = new ConcurrentDictionary<string, object>();

        public State(ServerOptions options)
        {
            Options = options;
            if (!string.IsNullOrEmpty(options.UsersFile) && File.Exists(options.UsersFile))
            {
                var data = JToken.Parse(File.ReadAllText(options.UsersFile));
                var users = data is JArray ? data : data["users"];
                if (users != null) Users.AddRange(users.OfType<JObject>());
                if (data is JObject && data["prefectures"] is JArray pre) Prefectures.AddRange(pre.OfType<JObject>());
            }
        }

        public JObject FindUser(string key, string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            lock (_lock) return Users.FirstOrDefault(u => string.Equals((string)u[key], value, StringComparison.OrdinalIgnoreCase));
        }

        public JObject AddUser(JObject user)
        {
            lock (_lock) Users.Add(user);
            return user;
        }

        public bool IsPaid(string userguid) => !string.IsNullOrEmpty(userguid) && Paid.ContainsKey(userguid);
    }
}
