/*
 * Queues analytics events as request URLs and sends them one at a time from a Unity component's
 * Update loop. Unsent URLs are saved to a file between sessions. Initialize must run before any
 * event method, because it loads the shared queue list and stores the version string that most
 * events include. Each event method builds a parameter list, lets TrackingParameter.Build put the
 * package, server and user identifiers in front, and appends the URL to the queue. Update moves
 * the head of the queue into _currentTrackingCmd, and the completion callback either clears it or
 * re-queues it and pauses sending. RefreshPayReissue skips the queue and sends at once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Util;

public class AeTracker : MonoBehaviour
{
	/// <summary>
	/// File name under Application.persistentDataPath where pending URLs are written, one per line.
	/// </summary>
	private const string SavedPath = "__trackingdata";

	private const string ApiRoot = "http://stats.example/v1";
	private const string ReissueRoot = "http://stats.example";

	private const string LoginPath = "Login";
	private const string UserInfoPath = "UserInfo";
	private const string PayPath = "Pay";
	private const string CoinItemPath = "CoinItem";
	private const string ClickUnlockPath = "ClickUnlock";

	private const string PayReissuePath = "PayReissue";

	/// <summary>
	/// Seconds that all sending pauses after one failed request.
	/// </summary>
	private const int FailedWaitTimeInterval = 60;

	private static bool _initialized;
	private static List<string> _trackingCmdList;
	/// <summary>
	/// URL of the request in flight; while it is non-null Update starts nothing else, so at most
	/// one send is outstanding.
	/// </summary>
	private static string _currentTrackingCmd;

	private static string _version;

	/// <summary>
	/// Remaining pause in seconds; any positive value blocks Update from sending.
	/// </summary>
	private static float _failedWaitTime;

	public const string OfficialStore = "OfficialStore";

	/// <summary>
	/// Called with the two strings of each reissue entry and the amount 1; the empty default lets
	/// it be invoked without a null check.
	/// </summary>
	public static Action<string, string, int> OnPayReissue = (m, n, i) => { };

	public static void Initialize(string version)
	{
		// A second call does nothing, so a different version passed later is ignored.
		if (_initialized) return;

		// Needs at least one UIRoot; the component goes on a new child object so that its Update
		// and OnApplicationQuit run.
		UIRoot root = UIRoot.list[0];
		GameObject go = root.gameObject.AddGo("AeTracker");
		go.AddComponent<AeTracker>();
		// The queue list exists only after this, so event methods called before Initialize fail on
		// a null list.
		Load();

		_version = version;

		_initialized = true;

		Debugger.Debug("#### AeTracker initialized.");
	}

	void Update()
	{
		// The countdown uses unscaled time, so a paused timescale does not stretch the wait; after
		// a failure about 60 seconds pass before the next send.
		if (_failedWaitTime > 0)
		{
			_failedWaitTime -= Time.unscaledDeltaTime;
			return;
		}

		if (_currentTrackingCmd == null && _trackingCmdList.Count > 0)
		{
			// Takes the oldest entry first.
			_currentTrackingCmd = _trackingCmdList[0];
			_trackingCmdList.RemoveAt(0);

			// A null entry is dropped: the slot stays null, so the next frame takes the following
			// entry.
			if (_currentTrackingCmd != null)
			{
				Debugger.Debug(string.Format("#### Track {0}.", _currentTrackingCmd));
				Http.DownloadStringAsync(_currentTrackingCmd, OnTrackingDataSendCompleted);
			}
		}
	}

	void OnApplicationQuit()
	{
		// Writes the queue on quit so queued and in-flight URLs are sent next session.
		Save();
	}

	/// <summary>
	/// Success frees the slot for the next URL; failure puts the URL at the tail, so newer events
	/// go out before it, and starts the 60 second pause.
	/// </summary>
	void OnTrackingDataSendCompleted(Exception error, string content)
	{
		if (error == null)
		{
			Debugger.Debug("#### Track send successfully.");
			_currentTrackingCmd = null;
		}
		else
		{
			Debugger.Debug(string.Format("#### Track send failed by {0}.", error.Message));
			_failedWaitTime = FailedWaitTimeInterval;
			_trackingCmdList.Add(_currentTrackingCmd);
			_currentTrackingCmd = null;
		}
	}

	private static void Save()
	{
		try
		{
			// The in-flight URL goes to the front so it is the first one sent after the next Load.
			if (_currentTrackingCmd != null)
			{
				_trackingCmdList.Insert(0, _currentTrackingCmd);
			}

			// Overwrites the whole file with the current queue; a write error is only logged.
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, SavedPath), _trackingCmdList.ToArray());
		}
		catch (Exception e)
		{
			Debugger.Debug(string.Format("#### Track data save failed by {0}.", e.Message));
		}
	}

	/// <summary>
	/// A missing file or any read error leaves an empty queue; otherwise each line of the file
	/// becomes one queued URL.
	/// </summary>
	private static void Load()
	{
		try
		{
			string filePath = Path.Combine(Application.persistentDataPath, SavedPath);
			if (!File.Exists(filePath))
			{
				_trackingCmdList = new List<string>();
				return;
			}

			_trackingCmdList = new List<string>(File.ReadAllLines(filePath));
			if (_trackingCmdList == null)
			{
				_trackingCmdList = new List<string>();
			}
		}
		catch (Exception e)
		{
			_trackingCmdList = new List<string>();
			Debugger.Debug(string.Format("#### Track data load failed by {0}.", e.Message));
		}
	}

	public static void Login()
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		// Falls back to "guest" when there is no profile or no provider.
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("AccountName", (Social.Profile != null && !string.IsNullOrEmpty(Social.Profile.Email) ? Social.Profile.Email : string.Empty)));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Brand", SystemInfo.deviceModel));
		parameters.Add(new TrackingParameter("OsVersion", SystemInfo.operatingSystem));
		// Gives text such as "1920x1080".
		parameters.Add(new TrackingParameter("Resolution", string.Format("{0}x{1}", Screen.currentResolution.width, Screen.currentResolution.height)));
		parameters.Add(new TrackingParameter("Version", _version));
		parameters.Add(new TrackingParameter("UserName", Assets.Scripts.Data.PlayerData.Instance.Name));

		string querystring = TrackingParameter.Build(parameters);
		// Produces root/path?query; the pieces of the query are already escaped by
		// TrackingParameter.
		string url = string.Format("{0}/{1}?{2}", ApiRoot, LoginPath, querystring);

		// Only queued here; Update sends it later.
		_trackingCmdList.Add(url);
	}

	public static void UserInfo()
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();		
		parameters.Add(new TrackingParameter("UserName", Assets.Scripts.Data.PlayerData.Instance.Name));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, UserInfoPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void PayItem(string payType, string orderId, string itemId, string itemName, int amount, int balance)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("OrderId", orderId));
		parameters.Add(new TrackingParameter("PayType", payType));
		parameters.Add(new TrackingParameter("GoodsId", itemId));
		// Packs name, amount and balance as "name:amount:balance", e.g. ("Gem", 5, 20) gives
		// "Gem:5:20".
		parameters.Add(new TrackingParameter("Item", string.Format("{0}:{1}:{2}", itemName, amount, balance)));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		// Uses the same Pay endpoint as PayCurrency; the server tells them apart by the "Item" or
		// "Coin" key.
		string url = string.Format("{0}/{1}?{2}", ApiRoot, PayPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void PayCurrency(string payType, string orderId, string currencyId, string currencyName, int amount, int balance)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("OrderId", orderId));
		parameters.Add(new TrackingParameter("PayType", payType));
		parameters.Add(new TrackingParameter("GoodsId", currencyId));
		parameters.Add(new TrackingParameter("Coin", string.Format("{0}:{1}:{2}", currencyName, amount, balance)));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, PayPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void GetItem(string itemName, int amount, int balance, string reason)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		// GetItem, ConsumeItem, GetCurrency and ConsumeCurrency all post to CoinItem and differ
		// only in the key: GainItem, LostItem, GainCoin or LostCoin.
		parameters.Add(new TrackingParameter("GainItem", string.Format("{0}:{1}:{2}", itemName, amount, balance)));
		parameters.Add(new TrackingParameter("GainReason", reason));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, CoinItemPath, querystring);
		
		_trackingCmdList.Add(url);
	}

	public static void ConsumeItem(string itemName, int amount, int balance, string reason)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("LostItem", string.Format("{0}:{1}:{2}", itemName, amount, balance)));
		parameters.Add(new TrackingParameter("LostReason", reason));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, CoinItemPath, querystring);
		
		_trackingCmdList.Add(url);
	}

	public static void GetCurrency(string currencyName, int amount, int balance, string reason)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("GainCoin", string.Format("{0}:{1}:{2}", currencyName, amount, balance)));
		parameters.Add(new TrackingParameter("GainReason", reason));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, CoinItemPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void ConsumeCurrency(string currencyName, int amount, int balance, string reason)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("LostCoin", string.Format("{0}:{1}:{2}", currencyName, amount, balance)));
		parameters.Add(new TrackingParameter("LostReason", reason));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, CoinItemPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void TrackClickUnlock(string item, string iapId)
	{
		List<TrackingParameter> parameters = new List<TrackingParameter>();
		parameters.Add(new TrackingParameter("Item", item));
		parameters.Add(new TrackingParameter("IapId", iapId));
		parameters.Add(new TrackingParameter("AccountType", (Social.Profile != null && Social.Profile.Provider != null) ? Social.Profile.Provider.ToString() : "guest"));
		parameters.Add(new TrackingParameter("Country", EnvironmentInfo.TwoLetterISORegionName));
		parameters.Add(new TrackingParameter("Lang", EnvironmentInfo.LanguageName));
		parameters.Add(new TrackingParameter("Version", _version));

		string querystring = TrackingParameter.Build(parameters);
		string url = string.Format("{0}/{1}?{2}", ApiRoot, ClickUnlockPath, querystring);

		_trackingCmdList.Add(url);
	}

	public static void RefreshPayReissue()
	{
		// With no list, the query holds only the three common identifiers.
		string querystring = TrackingParameter.Build();
		string url = string.Format("{0}/{1}?{2}", ReissueRoot, PayReissuePath, querystring);

		// Unlike event methods, the request is sent now and is not queued, saved or retried.
		Http.DownloadStringAsync(url, (Exception error, string content) =>
		{
			if (error == null)
			{
				Debugger.Debug("#### Reissue data =>" + content);

				try
				{
					// Expects an object whose "Reissue" member is an array of two-element arrays;
					// each level is turned back into text and parsed again.
					SimpleJson.JsonObject jo = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(content);
					if (jo ["Reissue"] != null)
					{
						SimpleJson.JsonArray ja = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonArray>(jo ["Reissue"].ToString());
						if (ja != null)
						{
							for (int i = 0; i < ja.Count; i++)
							{
								SimpleJson.JsonArray item = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonArray>(ja [i].ToString());
								// Entries that do not have exactly two elements are skipped.
								if (item != null && item.Count == 2)
								{
									OnPayReissue(item [0].ToString(), item [1].ToString(), 1);
									// Queues a consume event for each delivered entry, e.g. entry
									// ["abc","x"] is recorded as "Reissueabc:1:0".
									ConsumeItem("Reissue" + item [0], 1, 0, "Reissue");
								}
							}
						}
					}
				}
				catch(Exception e)
				{
					// A parse error stops the loop; entries already passed to OnPayReissue stay
					// delivered.
					Debugger.Debug("#### Refresh pay reissue failed by " + e.Message);
				}
			}
			else
			{
				Debugger.Debug("#### Refresh pay reissue failed by " + error.Message);
			}
		});
	}
}

/// <summary>
/// A name/value pair that formats itself as one escaped query-string piece.
/// </summary>
public class TrackingParameter
{
	public TrackingParameter(string name, string value)
	{
		Name = name;
		Value = value;
	}

	public string Name { get; set; }
	public string Value { get; set; }

	public override string ToString()
	{
		// A null name or value becomes empty, e.g. ("Lang", null) gives "Lang=".
		return string.Format("{0}={1}", (Name == null ? string.Empty : Uri.EscapeUriString(Name)), (Value == null ? string.Empty : Uri.EscapeUriString(Value)));
	}

	public static string Build(List<TrackingParameter> parameters = null)
	{
		// Three extra slots hold the common identifiers, and the caller's parameters follow in
		// their order, e.g. one parameter gives "PackageId=...&ServerId=1&UserId=...&X=y".
		string[] arr = new string[parameters == null ? 3 : parameters.Count + 3];
		arr[0] = new TrackingParameter("PackageId", EnvironmentInfo.PackageName).ToString();
		arr[1] = new TrackingParameter("ServerId", "1").ToString();
		// Uses the profile id when it is non-empty and the device identifier otherwise.
		arr[2] = new TrackingParameter("UserId", (Social.Profile != null && !string.IsNullOrEmpty(Social.Profile.ProfileId) ? Social.Profile.ProfileId : SystemInfo.deviceUniqueIdentifier)).ToString();
		if (parameters != null)
		{
			for (int i = 0; i < parameters.Count; i++)
			{
				arr[i + 3] = parameters[i].ToString();
			}
		}

		return string.Join("&", arr);
	}
}
