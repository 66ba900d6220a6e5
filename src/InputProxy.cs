/*
 * Wraps Input.GetKey and GetKeyDown behind one static switch; while enabled is false, every query
 * returns false whatever is pressed.
 */
using UnityEngine;

public class InputProxy
{
	public static bool enabled = true;
	
    public static bool GetKey(KeyCode __kc)
    {
        if (!enabled)
        {
            return false;
        }

        return Input.GetKey(__kc);
    }

    public static bool GetKeyDown(KeyCode __kc)
    {
        if (!enabled)
        {
            return false;
        }

        return Input.GetKeyDown(__kc);
    }
}
