/*
 * Animates score changes after each finished order. Init subscribes once to success and failure,
 * snaps the counter to the current score and hides the gain label. CheckScore compares the score
 * with the last value it saw. When the two differ, GainScore shows the signed difference next to
 * the counter and slides the label into it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game.UI
{
    public class ScoreField : MonoBehaviour
    {
        [SerializeField]
        private ScoreCounter score;
        [SerializeField]
        private Text gainScore;
        [SerializeField]
        private Color goodGain;
        [SerializeField]
        private Color badGain;
        [SerializeField]
        private Vector2 gainOffset;

        private GameController gameController;
        private Sequence gainAnimation;
        private bool initialized;
        private int currentScore;

        public void Init(GameController gameController)
        {
            if (!initialized)
            {
                this.gameController = gameController;
                gameController.OnOrderFailed.AddListener(CheckScore);
                gameController.OnOrderSuccess.AddListener(CheckScore);
                initialized = true;
            }

            score.InstantSet(gameController.Score);
            currentScore = gameController.Score;
            gainScore.color = new Color(1, 1, 1, 0);
        }

        private void GainScore(int score)
        {
            Color color;
            // Going from 120 to 150 shows "+30" in goodGain. Going from 150 to 130 shows "-20",
            // with ToString supplying the minus sign. CheckScore never passes zero.
            if (score >= 0)
            {
                color = goodGain;
                gainScore.text = "+" + score;
            }
            else
            {
                color = badGain;
                gainScore.text = score.ToString();
            }

            color.a = 0;
            gainScore.color = color;

            gainScore.rectTransform.anchoredPosition = this.score.rectTransform.anchoredPosition + gainOffset;

            if (gainAnimation != null)
                gainAnimation.Kill();

            // Fades in over 0.4 s, then sets the counter over 0.55 s, then fades out over 0.6 s
            // while moving onto the counter, with a final set over 0.5 s. Both callbacks read
            // gameController.Score when they run, so later changes are included.
            gainAnimation = DOTween.Sequence();
            gainAnimation.Append(gainScore.DOFade(1, .4f).OnComplete(()=>
            {
                this.score.Set(gameController.Score, .55f);
            }));
            gainAnimation.Append(gainScore.DOFade(0, .6f));
            gainAnimation.Join(gainScore.rectTransform.DOAnchorPos(this.score.rectTransform.anchoredPosition, 0.6f));
            gainAnimation.OnComplete(() =>
            {
                this.score.Set(gameController.Score, .5f);
            });
        }

        private void CheckScore(GameController.OrderInfo orderInfo)
        {
            if (currentScore != gameController.Score)
            {
                GainScore(gameController.Score - currentScore);
                currentScore = gameController.Score;
            }
        }



    }
}
