// Stand-in for AlpacaSound's RetroPixel camera image effect: nothing is rendered; it keeps the brightness it would
// render with.
using UnityEngine;

namespace AlpacaSound
{
    public class RetroPixel : MonoBehaviour
    {
        public float Brightness = 1f;

        public void SetBrightness(float brightness)
        {
            Brightness = brightness;
        }
    }
}
