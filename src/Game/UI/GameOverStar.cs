/*
 * Shows one result star and its score threshold. Show sets the full sprite and pops the star from
 * zero scale after an optional delay, overshooting 1.15, 0.9 and 1.05 before settling at 1 over
 * about 0.97 seconds. Hide sets the empty sprite without animating. Skip completes any running
 * animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class GameOverStar : MonoBehaviour
	{
		[SerializeField] private Image star;
		[SerializeField] private Text score;
		[SerializeField] private Sprite emptyStar;
		[SerializeField] private Sprite fullStar;

		private Sequence animation;

		public void Show(int score, float delay)
		{
			this.score.text = score.ToString();
			if (animation != null)
				animation.Kill();
			star.transform.localScale = Vector3.zero;
			star.sprite = fullStar;
			animation = DOTween.Sequence();
			if (delay > 0f)
				animation.AppendInterval(delay);
			animation.Append(star.transform.DOScale(1.15f, 0.6f));
			animation.Append(star.transform.DOScale(0.9f, 0.2f));
			animation.Append(star.transform.DOScale(1.05f, 0.1f));
			animation.Append(star.transform.DOScale(1f, 0.07f));
			// Setting the scale to exactly one here also covers the case where Skip completes the
			// sequence early.
			animation.OnComplete(() => star.transform.localScale = Vector3.one);
		}

		public void Hide(int score)
		{
			this.score.text = score.ToString();
			if (animation != null)
				animation.Kill();
			star.sprite = emptyStar;
		}

		public void Skip()
		{
			if (animation != null)
				animation.Kill(true);
		}
	}
}
