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
	
	/// <summary>
	/// Set in the scene for a screen that waits to be opened: it hides itself at its start, after
	/// the Awake that switched every screen on for the lookups.
	/// </summary>
	public bool startHidden;
	
	protected void Start()
	{
		if (startHidden)
			Hide();
		else if (showEvent != null)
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
