using UnityEngine;

/// <summary>
/// Keeps the saved data in PlayerPrefs: each player's totals over all games and the figures of his
/// current game, the default name of each player slot, and the options. Profiles go through
/// ProfileManager; auto upload, quality and game speed go through the controllers that own those
/// keys, so a value set here is the value they read.
/// </summary>
[System.Serializable]
public class DataController : MonoBehaviour
{
	/// <summary>
	/// Players whose games were recorded, stored like ProfileManager's "Names": a comma after each.
	/// </summary>
	private const string statsNamesKey = "Stats Names";

	/// <summary>
	/// Looked up by name on every call. Find returns null for a missing or inactive object, and the
	/// GetComponent call then throws.
	/// </summary>
	private ProfileManager GetProfileManager()
	{
		return GameObject.Find("ProfileManager").GetComponent(typeof(ProfileManager)) as ProfileManager;
	}

	private WebController GetWebController()
	{
		return GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
	}

	/// <summary>
	/// Every per-player key is the name, a space and the stat. For "x" and "Current Score" the key
	/// is "x Current Score", the same key SetCurrentScore writes.
	/// </summary>
	private int GetStat(string name, string stat, int defaultValue)
	{
		return PlayerPrefs.GetInt(name + " " + stat, defaultValue);
	}

	/// <summary>
	/// A key never written counts as 0. The sum is unchecked, so a total past int.MaxValue wraps
	/// negative.
	/// </summary>
	private void AddToStat(string name, string stat, int amount)
	{
		PlayerPrefs.SetInt(name + " " + stat, GetStat(name, stat, 0) + amount);
	}

	// Default player names, one per slot ("LeftPlayer1", "RightPlayer1").
	public virtual string GetDefaultName(string slot)
	{
		return PlayerPrefs.GetString(slot + " Default Name", string.Empty);
	}

	public virtual void SetDefaultName(string slot, string name)
	{
		PlayerPrefs.SetString(slot + " Default Name", name);
	}

	/// <summary>
	/// A new game clears the player's current-game figures and puts him on the list of names with
	/// statistics.
	/// </summary>
	public virtual void NotifyNewGame(string name)
	{
		if (name == null || name == string.Empty)
			return;
		SetCurrentScore(name, 0);
		SetCurrentShots(name, 0, 0, 0, 0, 0, 0, 0, 0, 0);
		// The leading comma lets the first entry match too: in ",x,y," the search ",x," finds it.
		// A name that contains a comma is stored as two entries.
		string names = PlayerPrefs.GetString(statsNamesKey, string.Empty);
		if (("," + names).IndexOf("," + name + ",") < 0)
			PlayerPrefs.SetString(statsNamesKey, names + name + ",");
	}

	/// <summary>
	/// The names with statistics in sorted order, or null before any game.
	/// </summary>
	public virtual string[] GetNames()
	{
		string names = PlayerPrefs.GetString(statsNamesKey, string.Empty);
		if (names == string.Empty)
			return null;
		// Every entry ends in a comma, so the last one is dropped before the split: "x,y," gives
		// {"x", "y"}. Ordinal sorting orders by character code, uppercase before lowercase.
		string[] list = names.Substring(0, names.Length - 1).Split(',');
		System.Array.Sort(list, System.StringComparer.Ordinal);
		return list;
	}

	// Points
	public virtual int GetScore(string name) { return GetStat(name, "Score", 0); }
	public virtual void SetScore(string name, int score) { PlayerPrefs.SetInt(name + " Score", score); }
	public virtual int GetCurrentScore(string name) { return GetStat(name, "Current Score", 0); }
	public virtual void SetCurrentScore(string name, int score) { PlayerPrefs.SetInt(name + " Current Score", score); }

	/// <summary>
	/// Adds a finished game's wins and overtimes to the player's totals.
	/// </summary>
	public virtual void ReCalculateWins(string name, int gamesPlayed, int gamesWon, int overTimesPlayed, int overTimesWon)
	{
		AddToStat(name, "Games Played", gamesPlayed);
		AddToStat(name, "Games Won", gamesWon);
		AddToStat(name, "Over Times Played", overTimesPlayed);
		AddToStat(name, "Over Times Won", overTimesWon);
	}

