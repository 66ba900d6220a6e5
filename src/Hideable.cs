using UnityEngine;

/// <summary>
/// A part of a screen that is shown and hidden with everything below it.
/// </summary>
public class Hideable : MonoBehaviour
{
	/// <summary>
	/// Raised whenever a Hideable is shown, and by each one that is active when its level starts.
	/// </summary>
	public static System.Action<Hideable> showEvent;
	
	protected void Start()
	{
		if (showEvent != null)
			showEvent(this);
	}
	
	public bool isHidden
	{
		get { return !gameObject.active; }
	}
	
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
		
		if (showEvent != null)
			showEvent(this);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show(bool __show)
	{
		if (__show)
			Show();
		else
			Hide();
	}
}
