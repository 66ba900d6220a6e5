using UnityEngine;

public class LocalScoreManager : ScoreInterface 
{
	public void ReportScore(int __score) 
	{
		// Stores the score only when it beats the saved record. Ties and lower scores are just
		// logged.
		if(storedScore < __score)
		{
			PlayerPrefs.SetInt("localscore", __score);
			Debug.Log("LocalScoreManager: New record localscore: " + __score);
		}
		else
		{
			Debug.Log("LocalScoreManager: Score: " + __score + " Record: " + storedScore);
		}
	}
	
	public int storedScore { get { return PlayerPrefs.GetInt("localscore", 0); } }
	public string alias { get { return "Mr. Melk"; } }
	public string backEndName { get { return "Local"; } }

	public void Init() 
	{
		// can safely ignore this -- we don't do anything on init;
	}
	
	public void Shutdown() 
	{
		// ignore this one, again.
	}
}