	/// <summary>
	/// Adds a finished game's shots to the player's totals, and keeps them as his current game.
	/// </summary>
	public virtual void ReCalculateShots(string name, int shots, int greatShots, int excellentShots, int lobShots, int lobSuccessShots,
		int throwShots, int throwSuccessShots, int bounceShots, int bounceSuccessShots)
	{
		AddToStat(name, "Shots", shots);
		AddToStat(name, "Great Shots", greatShots);
		AddToStat(name, "Excellent Shots", excellentShots);
		AddToStat(name, "Lob Shots", lobShots);
		AddToStat(name, "Lob Success Shots", lobSuccessShots);
		AddToStat(name, "Throw Shots", throwShots);
		AddToStat(name, "Throw Success Shots", throwSuccessShots);
		AddToStat(name, "Bounce Shots", bounceShots);
		AddToStat(name, "Bounce Success Shots", bounceSuccessShots);
		SetCurrentShots(name, shots, greatShots, excellentShots, lobShots, lobSuccessShots, throwShots, throwSuccessShots, bounceShots, bounceSuccessShots);
	}

	private void SetCurrentShots(string name, int shots, int greatShots, int excellentShots, int lobShots, int lobSuccessShots,
		int throwShots, int throwSuccessShots, int bounceShots, int bounceSuccessShots)
	{
		PlayerPrefs.SetInt(name + " Current Shots", shots);
		PlayerPrefs.SetInt(name + " Current Great Shots", greatShots);
		PlayerPrefs.SetInt(name + " Current Excellent Shots", excellentShots);
		PlayerPrefs.SetInt(name + " Current Lob Shots", lobShots);
		PlayerPrefs.SetInt(name + " Current Lob Success Shots", lobSuccessShots);
		PlayerPrefs.SetInt(name + " Current Throw Shots", throwShots);
		PlayerPrefs.SetInt(name + " Current Throw Success Shots", throwSuccessShots);
		PlayerPrefs.SetInt(name + " Current Bounce Shots", bounceShots);
		PlayerPrefs.SetInt(name + " Current Bounce Success Shots", bounceSuccessShots);
	}

	// All games
	public virtual int GetGamesPlayed(string name) { return GetStat(name, "Games Played", 0); }
	public virtual int GetGamesWon(string name) { return GetStat(name, "Games Won", 0); }
	public virtual int GetOverTimesPlayed(string name) { return GetStat(name, "Over Times Played", 0); }
	public virtual int GetOverTimesWon(string name) { return GetStat(name, "Over Times Won", 0); }
	public virtual int GetShots(string name) { return GetStat(name, "Shots", 0); }
	public virtual int GetGreatShots(string name) { return GetStat(name, "Great Shots", 0); }
	public virtual int GetExcellentShots(string name) { return GetStat(name, "Excellent Shots", 0); }
	public virtual int GetLobShots(string name) { return GetStat(name, "Lob Shots", 0); }
	public virtual int GetLobSuccessShots(string name) { return GetStat(name, "Lob Success Shots", 0); }
	public virtual int GetThrowShots(string name) { return GetStat(name, "Throw Shots", 0); }
	public virtual int GetThrowSuccessShots(string name) { return GetStat(name, "Throw Success Shots", 0); }
	public virtual int GetBounceShots(string name) { return GetStat(name, "Bounce Shots", 0); }
	public virtual int GetBounceSuccessShots(string name) { return GetStat(name, "Bounce Success Shots", 0); }

	// Current game
	public virtual int GetCurrentShots(string name) { return GetStat(name, "Current Shots", 0); }
	public virtual int GetCurrentGreatShots(string name) { return GetStat(name, "Current Great Shots", 0); }
	public virtual int GetCurrentExcellentShots(string name) { return GetStat(name, "Current Excellent Shots", 0); }
	public virtual int GetCurrentLobShots(string name) { return GetStat(name, "Current Lob Shots", 0); }
	public virtual int GetCurrentLobSuccessShots(string name) { return GetStat(name, "Current Lob Success Shots", 0); }
	public virtual int GetCurrentThrowShots(string name) { return GetStat(name, "Current Throw Shots", 0); }
	public virtual int GetCurrentThrowSuccessShots(string name) { return GetStat(name, "Current Throw Success Shots", 0); }
	public virtual int GetCurrentBounceShots(string name) { return GetStat(name, "Current Bounce Shots", 0); }
	public virtual int GetCurrentBounceSuccessShots(string name) { return GetStat(name, "Current Bounce Success Shots", 0); }

