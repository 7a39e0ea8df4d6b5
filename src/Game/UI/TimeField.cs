/*
 * Shows a match countdown from GameController.TimeLeft as two-digit minutes and seconds, with a
 * fill bar whose amount and colour follow the fraction of the level's time left. Init stores the
 * controller and must run before the first Update, because RefreshTime reads it every frame. The
 * separator dots pulse on a looping fade tween. Under 30 seconds that tween is replaced by a
 * looping colour sequence on all three texts, and a looping tick sound starts once; the sound is
 * stopped when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Dordevel;

namespace Game.UI
{
    public class TimeField : MonoBehaviour
    {
        [SerializeField]
        private Text minutes = null;

        [SerializeField]
        private Text seconds = null;
        
        [SerializeField]
        private Text dots = null;

        [SerializeField]
        private Color normalColor = Color.white;
        
        [SerializeField]
        private Color warningColor = Color.white;

        [SerializeField]
        private Image progressFill = null;

        [SerializeField]
        private Color goodProgress = Color.green;
        [SerializeField]
        private Color badProgress = Color.red;

        private GameController gameController = null;

        /// <summary>
        /// Looping yoyo fade of the separator dots; it is killed before being recreated and when
        /// the warning sequence takes over.
        /// </summary>
        private Tween seporatorAnimator = null;
        /// <summary>
        /// Null means the warning sequence hasn't started; RefreshTime tests this so it builds the
        /// sequence only once.
        /// </summary>
        private Sequence warningAnimator = null;

        private AudioSource warningSound = null;

        public void Init(GameController gameController)
        {
            this.gameController = gameController;

            if (seporatorAnimator != null)
                seporatorAnimator.Kill();

            seporatorAnimator = dots.DOFade(1, 0.5f).SetLoops(-1, LoopType.Yoyo);

            if (warningAnimator != null)
            {
                warningAnimator.Kill();
                warningAnimator = null;
            }

            // Resets the colours, since an earlier warning sequence may have left the texts
            // tinted.
            minutes.color = seconds.color = dots.color = normalColor;

            RefreshTime();
        }

        void Update()
        {
            RefreshTime();
        }

        private void RefreshTime()
        {
            float time = gameController.TimeLeft;

            // Negative time is clamped, so the display reads 00:00 instead of negative digits.
            if (time < 0) {
                time = 0;
                if(warningSound != null && warningSound.isPlaying)
                    warningSound.Stop();
            }

            // Example: 125.7 s gives (int)2.095 = 2, shown as "02", and (int)5.7 = 5, shown as
            // "05"; fractions are truncated, not rounded.
            minutes.text = ((int)(time/60)).ToString("00");
            seconds.text = ((int)(time%60)).ToString("00");
            RefreshProgress();
            
            if(time < 30 && warningAnimator == null)
            {
                if(seporatorAnimator != null)
                    seporatorAnimator.Kill();
               
                warningAnimator = DOTween.Sequence();
                warningAnimator.Append(minutes.DOColor(warningColor, 1));
                warningAnimator.Join(seconds.DOColor(warningColor, 1));
                warningAnimator.Join(dots.DOColor(warningColor, 1));

                warningAnimator.SetLoops(-1, LoopType.Yoyo);
            }
            // The null check starts the sound and vibration once; the reference stays set after
            // the sound is stopped at zero, so it isn't replayed.
            if(time < 30 && warningSound == null)
            {
                warningSound = SoundManager.Play("tick-tock", true);
                if(SoundManager.Vibration)
                    Handheld.Vibrate();
            }
        }

        private void RefreshProgress()
        {
            // Fraction of the level's time left. Example: 30 of 120 s gives 0.25, which fills a
            // quarter of the bar and, through Color.Lerp, sets a colour a quarter of the way from
            // badProgress to goodProgress.
            float progress = gameController.TimeLeft / gameController.LevelInfo.Time;

            progressFill.fillAmount = progress;
            progressFill.color = Color.Lerp(badProgress, goodProgress, progress);
        }
    }
}
