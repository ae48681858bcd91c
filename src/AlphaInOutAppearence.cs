/*
 * Fades the child Text in and out when NarrativePlayer sends the PopupIntro, PopupOutro or
 * PopupTransition messages. Glide tweens the private alpha field, and Update copies that value
 * into the text color each frame. updateText is switched off while fading out, so the old line
 * stays visible until it is hidden.
 */
using Glide;
using UnityEngine;
using UnityEngine.UI;

// Dumb visual stuff

public class AlphaInOutAppearence : MonoBehaviour
{
    private NarrativePlayer player;
    private Text text;
    private float alpha;

		void Start () 
        {
                player = GetComponent<NarrativePlayer>();
                text = transform.GetComponentInChildren<Text>();
        }

        // Update is called once per frame
        void Update () 
        {
                // Only alpha changes here, because the tween writes the field and not the color.
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
        }

        void PopupIntro()
        {
                alpha = 0;
                player.updateText = true;
                Tweener.I.Tween(this, new { alpha = 1 }, 0.4f, 0f)
                .Ease(Ease.QuadIn);
        }

        void PopupOutro()
        {
                player.updateText = false;
                Tweener.I.Tween(this, new { alpha = 0 }, 0.3f, 0f)
                .Ease(Ease.QuadOut);
        }

        void PopupTransition()
        {
                player.updateText = false;
                Tweener.I.Tween(this, new { alpha = 0 }, 0.3f, 0f)
                .Ease(Ease.QuadOut).OnComplete( () => {
                        // Text updates resume only once the text is fully transparent, so the new
                        // line is swapped in unseen.
                        player.updateText = true;
                        Tweener.I.Tween(this, new { alpha = 1 }, 0.4f, 0f)
                        .Ease(Ease.QuadIn);
                });
        }

}