	/// <summary>
	/// The computer level last played against; -1 for a player who has never played one.
	/// </summary>
	public virtual int GetLastComputerVS(string name) { return GetStat(name, "Last Computer VS", -1); }
	public virtual void SetLastComputerVS(string name, int level) { PlayerPrefs.SetInt(name + " Last Computer VS", level); }
	/// <summary>
	/// Stored as 1 or 0; any other stored value reads as false.
	/// </summary>
	public virtual bool GetLastComputerWin(string name) { return GetStat(name, "Last Computer Win", 0) == 1; }
	public virtual void SetLastComputerWin(string name, bool win) { PlayerPrefs.SetInt(name + " Last Computer Win", win ? 1 : 0); }

	/// <summary>
	/// Removes a player's statistics, as for a networked opponent once the match is over.
	/// </summary>
	public virtual void DeleteProfile(string name)
	{
		// Both the total and the "Current" key of each stat are deleted, so "Score" also removes
		// "Current Score".
		string[] stats = { "Score", "Games Played", "Games Won", "Over Times Played", "Over Times Won",
			"Shots", "Great Shots", "Excellent Shots", "Lob Shots", "Lob Success Shots", "Throw Shots", "Throw Success Shots",
			"Bounce Shots", "Bounce Success Shots", "Last Computer VS", "Last Computer Win" };
		foreach (string stat in stats)
		{
			PlayerPrefs.DeleteKey(name + " " + stat);
			PlayerPrefs.DeleteKey(name + " Current " + stat);
		}
		// Removing ",name," from ",x,name," leaves ",x,", and dropping the leading comma gives
		// "x,". Removing the only name leaves an empty list, so GetNames returns null again.
		string names = "," + PlayerPrefs.GetString(statsNamesKey, string.Empty);
		PlayerPrefs.SetString(statsNamesKey, names.Replace("," + name + ",", ",").Substring(1));
	}

	// Profile
	public virtual string GetProfileName() { return GetProfileManager().GetName(); }
	public virtual void SetProfileName(string name) { GetProfileManager().SetName(name); }
	public virtual string GetProfileZipCode(string name) { return GetProfileManager().GetZipCode(name); }
	public virtual string GetProfileEmail(string name) { return GetProfileManager().GetEmail(name); }
	public virtual void CreateProfileRecord(string name, string zipCode, string email) { GetProfileManager().CreateRecord(name, zipCode, email); }

	// Options
	public virtual bool GetMusicOn() { return PlayerPrefs.GetInt("Music On", 1) == 1; }
	public virtual void SetMusicOn(bool on) { PlayerPrefs.SetInt("Music On", on ? 1 : 0); }
	public virtual bool GetUseTracer() { return PlayerPrefs.GetInt("Use Tracer", 1) == 1; }
	public virtual void SetUseTracer(bool use) { PlayerPrefs.SetInt("Use Tracer", use ? 1 : 0); }
	public virtual bool GetAutoUpload() { return GetWebController().GetAutoUpload(); }
	public virtual void SetAutoUpload(bool use) { GetWebController().SetAutoUpload(use); }
	public virtual int GetAutoUploadQueryCount() { return PlayerPrefs.GetInt("Auto Upload Query Count", 0); }
	public virtual void SetAutoUploadQueryCount(int count) { PlayerPrefs.SetInt("Auto Upload Query Count", count); }
	public virtual string GetLastGameTypePlayed() { return PlayerPrefs.GetString("Last Game Type", "Custom"); }

	/// <summary>
	/// Returns the level the running controller holds, which can differ from the saved key after
	/// SetDefaultQuality.
	/// </summary>
	public virtual int GetDefaultQuality()
	{
		GameQualityController qualityController = GameObject.Find("QualityControl").GetComponent(typeof(GameQualityController)) as GameQualityController;
		return qualityController.GetQuality();
	}

	/// <summary>
	/// Only the saved key changes. The controller reads it at its next Awake, while its own
	/// SetQualities applies at once.
	/// </summary>
	public virtual void SetDefaultQuality(int quality)
	{
		PlayerPrefs.SetInt("Quality", quality);
	}

	public virtual float GetGameSpeed()
	{
		GameSpeedController gameSpeedController = GameObject.Find("GameSpeedControl").GetComponent(typeof(GameSpeedController)) as GameSpeedController;
		return gameSpeedController.GetGameSpeed();
	}

	/// <summary>
	/// Deletes every PlayerPrefs key of the application, not only the statistics, including
	/// profiles and the saved quality.
	/// </summary>
	public virtual void EraseAllData()
	{
		PlayerPrefs.DeleteAll();
	}
}
