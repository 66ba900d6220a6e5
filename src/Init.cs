/*
 * Runs the auto-rotate setup in Awake, then loads the splash scene in Start.
 */
using UnityEngine;

public class Init : MonoBehaviour {

    void Awake()
    {
        iOS_AutoRotate.Init();
    }

	void Start () 
	{
		Application.LoadLevel("Splash_v2b");
	}
}
