// Stand-in for Steamworks.NET: no Steam client runs here, so the start-up check always asks to
// restart through Steam (the game quits), Init fails, and achievements and DLC queries do nothing.
using System.Text;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

    /// <summary>The wrapper's own build checks: the stand-in is built for this platform.</summary>
    public static class Packsize
    {
        public static bool Test() { return true; }
    }

    public static class DllCheck
    {
        public static bool Test() { return true; }
    }

    public static class SteamAPI
    {
        /// <summary>The game was not started by a Steam client, so it must restart through one.</summary>
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return true; }
        /// <summary>No Steam client to connect to.</summary>
        public static bool Init() { return false; }
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    public static class SteamClient
    {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) { return false; }
        public static bool StoreStats() { return false; }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() { return string.Empty; }
        public static int GetDLCCount() { return 0; }
        public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
        {
            pAppID = default;
            pbAvailable = false;
            pchName = string.Empty;
            return false;
        }
        public static bool BIsDlcInstalled(AppId_t appID) { return false; }
    }
}
