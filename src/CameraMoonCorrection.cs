/*
 * Dims the RetroPixel brightness while the moon is behind a cloud and restores it afterward. Each
 * frame it eases toward 0.55 at rate 2, or back to 1 at the slower rate 1.2. For example, at 60
 * fps with the moon covered, brightness goes from 1 to about 0.985 in the first frame.
 */
using AlpacaSound;
using UnityEngine;

public class CameraMoonCorrection : MonoBehaviour
{
    private RetroPixel _retroPixel;
    private float _brightness;

    void Start()
    {
        _brightness = 1f;
        _retroPixel = GetComponent<RetroPixel>();
    }

    void Update()
    {
        if (CloudControl.IsMoonOverCloud)
        {
            _brightness = Mathf.Lerp(_brightness, 0.55f, Time.deltaTime * 2f);
        }
        else
        {
            _brightness = Mathf.Lerp(_brightness, 1f, Time.deltaTime * 1.2f);
        }
        _retroPixel.SetBrightness(_brightness);
    }
}
