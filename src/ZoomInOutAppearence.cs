/*
 * Scales this object between zero and its starting x scale with Glide tweens on the private scale
 * field, which Update copies to all three axes every frame. PopupIntro grows the object and sets
 * the player's updateText flag. PopupOutro clears the flag and shrinks the object. PopupTransition
 * shrinks the object, then regrows it and sets the flag again once the shrink completes.
 */
using UnityEngine;
using Glide;
using System;
using Narrative;

public class ZoomInOutAppearence : MonoBehaviour
{
	private NarrativePlayer player;
	private float scale;
	private float maxScale;
	void Start () {
		maxScale = transform.localScale.x;
		player = GetComponent<NarrativePlayer>();
	}
	
	void Update () {
		// scale starts at 0, so the object stays collapsed until PopupIntro or PopupTransition
		// tweens it up.
		transform.localScale = new Vector3 (scale, scale, scale);
	}

	void PopupIntro(){
		scale = 0;
		player.updateText = true;
		Tweener.I.Tween<ZoomInOutAppearence> (this, new{ scale = maxScale }, 0.4f).Ease (Ease.QuadIn);
	}

	void PopupOutro(){
		player.updateText = false;
		Tweener.I.Tween<ZoomInOutAppearence> (this, new{ scale = 0 }, 0.3f).Ease (Ease.QuadOut);
	}

	void PopupTransition(){
		Action done = ()=> {
			player.updateText = true;
			Tweener.I.Tween<ZoomInOutAppearence> (this, new{ scale = maxScale }, 0.4f).Ease (Ease.QuadIn);
		};
		player.updateText = false;
		Tweener.I.Tween<ZoomInOutAppearence> (this, new{ scale = 0 }, 0.3f).Ease (Ease.QuadOut).OnComplete(done);
	}

}
