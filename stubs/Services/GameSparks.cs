// Stand-in for the GameSparks SDK and its game server (GameSparks.Core, GameSparks.Api.Requests,
// GameSparks.Api.Responses, GameSparks.Platforms): an in-process server whose state is kept in a file that the
// host names. It signs this device in, keeps display names and event attributes, and computes the leaderboards
// from them. Each answer comes on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks.Api.Responses;
using Newtonsoft.Json;
using UnityEngine;

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }

    public interface IGameSparksWebSocket
    {
    }
}

namespace GameSparks.Core
{
    public class GSData
    {
        private class Data : Dictionary<string, object>
        {
            public override string ToString() { return JsonConvert.SerializeObject(this); }
        }

        private readonly Data data = new Data();

        public GSData(IDictionary<string, object> values)
        {
            foreach (var pair in values)
            {
                data[pair.Key] = pair.Value;
            }
        }

        public IDictionary<string, object> BaseData { get { return data; } }

        public string GetString(string name)
        {
            object value;
            return data.TryGetValue(name, out value) && value != null ? value.ToString() : null;
        }
    }

    public static class GS
    {
        private class Player
        {
            public string userId;
            public string displayName;
            public Dictionary<string, long> best = new Dictionary<string, long>();
        }

        private class State
        {
            public Dictionary<string, Player> devices = new Dictionary<string, Player>();
        }

        // The server's configuration: each event's attribute, and the attribute that each leaderboard ranks.
        private static readonly Dictionary<string, string> events = new Dictionary<string, string>
        {
            { "SCORE_EVT", "SCORE_ATTR" }, { "LEVEL_EVT", "LEVEL_ATTR" }, { "BOSS_FIGHT_EVT", "BOSS_FIGHT_ATTR" }
        };

        private static readonly Dictionary<string, string> boards = new Dictionary<string, string>
        {
            { "HIGH_SCORE_LB", "SCORE_ATTR" }, { "LEVEL_LB", "LEVEL_ATTR" }, { "BOSS_FIGHT_LB", "BOSS_FIGHT_ATTR" }
        };

        private static State state = new State();
        private static string file;
        private static Player signedIn;

        public static string DeviceId = "this-device";

        // The host names the state file; null keeps the server in memory.
        public static void Open(string path)
        {
            file = path;
            signedIn = null;
            state = path != null && File.Exists(path) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(path)) : new State();
        }

        private static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonConvert.SerializeObject(state, Formatting.Indented));
            }
        }

        /// <summary>
        /// The handler runs at once when Send is called, so the answer reflects the state at that
        /// moment; with the real SDK the request is handled on the server after it crosses the
        /// network.
        /// </summary>
        internal static void Answer<T>(Action<T> callback, Func<GSData, T> make, Func<Dictionary<string, object>> handle) where T : GSTypedResponse
        {
            Dictionary<string, object> errors = new Dictionary<string, object>();
            Dictionary<string, object> result = null;
            if (signedIn == null && typeof(T) != typeof(AuthenticationResponse))
            {
                errors["authentication"] = "NOTAUTHORIZED";
            }
            else
            {
                result = handle();
                if (result.ContainsKey("error"))
                {
                    errors = result;
                    result = null;
                }
            }
            T response = make(new GSData(result ?? new Dictionary<string, object>()));
            response.Errors = errors.Count > 0 ? new GSData(errors) : null;
            Engine.Later(() =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        internal static Dictionary<string, object> Authenticate()
        {
            Player player;
            bool isNew = !state.devices.TryGetValue(DeviceId, out player);
            if (isNew)
            {
                player = new Player { userId = "user-" + (state.devices.Count + 1) };
                state.devices[DeviceId] = player;
                Save();
            }
            signedIn = player;
            return new Dictionary<string, object> { { "userId", player.userId }, { "newPlayer", isNew }, { "displayName", player.displayName } };
        }

        internal static Dictionary<string, object> SetDisplayName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new Dictionary<string, object> { { "error", "DISPLAY_NAME_REQUIRED" }, { "ERROR", "The display name is required" } };
            }
            signedIn.displayName = name;
            Save();
            return new Dictionary<string, object> { { "userId", signedIn.userId } };
        }

        internal static Dictionary<string, object> LogEvent(string eventKey, Dictionary<string, long> attributes)
        {
            string attribute;
            if (eventKey == null || !events.TryGetValue(eventKey, out attribute) || !attributes.ContainsKey(attribute))
            {
                return new Dictionary<string, object> { { "error", "UNKNOWN_EVENT" }, { "ERROR", "No event " + eventKey + " with its attribute" } };
            }
            long old;
            // Keeps the higher of the stored and new value for every attribute, while real
            // GameSparks combines each attribute's values as the server's configuration for it
            // sets, such as maximum, minimum, sum or last.
            if (!signedIn.best.TryGetValue(attribute, out old) || attributes[attribute] > old)
            {
                signedIn.best[attribute] = attributes[attribute];
                Save();
            }
            return new Dictionary<string, object>();
        }

        internal static Dictionary<string, object> Leaderboard(string code, int count, out List<GSData> entries)
        {
            entries = new List<GSData>();
            string attribute;
            if (code == null || !boards.TryGetValue(code, out attribute))
            {
                return new Dictionary<string, object> { { "error", "UNKNOWN_LEADERBOARD" }, { "ERROR", "No leaderboard " + code } };
            }
            var ranked = state.devices.Values.Where(p => p.best.ContainsKey(attribute))
                .OrderByDescending(p => p.best[attribute]).ThenBy(p => p.userId, StringComparer.Ordinal).Take(count).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                Dictionary<string, object> entry = new Dictionary<string, object> { { "rank", i + 1 }, { "userId", ranked[i].userId }, { attribute, ranked[i].best[attribute] } };
                if (!string.IsNullOrEmpty(ranked[i].displayName))
                {
                    entry["userName"] = ranked[i].displayName;
                }
                entries.Add(new GSData(entry));
            }
            return new Dictionary<string, object> { { "leaderboardShortCode", code } };
        }
    }
}

namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class GSTypedResponse
    {
        public GSTypedResponse(GSData data)
        {
            JSONData = data.BaseData;
        }

        public IDictionary<string, object> JSONData { get; private set; }
        public GSData Errors { get; internal set; }
        public bool HasErrors { get { return Errors != null; } }
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }
    }

    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        public ChangeUserDetailsResponse(GSData data) : base(data) { }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data) { }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data, List<GSData> entries) : base(data)
        {
            Data = (entries ?? new List<GSData>()).Select(e => new LeaderboardData(e)).ToList();
        }

        public IEnumerable<LeaderboardData> Data { get; private set; }

        public class LeaderboardData
        {
            public LeaderboardData(GSData data)
            {
                JSONData = data.BaseData;
            }

            public IDictionary<string, object> JSONData { get; private set; }
        }
    }
}

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;
    using GameSparks.Core;

    public class DeviceAuthenticationRequest
    {
        public void Send(Action<AuthenticationResponse> callback)
        {
            GS.Answer(callback, d => new AuthenticationResponse(d), GS.Authenticate);
        }
    }

    public class ChangeUserDetailsRequest
    {
        private string displayName;

        public ChangeUserDetailsRequest SetDisplayName(string name)
        {
            displayName = name;
            return this;
        }

        public void Send(Action<ChangeUserDetailsResponse> callback)
        {
            GS.Answer(callback, d => new ChangeUserDetailsResponse(d), () => GS.SetDisplayName(displayName));
        }
    }

    public class LogEventRequest
    {
        private string eventKey;
        private readonly Dictionary<string, long> attributes = new Dictionary<string, long>();

        public LogEventRequest SetEventKey(string key)
        {
            eventKey = key;
            return this;
        }

        public LogEventRequest SetEventAttribute(string name, long value)
        {
            attributes[name] = value;
            return this;
        }

        public void Send(Action<LogEventResponse> callback)
        {
            GS.Answer(callback, d => new LogEventResponse(d), () => GS.LogEvent(eventKey, attributes));
        }
    }

    public class LeaderboardDataRequest
    {
        private string shortCode;
        private int entryCount;

        public LeaderboardDataRequest SetLeaderboardShortCode(string code)
        {
            shortCode = code;
            return this;
        }

        public LeaderboardDataRequest SetEntryCount(long count)
        {
            entryCount = (int)count;
            return this;
        }

        public void Send(Action<LeaderboardDataResponse> callback)
        {
            List<GSData> entries = null;
            GS.Answer(callback, d => new LeaderboardDataResponse(d, entries), () => GS.Leaderboard(shortCode, entryCount, out entries));
        }
    }
}
