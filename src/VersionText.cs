/*
 * Sets this object's TextMesh to GameSetup's about text at start.
 */
using UnityEngine;

public class VersionText : MonoBehaviour
{
	void Start ()
	{
		TextMesh textMesh = gameObject.GetComponent<TextMesh>();
		textMesh.text = GameSetup.GetAboutText();
	}
}
