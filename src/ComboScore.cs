/*
 * Shows a single score popup that fades and shrinks: SetScore writes the value to the static
 * instance and restarts the effect, and Update runs it down over one second and then disables
 * itself.
 */
using UnityEngine;

public class ComboScore : MonoBehaviour
{
	private float life = 0.0f;
	
	public static int SetScore
	{
		set 
		{ 
			if (_Instance != null)
			{
				// Positive values get a "+" prefix; zero and negatives use ToString, so -5 shows
				// as "-5".
				if (value > 0)
				{
					_Instance._txt.text = "+" + value;
					_Instance.Reset();
				}
				else
				{
					_Instance._txt.text = value.ToString();
					_Instance.Reset();
				}
			}
		}
	}
	
	
    BitmapText _txt;
    Color _txtColor;
	Vector3 _defaultScale;
    
    protected void Start()
    {
		_defaultScale = transform.localScale;
        _Instance = this;
        
        _txt          = this.gameObject.GetComponent<BitmapText>();
        _txtColor     = renderer.material.GetColor("_TintColor");
    }

	private void Reset()
	{
		transform.localScale = _defaultScale;
		life = 1.0f;
        _txtColor.a = 1.0f;
        renderer.material.SetColor("_TintColor", _Instance._txtColor);
		enabled = true;
	}
	
    protected void Update()
    {
		// The check runs before the decrement, so the frame that disables still applies one more
		// fade and shrink step.
		if (life <= 0.0f)
			enabled = false;
		
		life -= Time.deltaTime;
		
        // Alpha tracks life directly: half a second after Reset, life is 0.5 and the scale has
        // dropped by 1.0 on each axis.
        _txtColor.a = life;
        renderer.material.SetColor("_TintColor", _Instance._txtColor);
		
		transform.localScale = transform.localScale - Vector3.one * 2.0f * Time.deltaTime;
    }
	
	static ComboScore _Instance;
}
