/*
 * FadeOut tweens the private _alpha up to 1 over the given seconds through Glide and calls done at
 * the end. Each Update copies _alpha into the image's alpha and keeps its colour.
 */
using System;
using Glide;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour
{
    public static ScreenFade I;

    public Image Image;

    private float _alpha;

    void Awake()
    {
        I = this;
    }

    void Update()
    {
        // The alpha is written every frame, so an alpha set on the image elsewhere is replaced on
        // the next Update.
        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, _alpha);
    }

    public void FadeOut(float seconds, Action done)
    {
        Tweener.I.Tween(this, new { _alpha = 1f }, seconds).OnComplete(done);
    }
}
