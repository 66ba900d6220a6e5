using UnityEngine;

/// <summary>
/// Empty behaviour that static classes put on a temporary object to run their coroutines.
/// </summary>
public class Dummy : MonoBehaviour
{
}
