/*
 * Shows a brief message that bursts dirt particles, then grows, spins and fades its text over
 * about one second before deactivating itself. Show uses the text and emitter references that
 * Start looks up, and Update drives the fade.
 */
using UnityEngine;

public class FailMessage : MonoBehaviour 
{
    private BitmapText message;
    private float     rotationSpeed;
    private float     life = 1.0f;
    private ParticleEmitter _dirtEmitter;
    private ParticleEmitter _flowerEmitter;
    private GameObject      _txt;
    private Color           _txtColor;

    protected void Start() 
    {
        _dirtEmitter = transform.Find("Dirst_Burst").GetComponent<ParticleEmitter>();
        _txt         = transform.Find("TXT").gameObject;
        message      = _txt.GetComponent<BitmapText>();
        // Caches the tint color so that Show and Update only change its alpha.
        _txtColor    = _txt.renderer.material.GetColor("_TintColor");
    }
    
    public void Show(string __message) 
    {
        message.text = __message;

        gameObject.SetActiveRecursively(true);
        _txt.active = true;
        _dirtEmitter.Emit();
        life = 1.0f;
        transform.localScale    = Vector3.one;
        transform.localRotation = Quaternion.identity;
        // The int overload of Random.Range returns a whole number of degrees per second from -25
        // to 24.
        rotationSpeed = Random.Range(-25, 25);

        _txtColor.a = life;
        _txt.renderer.material.SetColor("_TintColor", _txtColor);
    }
    
    public void Hide() 
    {
        gameObject.SetActiveRecursively(false);
    }
    
    protected void Update()
    {
        // The check comes before the decrement, so the object hides on the frame after life goes
        // negative, and this frame still finishes.
        if(life < 0.0f) Hide();
        life -= Time.deltaTime;

        _txtColor.a = life;
        _txt.renderer.material.SetColor("_TintColor", _txtColor);

        // Scale grows by 0.5 per second, reaching about 1.5 when life runs out.
        transform.localScale    += Vector3.one/2.0f * Time.deltaTime;
        transform.localRotation *= Quaternion.Euler(0, 0, rotationSpeed * Time.deltaTime);
    }

    public bool isActive
    {
        get { return gameObject.active; }
    }
}
