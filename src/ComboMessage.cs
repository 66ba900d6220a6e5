/*
 * Shows a short-lived combo text with a flower particle burst. Show resets fade, scale and spin
 * and activates the object, then Update fades the text tint alpha, grows and rotates it until life
 * goes negative and Hide deactivates it. Show uses child references cached in Start.
 */
using UnityEngine;

public class ComboMessage : MonoBehaviour {
    private BitmapText message;
    private float rotationSpeed;
    private ParticleEmitter _dirtEmitter;
    private ParticleEmitter _flowerEmitter;

    /// <summary>
    /// Seconds left, also used as the text alpha.
    /// </summary>
    private float life = 1f;

    private GameObject _txt;
    private Color _txtColor;

    protected void Start () {
        _dirtEmitter = transform.Find("Dirst_Burst").GetComponent<ParticleEmitter>();
        _flowerEmitter = transform.Find("Flower_Burst_1").GetComponent<ParticleEmitter>();

        _txt = transform.Find("TXT").gameObject;
        message = _txt.GetComponent<BitmapText>();
        _txtColor = _txt.renderer.material.GetColor("_TintColor");
    }

    public void Show(string __message)
    {
        message.text = __message;

        gameObject.SetActiveRecursively(true);
        _txt.active = true;

        _flowerEmitter.Emit();

        life = 1f;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        // The int overload gives whole degrees per second from -25 to 24.
        rotationSpeed = Random.Range(-25, 25);

        _txtColor.a = life;
        _txt.renderer.material.SetColor("_TintColor", _txtColor);
    }

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
    }

    public bool isActive
    {
        get 
        {
            return gameObject.active;   
        }
    }

    protected void Update () 
    {
        // The rest of this frame's Update still runs after Hide.
        if (life < 0)
        {
            Hide();
        }

        life -= Time.deltaTime;

        _txtColor.a = life;
        _txt.renderer.material.SetColor("_TintColor", _txtColor);

        // Grows 0.5 per second, so scale reaches about 1.5 by the time it hides.
        transform.localScale = transform.localScale + (Vector3.one/2.0f)*Time.deltaTime;

        transform.localRotation *= Quaternion.Euler(0, 0, rotationSpeed * Time.deltaTime);
    }
}
