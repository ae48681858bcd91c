/*
 * Shows the boss health bar and the win sequence. BossChase.I supplies the health. Each frame the
 * bar eases toward Health / MaxHealth. The bar is invisible at full health, shown while the boss
 * is hurt, and faded out at zero. When the boss's AIController reports Dead, the win coroutine
 * runs once. It pops up WonText, fades the screen out and loads the scene named by the NextScene
 * object.
 */
using System.Collections;
using Glide;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BOSSUI : MonoBehaviour
{
    public Slider HpSlider;
    public Text WonText;

    public static BOSSUI I;

    private bool _won;

    public static bool Won
    {
        get
        {
            // This is false when no BOSSUI exists.
            return I != null && I._won;
        }
         
    }

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        HpSlider.value = 1f;
        // A zero scale hides the win text until Win grows it.
        WonText.transform.localScale = new Vector3();
    }

    void Update()
    {
        UpdateSlider();

        if (_won)
        {
            WonText.color = Color.Lerp(WonText.color, new Color(WonText.color.r, WonText.color.g, WonText.color.b, 1f), Time.deltaTime * 3f);
        }

        // _won makes sure the coroutine starts only once.
        if (!_won && BossChase.I.GetComponent<AIController>().Dead)
        {
            _won = true;
            StartCoroutine(Win());
        }
    }

    private IEnumerator Win()
    {
        // A z of 1 keeps the scale valid in depth while x and y grow from 0 during the tween.
        WonText.transform.localScale = new Vector3(0,0,1f);
        yield return new WaitForSeconds(0.25f);

        Tweener.I.Tween(WonText.transform, new {localScale = new Vector3(1, 1, 1)}, 2f, 0f).Ease(Ease.ElasticOut);
        yield return new WaitForSeconds(2f);
        // The scene loads only after the 1-second fade ends, which is 2.25 seconds after the win.
        ScreenFade.I.FadeOut(1f, () =>
        {
            NextScene next = FindObjectOfType<NextScene>();
            SceneManager.LoadScene(next.Name);
        });
    }

    private void UpdateSlider()
    {
        // Eases toward the health fraction; for example, 3 of 10 health gives a target of 0.3.
        // Because the bar starts at 1, it stays hidden until the boss first loses health.
        HpSlider.value = Mathf.Lerp(HpSlider.value, BossChase.I.Health / BossChase.I.MaxHealth,
            Time.deltaTime * 8f);

        // At full health every image and text under the slider becomes fully transparent at once.
        if (HpSlider.value >= 0.999f)
        {
            var images = HpSlider.GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
            }
            var texts = HpSlider.GetComponentsInChildren<Text>();
            foreach (var text in texts)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
            }
        }
        else
        {
            if (BossChase.I.Health <= 0f)
            {
                var images = HpSlider.GetComponentsInChildren<Image>();
                foreach (var image in images)
                {
                    image.color = Color.Lerp(image.color, new Color(image.color.r, image.color.g, image.color.b, 0f),
                        Time.deltaTime * 3);
                }
                var texts = HpSlider.GetComponentsInChildren<Text>();
                foreach (var text in texts)
                {
                    text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 0f),
                        Time.deltaTime * 2);
                }
            }
            else
            {
                var images = HpSlider.GetComponentsInChildren<Image>();
                foreach (var image in images)
                {
                    // Faster than the fade-out, so damage shows the bar almost at once.
                    image.color = Color.Lerp(image.color, new Color(image.color.r, image.color.g, image.color.b, 1f),
                        Time.deltaTime * 10);
                }
                var texts = HpSlider.GetComponentsInChildren<Text>();
                foreach (var text in texts)
                {
                    text.color = Color.Lerp(text.color, new Color(text.color.r, text.color.g, text.color.b, 1f),
                        Time.deltaTime * 10);
                }
            }
        }
    }
}
