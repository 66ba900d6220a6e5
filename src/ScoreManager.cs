using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The backend score manager class.
/// </summary>
public class ScoreManager : MonoBehaviour 
{
	private static ScoreManager _instance;
	
	List<ScoreInterface> _scoreManagers = new List<ScoreInterface>();
	
	/// <summary>
	/// The (read-only) singleton instance.
	/// </summary>
	public static ScoreManager Instance { get { return _instance; } }
	
	protected void Start()
	{	
		// A second copy, for example from loading the scene again, destroys itself so the first
		// instance and its backends are kept.
		if(_instance != null)
		{
			Debug.Log("Multiple ScoreManagers present, removing new one.");
			DestroyImmediate(gameObject);
			return;
		}
		
		// Stop this puppy from being destroyed starting... NOW.
		DontDestroyOnLoad(gameObject);
		
		_instance = this;
		
		// List order decides ties: both record lookups use a strict less-than, so on equal scores
		// the first backend (Facebook) wins.
		_scoreManagers.Add(new FacebookScoreManager());
		_scoreManagers.Add(new LocalScoreManager());
		
		_scoreManagers.ForEach(m => {m.Init();});
	}
	
		
	void OnLevelWasLoaded()
	{
		// Re-set up all subsystems when loading back into the scene if we've been destroyed.	
		_scoreManagers.ForEach(m => {m.Init();});
	}
	
	protected void OnDestroy()
	{
		_scoreManagers.ForEach(m => {m.Shutdown();});
	}
	
	/// <summary>
	/// Registers the score with the back end.
	/// </summary>
	/// <param name='__score'>
	/// The score.
	/// </param>
	public void ReportScore(int __score)
	{
		_scoreManagers.ForEach(m => {m.ReportScore(__score);});
		
		// Sent to GameService as well as to every backend.
		GameService.ReportScore(__score, false);
	}
	
	public string recordAlias
	{
		get 
		{			
			int __score = 0;
			int __index = -1;
			
			for(int i=0; i<_scoreManagers.Count; i++)
			{
				ScoreInterface __backend = _scoreManagers[i];
				
				if(__score < __backend.storedScore)
				{
					__index = i;
					__score = __backend.storedScore;
				}
			}
			
			// Every backend has 0, so no record holder.
			if(__index < 0) return "N/A";
			
			return _scoreManagers[__index].alias;
		}
	}
	
	public string recordBackEnd
	{
		get
		{
			int __score = 0;
			int __index = -1;
			
			for(int i=0; i<_scoreManagers.Count; i++)
			{
				ScoreInterface __backend = _scoreManagers[i];
				
				if(__score < __backend.storedScore)
				{
					__index = i;
					__score = __backend.storedScore;
				}
			}
			
			if(__index < 0) return "N/A";
			
			return _scoreManagers[__index].backEndName; 
		}
	}
	
	public int record
	{
		get 
		{
			int __ret = 0;
			
			_scoreManagers.ForEach(m => {__ret = Mathf.Max(__ret, m.storedScore);});
			
			return __ret; 
		}
	}
}
