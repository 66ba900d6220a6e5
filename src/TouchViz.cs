/*
 * Debug overlay that draws a numbered button at each of up to ten touch positions.
 */
using UnityEngine;

public class TouchViz : MonoBehaviour
{
	Vector2[] __touches = new Vector2[10];
	
	protected void OnGUI()
	{
		for (int i = 0; i < __touches.Length; i++)
		{
			// Touch y counts up from the bottom, so it is flipped to GUI space; slots with no
			// active touch keep their last position.
			GUI.Button(new Rect(__touches[i].x - 20f, Screen.height - __touches[i].y - 20f, 40f, 40f), i.ToString());
		}
		
	}
	
	protected void Start()
	{
        useGUILayout = false;
	}
	
	protected void Update()
	{
		for (int i = 0; i < Input.touchCount && i < __touches.Length; i++)
		{
			__touches[i] = Input.GetTouch(i).position;
		}
	}
}
