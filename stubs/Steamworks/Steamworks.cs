// Stand-in for Steamworks.NET (platform service): the user's Steam id from the STEAM_ID environment variable (default 0),
// and achievements and stats kept in memory for this run (no Steam client or server).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }

        public override string ToString() { return m_SteamID.ToString(); }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_ID"), out ulong id);
            return new CSteamID(id);
        }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achievements = new HashSet<string>();
        static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        public static bool SetAchievement(string pchName)
        {
            achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achievements.Contains(pchName);
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool StoreStats() { return true; }
    }
}
