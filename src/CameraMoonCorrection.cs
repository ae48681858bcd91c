using AlpacaSound;
using UnityEngine;

public class CameraMoonCorrection : MonoBehaviour
{
    private RetroPixel CCC;
    private float _b;

    void Start()
    {
        _b = 1f;
        CCC = GetComponent<RetroPixel>();
    }

    void Update()
    {
        if (CloudControl.IsMoonOverCloud)
        {
            _b = Mathf.Lerp(_b, 0.55f, Time.deltaTime * 2f);
        }
        else
        {
            _b = Mathf.Lerp(_b, 1f, Time.deltaTime * 1.2f);
        }
        CCC.SetBrightness(_b);
    }
}
