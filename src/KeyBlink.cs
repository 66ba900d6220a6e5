/*
 * Blinks this object's renderer together with its child TXT renderer every quarter second while
 * the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class KeyBlink : MonoBehaviour {
    Renderer _txt;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Both renderers restart as visible on each enable, so they toggle in step with each other.
    /// </summary>
    void OnEnable()
    {
        // Always reset to "on"
        _txt = transform.Find("TXT").renderer;
        renderer.enabled = true;
        _txt.enabled = true;
        StartCoroutine("Blink");
    }

    void OnDisable()
    {
        StopCoroutine("Blink");
    }

    IEnumerator Blink()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.25f);
            renderer.enabled = !renderer.enabled;
            _txt.enabled = !_txt.enabled;
        }
    }
}
