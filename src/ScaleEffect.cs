/*
 * Pops a UI element in by scaling it from zero to full size with DOTween, and can then shrink it
 * back to zero after a delay.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleEffect : MonoBehaviour {

	[Header("Anim parameters")]
	public float showAnimTime = 0.5f;
	public Ease showAnimEase = Ease.OutElastic;
	public float hideDelay = 1f;
	public float hideAnimTime = 0.2f;
	public Ease hideAnimEase = Ease.OutSine;

	public void Show(bool hideOnComplete) {
		RectTransform rectTransform = GetComponent<RectTransform> ();
		// Stops any running scale tween without completing it, so a repeated Show restarts cleanly
		// from zero.
		rectTransform.DOKill (false);
		rectTransform.localScale = Vector3.zero;
		var seq = rectTransform.DOScale (Vector3.one, showAnimTime).SetEase (showAnimEase);
		if (hideOnComplete) {
			// Hide is chained only when requested, so it runs after the show tween finishes and
			// then waits hideDelay.
			seq.OnComplete (Hide);
		}
		
	}

	void Hide () {
		RectTransform rectTransform = GetComponent<RectTransform> ();
		rectTransform.DOScale (Vector3.zero, hideAnimTime).SetDelay (hideDelay).SetEase (hideAnimEase);
	}

}
