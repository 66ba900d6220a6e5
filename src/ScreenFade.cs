using UnityEngine;

//===============================================================
//  ScreenFade: Will fade over the screen when activated
//===============================================================
public class ScreenFade : MonoBehaviour
{
    /// <summary>
    /// Callback raised once when a fade in reaches full alpha or a fade out reaches zero.
    /// </summary>
    public delegate void ScreenFadeHandler();

    /// <summary>
    /// Frames skipped after FadeIn or FadeOut before the fade starts moving, counted before any
    /// delay.
    /// </summary>
    private const int WAIT_FRAMES = 3;
    
    // Static var's
    private static ScreenFade _instance;
    /// <summary>
    /// Alpha change per second; at 3.0 a full fade takes about a third of a second.
    /// </summary>
    private const float FADE_SPEED = 3.0f;              // Set the instant fade speed

    // Public Editor vars
    public float delay;                 // General delay before display

    // Private Vars
    private Texture2D _tex;
    private Texture2D _overlay;             // Overlay texture to add on top of the fade once actived
    private bool _showOverlay;
    private Texture2D _progressLeft;
    private Texture2D _progressCenter;
    private Texture2D _progressRight;
    private float _fade;
    private float _fadeDir;
    /// <summary>
    /// Fraction of the bar to fill, 0 to 1; the bar is drawn only above 0.001, and only while the
    /// fade itself is visible.
    /// </summary>
    public float progress;
    private const float PROGRESS_WIDTH = 300.0f;
    private ScreenFadeHandler _onCompleteHandler;           // Holder to call on fade complete

    private int __waitFrames = 0;

    //-----------------------------------------------
    //  Instance: Return the instance for use
    //-----------------------------------------------
    public static ScreenFade Instance
    {
        get
        {
            // Created on first use, so a call to Instance always yields a fader even when none is
            // in the scene.
            if ( _instance == null )
            {
                _instance = Support.CreateObject<ScreenFade>();
            }

            return _instance;
        }
    }

    //-----------------------------------------------
    //  Awake:
    //-----------------------------------------------
    protected void Awake()
    {
        _overlay = Resources.Load("GUI/TXT_Laster", typeof(Texture2D)) as Texture2D;
        
        // Create the white fade texture
        _tex = new Texture2D( 1, 1 );
		_tex.SetPixel( 0, 0, Color.white );
		_tex.Apply();

        // OnGUI here draws textures only, so the layout pass is turned off.
        useGUILayout = false;
    }

    //-----------------------------------------------
    //  OnGUI: Draw the fade texture when active
    //-----------------------------------------------
    protected void OnGUI()
    {
        // Below this alpha nothing is drawn, so a finished fade out costs no draw calls.
        if ( _fade > 0.001f )
        {
            // Apply the progress of the fade to the global alpha
            GUI.color = new Color( 1.0f, 1.0f, 1.0f, _fade );

            // Draw the fade
		    GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), _tex );

            // Draw the overlay
            if ( _overlay != null && _showOverlay )
            {
                // Floored so the overlay lands on whole pixels; a 200 wide overlay on an 801 wide
                // screen starts at 300.
                float _left = Mathf.Floor(Screen.width / 2.0f - _overlay.width / 2.0f);
                float _top = Mathf.Floor(Screen.height / 2.0f - _overlay.height / 2.0f);
                GUI.DrawTexture(new Rect(_left, _top, _overlay.width, _overlay.height), _overlay);
            }
            
