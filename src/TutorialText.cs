/*
 * Singleton panel that shows tutorial text with an optional demo animation. Awake registers the
 * instance and collects the child Hideable parts, which Show and Hide switch together.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour
{
	static TutorialText _instance;
	public static TutorialText Instance { get { return _instance; } }
	
	Hideable[] hideables;
	public BitmapText text;
	public Animation demoAnimation;
	
	protected void Awake()
	{
		_instance = this;
		hideables = Support.GetComponentsInChildren<Hideable>(gameObject);
	}
	
	public void Show(string __text)
	{
		ShowAnim(__text, null);
	}
	
	public void ShowAnim(string __text, string __demoAnimation)
	{
		// A null or empty name hides the demo object; otherwise the object is activated before
		// Play so the clip can run.
		if (string.IsNullOrEmpty(__demoAnimation)) {
			demoAnimation.gameObject.SetActiveRecursively(false);
		} else {
			demoAnimation.gameObject.SetActiveRecursively(true);
			demoAnimation.Play(__demoAnimation);
		}
		
		for (int i = 0; i < hideables.Length; i++)
		{
			hideables[i].Show();
		}
		text.text = __text;
	}
	
	public void Hide()
	{
		for (int i = 0; i < hideables.Length; i++)
		{
			hideables[i].Hide();
		}
	}
}
