/*
 * Shows the best stored score, the alias of the backend that holds it and, when an IMG_Type child
 * exists, an animation named after that backend, all read from ScoreManager.Instance every frame.
 */
using UnityEngine;

public class ScorePod : MonoBehaviour
{
	BitmapText scoreText;
	BitmapText scoreName;
	SpriteImage scoreType;
	
	int score = -1;
	
	protected void Start()
	{
		scoreText = transform.Find("TXT_Score").GetComponent<BitmapText>();
		scoreName = transform.Find("TXT_Name").GetComponent<BitmapText>();
		
		Transform typeTransform = transform.Find("IMG_Type");
		if(typeTransform != null)
		{
			scoreType = typeTransform.GetComponent<SpriteImage>();
		}
		// Placeholder until the first Update.
		scoreText.text = "-";
	}
	
	protected void Update()
	{
		int currentScore = ScoreManager.Instance.record;
		
		if(score != currentScore)
		{
			scoreText.text = currentScore.ToString();
		}
		
		scoreName.text = ScoreManager.Instance.recordAlias;
		
		if(scoreType != null)
		{
			scoreType.currentAnimationByName = ScoreManager.Instance.recordBackEnd;
		}
	}
}