            if(progress > 0.001f) 
            {
                // Make sure all textures are initiated
                SetupProgressTextures();

                // The bar is centred on a fixed 300 wide track; the end caps sit outside it, left
                // cap before the track and right cap after the filled part.
                float _left = Screen.width / 2 - PROGRESS_WIDTH / 2;
                float _top = Screen.height / 2 - _progressCenter.height / 2;
                // With progress 0.5 the centre piece is 150 wide and the right cap follows it at
                // the track start plus 150.
                float _progressWidth = PROGRESS_WIDTH*progress;

                GUI.DrawTexture(new Rect(_left - _progressLeft.width, _top, _progressLeft.width, _progressLeft.height), _progressLeft);
                GUI.DrawTexture(new Rect(_left, _top, _progressWidth, _progressCenter.height), _progressCenter);
                GUI.DrawTexture(new Rect(_left + _progressWidth, _top, _progressRight.width, _progressRight.height), _progressRight);
            }
        }
    }

    //-----------------------------------------------
    //  SetupProgressTextures:
    //-----------------------------------------------
    void SetupProgressTextures()
    {
        // Textures load on first draw that shows the bar, then stay cached.
        if(_progressLeft == null) {
            _progressLeft = Resources.Load("ProgressBar_Left", typeof(Texture2D)) as Texture2D;
        }

        if(_progressCenter == null) {
            _progressCenter = Resources.Load("ProgressBar_Center", typeof(Texture2D)) as Texture2D;
        }

        if(_progressRight == null) {
            _progressRight = Resources.Load("ProgressBar_Right", typeof(Texture2D)) as Texture2D;
        }

    }

    //-----------------------------------------------
    //  Update: 
    //-----------------------------------------------
    protected void Update()
    {
        // Wait frames take priority; delay only counts down once they are used up, and the fade
        // only moves once both are done.
        if ( __waitFrames > 0)
        {
            __waitFrames--;
            return;
        }
        else if ( delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        // A zero direction means no fade is running, whatever the current alpha.
        if ( Mathf.Abs( _fadeDir ) > 0.0f ) 
        { 
            // A fade asked for where the screen already is completes on its first step.
            if ( _fadeDir > 0.0f )
            {
                // Fade the fade in
                _fade += _fadeDir * Time.deltaTime * FADE_SPEED;

                // Clip it when full
                if ( _fade >= 1.0f )
                {
                    // Complete the fade
                    _fade = 1.0f;
                    // Direction is cleared before the handler runs, so a handler that starts a new
                    // fade is not overwritten here.
                    _fadeDir = 0.0f; 

                    // Inform the GUI manager that we are completed if needed
                    if ( _onCompleteHandler != null )
                    {
                        _onCompleteHandler();
                    }
                }
            }
            else if ( _fadeDir < 0.0f )
            {
                // Fade the fade out
                _fade += _fadeDir * Time.deltaTime * FADE_SPEED;

                // Clip it when empty
                if ( _fade <= 0.0f )
                {
                    // Complete the fade
                    _fade = 0.0f;
                    // Cleared before the handler for the same reason, and the fader is
                    // deactivated before it too, so a fade started from inside the handler runs.
                    _fadeDir = 0.0f;  
                    
                    // Deactivate the fader
                    enabled = false;

                    // Inform the GUI manager that we are completed if needed
                    if ( _onCompleteHandler != null )
                    {
                        _onCompleteHandler();
                    }
                }
            }
        }
    }

    //-----------------------------------------------
    //  FadeIn: 
    //-----------------------------------------------
    public void FadeIn( ScreenFadeHandler __onCompleteHandler, bool __surviveSceneChange, bool __showOverlay)
    {
        // Overlay choice applies to this fade and stays for later fades until changed.
        _showOverlay = __showOverlay;

        if ( __surviveSceneChange )
        {
            // Keeps the fader alive across a scene load, so a fade started before loading can
            // finish after it.
            DontDestroyOnLoad( gameObject );
        }

        FadeIn( __onCompleteHandler );
    }

    public void FadeIn(ScreenFadeHandler __onCompleteHandler, bool __surviveSceneChange)
    {
        // This overload always shows the overlay.
        _showOverlay = true;

        if (__surviveSceneChange)
        {
            DontDestroyOnLoad(gameObject);
        }

        FadeIn(__onCompleteHandler);
    }

    public void FadeIn(ScreenFadeHandler __onCompleteHandler)
    {
        // Any editor delay is dropped; only the fixed wait frames apply to a requested fade.
        delay = 0;
        __waitFrames = WAIT_FRAMES;

        _fadeDir = 1.0f;
        // Replaces any earlier handler, so an unfinished fade's callback is never called.
        _onCompleteHandler = __onCompleteHandler;
        // Re-enables Update after a finished fade out turned it off.
        enabled = true;
    }

    //-----------------------------------------------
    //  FadeOut: 
    //-----------------------------------------------
    public void FadeOut( ScreenFadeHandler __onCompleteHandler)
    {
        delay = 0;
        __waitFrames = WAIT_FRAMES;

        _fadeDir = -1.0f;
        _onCompleteHandler = __onCompleteHandler;
        enabled = true;
    }
}
