using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends achievements to the game service as events. An achievement stays in a cache in PlayerPrefs
/// until the service confirms it; a confirmed one is never sent again.
/// </summary>
public static class AchievementManager
{
	private const string cacheKey = "AchievementCache";
	private const string reportedKey = "AchievementReported_";
	
	/// <summary>
	/// Ids sent in this run whose answer has not come back yet; they are not sent again meanwhile.
	/// </summary>
	private static List<string> _awaiting = new List<string>();
	
	public static void ReportAchievement(string __id)
	{
		if (PlayerPrefs.GetInt(reportedKey + __id, 0) != 0)
			return;
		
		List<string> __cache = GetCache();
		if (!__cache.Contains(__id))
		{
			__cache.Add(__id);
			SetCache(__cache);
		}
		
		Send(__id);
	}
	
	/// <summary>
	/// Sends every cached achievement that is not awaiting its answer already.
	/// </summary>
	public static void ResendCachedAchievements()
	{
		List<string> __cache = GetCache();
		for (int i = 0; i < __cache.Count; i++)
		{
			Send(__cache[i]);
		}
	}
	
	private static void Send(string __id)
	{
		// GameService runs each report on an object of its own that a level load destroys; with none
		// left, no answer can come back any more.
		if (Support.FindObjectOfType<Dummy>("_GameService.ReportEvent") == null)
			_awaiting.Clear();
		
		if (_awaiting.Contains(__id))
			return;
		
		_awaiting.Add(__id);
		GameService.ReportEvent("achievement", __id, string.Empty, string.Empty, OnAchievementReported, __id);
	}
	
	private static void OnAchievementReported(bool __success, string __passThrough)
	{
		_awaiting.Remove(__passThrough);
		
		if (__success)
		{
			PlayerPrefs.SetInt(reportedKey + __passThrough, 1);
			
			List<string> __cache = GetCache();
			__cache.Remove(__passThrough);
			SetCache(__cache);
		}
	}
	
	private static List<string> GetCache()
	{
		string __raw = PlayerPrefs.GetString(cacheKey, string.Empty);
		return new List<string>(__raw.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
	}
	
	private static void SetCache(List<string> __cache)
	{
		PlayerPrefs.SetString(cacheKey, string.Join(",", __cache.ToArray()));
	}
}
