// Stand-in for the iTween animation library (not the library): only ShakePosition, as a component
// that moves its object about for a while and then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 _amount;
	float _time;
	float _elapsed;
	Vector3 _start;

	/// <summary>
	/// Each frame for __time seconds, moves __target to a random point within plus or minus __amount
	/// of where it is now (local position), then puts it back.
	/// </summary>
	public static void ShakePosition(GameObject __target, Vector3 __amount, float __time)
	{
		iTween __tween = __target.AddComponent<iTween>();
		__tween._amount = __amount;
		__tween._time = __time;
		__tween._start = __target.transform.localPosition;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed >= _time)
		{
			transform.localPosition = _start;
			Destroy(this);
			return;
		}

		transform.localPosition = _start + new Vector3(
			Random.Range(-_amount.x, _amount.x),
			Random.Range(-_amount.y, _amount.y),
			Random.Range(-_amount.z, _amount.z));
	}
}
