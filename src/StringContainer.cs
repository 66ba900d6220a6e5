/*
 * Component holding only a single public string field, str.
 */
using UnityEngine;

public class StringContainer : MonoBehaviour
{
	public string str;
}
