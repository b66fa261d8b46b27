using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Steamworks;
using System;

namespace Cymemex.Framework
{
	//
	// The SteamManager provides a base implementation of Steamworks.NET on which you can build upon.
	// It handles the basics of starting up and shutting down the SteamAPI for use.
	//
	[DisallowMultipleComponent]
	public class SteamManager : MonoBehaviour
	{
		// Our GameID
		public const int APP_ID = 1523400;

		protected static SteamManager s_instance;
		protected static bool s_EverInitialized = false;

		protected bool m_bInitialized = false;

		// 実績prefix
		private readonly string ACHIEVEMENT_PREFIX = "hs_acv_";

		//
		// Static instance of SteamManager, which is needed to ensure the callback handlers work
		//
		public static SteamManager Instance
		{
			// With no live instance this builds a new GameObject. AddComponent runs Awake at once,
			// which stores s_instance, so later reads return that same component.
			get
			{
				if (s_instance == null)
				{
					return new GameObject("SteamManager").AddComponent<SteamManager>();
				}
				else
				{
					return s_instance;
				}
			}
		}

		public static bool Initialized
		{
			get
			{
				// Reading this can create a SteamManager as a side effect.
				return Instance.m_bInitialized;
			}
		}

		private void Awake()
		{
			// Only one instance of SteamManager at a time.
			if (s_instance != null)
			{
				Destroy(gameObject);
				return;
			}
			s_instance = this;

			// s_EverInitialized is set only after a successful Init, so a SteamManager created
			// after the first one was destroyed throws here instead of starting Steam again.
			if (s_EverInitialized)
			{
				// This is almost always an error.
				// The most common case where this happens is when SteamManager gets destroyed because of Application.Quit(),
				// and then some Steamworks code in some other OnDestroy gets called afterwards, creating a new SteamManager.
				// You should never call Steamworks functions in OnDestroy, always prefer OnDisable if possible.
				throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
			}

			// We want our SteamManager Instance to persist across scenes
			DontDestroyOnLoad(gameObject);

			//
			// steam_appid.txt is deleted; if it cannot be deleted, quit
			//
			if (File.Exists("steam_appid.txt"))
			{
				try
				{
					// If the file remains after the delete attempt, the game quits rather than
					// continue with it present.
					File.Delete("steam_appid.txt");
				}
				catch (System.Exception ex)
				{
					Debug.Log(ex.Message);
				}

				// Quit now to be safe
				if (File.Exists("steam_appid.txt"))
				{
					Application.Quit();
					return;
				}
			}

			// Check that the Steamworks.NET build matches this platform
			if (!Packsize.Test())
			{
				Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
				// Returning early leaves m_bInitialized false, so Update, achievements and DLC
				// queries all do nothing.
				return;
			}

			// Check the Steamworks binaries
			if (!DllCheck.Test())
			{
				Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
				return;
			}

			//
			// This will launch Steam is its not running as the right AppId
			//
			try
			{
				// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
				// Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
				if (Steamworks.SteamAPI.RestartAppIfNecessary(new AppId_t(APP_ID)))
				{
					// Steam will start the game again itself, so this copy quits.
					Application.Quit();
					return;
				}
			}
			catch (System.DllNotFoundException e) // We catch this exception here, as it will be the first occurrence of it.
			{
				Debug.LogError(
					$"[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n{e}",
					this);

				Application.Quit();
				return;
			}

			//
			// Init SteamAPI library
			//
			m_bInitialized = Steamworks.SteamAPI.Init();

			if (!m_bInitialized)
			{
				Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
			}
			else
			{
				// s_EverInitialized is set only on this branch.
				SteamUserStats.StoreStats();
				s_EverInitialized = true;
			}
		}

		// OnApplicationQuit gets called too early to shutdown the SteamAPI.
		// Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
		// Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
		protected virtual void OnDestroy()
		{
			// Duplicates destroyed in Awake reach here too; they must not clear the singleton or
			// shut down Steam.
			if (s_instance != this)
			{
				return;
			}

			s_instance = null;

			if (!m_bInitialized)
			{
				return;
			}

			// Runs at most once per session, since a second Init is refused in Awake.
			Steamworks.SteamAPI.Shutdown();
		}

		private void Update()
		{
			if (!m_bInitialized)
			{
				return;
			}

			// Run Steam client callbacks
			Steamworks.SteamAPI.RunCallbacks();
		}

		#region その他
		public static string GetCurrentAppLanguage()
		{
			return Steamworks.SteamApps.GetCurrentGameLanguage();
		}
		#endregion

		#region 実績
		/// <summary>
		/// The Steam achievement name is the prefix plus the number, e.g. 3 gives "hs_acv_3".
		/// SetAchievement only stages the change; StoreStats sends it.
		/// </summary>
		public void OpenAchievement(int achievement_id)
		{
			if (!m_bInitialized)
			{
				return;
			}
			Debug.Log(string.Format("実績解除予約: {0}{1}", ACHIEVEMENT_PREFIX, achievement_id));

			// 解除状態と説明文を今回の値に変更することをSteamAPI用のオブジェクトに予約する
			SteamUserStats.SetAchievement(string.Format("{0}{1}", ACHIEVEMENT_PREFIX, achievement_id));
			// 解除しましたよ!とSteamにも通知
			SteamUserStats.StoreStats();

		}
		#endregion

		#region DLC
		/// <summary>
		/// Returns an empty list when Steam is not initialized. Only DLC that is both reported
		/// available and installed is listed. 1024 is the name buffer size.
		/// </summary>
		public List<int> GetAvailableDLC()
		{
			var DLCIDList = new List<int>();
			if (!m_bInitialized)
			{
				return DLCIDList;
			}
			var dlcCount = SteamApps.GetDLCCount();
			for (var i = 0; i < dlcCount; i++)
			{
				if (SteamApps.BGetDLCDataByIndex(i, out AppId_t dlcAppId, out bool avaliable, out string dlcName, 1024))
				{
					if (avaliable&& SteamApps.BIsDlcInstalled(dlcAppId))
					{
						DLCIDList.Add((int)dlcAppId.m_AppId);
					}
				}
			}
			return DLCIDList;
		}
		#endregion

		//
		// Hook into the debug messages of Steamworks.NET
		// Primarily used for logging purposes
		//
		protected static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
		{
			Debug.LogWarning(pchDebugText);
		}

		/// <summary>
		/// Held in a field so the delegate handed to native code stays alive while Steam may call
		/// it.
		/// </summary>
		protected SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

		protected virtual void OnEnable()
		{
			// Awake runs before the first OnEnable, so m_bInitialized is already known here. The
			// hook is registered only once per component.
			if (s_instance == null)
			{
				s_instance = this;
			}

			if (!m_bInitialized)
			{
				return;
			}

			if (m_SteamAPIWarningMessageHook == null)
			{
				// Set up our callback to receive warning messages from Steam.
				// You must launch with "-debug_steamapi" in the launch args to receive warnings.
				m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
				SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
			}


		}

	}
}
