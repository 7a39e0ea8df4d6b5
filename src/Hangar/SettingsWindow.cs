/*
 * A settings window that exists as a single instance, found or created on first use and reached
 * through the static Show, Hide and ShowHide. Opening the window sets the music, sound and
 * vibration toggles from SoundManager. It shows the extra buttons only outside the Hangar scene,
 * and in Single control mode it also pauses the game by setting the time scale to 0. Hiding the
 * window sets the time scale back to 1. The toggle handlers write their state to SoundManager. Map
 * and Restart run a ShowFromMask Show transition, load a scene when it ends, and then run
 * ShowFromMask Hide.
 */
using System;
using Default;
using Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Dordevel;

namespace Hangar
{
    public class SettingsWindow : MonoBehaviour
    {
        static SettingsWindow instance;
        [SerializeField] Toggle music;
        [SerializeField] Toggle sound;
        [SerializeField] Toggle vibration;
        [SerializeField] Sprite checkOn;
        [SerializeField] Sprite checkOff;
        
        [SerializeField] GameObject buttonsField;
        [SerializeField] Button restartButton;
        [SerializeField] GameObject mainField;
        [SerializeField] GameObject askField;
        
        IElementAnimator animator;

        /// <summary>
        /// Uses the cached instance if there is one, then an instance found in the scene, and only
        /// then creates one from the Resources prefab and keeps it across scene loads. The animator
        /// is fetched and hidden at once only the first time, so the window starts invisible.
        /// </summary>
        static void Init()
        {
            if (instance != null)
            {
                return;
            }
            instance = FindObjectOfType<SettingsWindow>();
            if (instance == null)
            {
                instance = Instantiate(Resources.Load<SettingsWindow>("UI/SettingsWindow"));
                DontDestroyOnLoad(instance);
            }
            if (instance.animator == null)
            {
                instance.animator = instance.GetComponentInChildren<IElementAnimator>();
                instance.animator.Init(true);

                instance.animator.InstantHide();
            }
        }

        public static void Show()
        {
            Init();
            
            instance.ShowWindow();
        }

        void ShowWindow()
        {
            // Resets the panels so the window always opens on the main settings, even if it was
            // closed while the exit confirmation was showing.
            gameObject.SetActive(true);
            mainField.SetActive(true);
            askField.SetActive(false);
            Refresh();
            animator.Show();
        }

        void Refresh()
        {
            music.isOn = SoundManager.MusicVolume > 0;
            music.image.sprite = music.isOn ? checkOn : checkOff;
            
            sound.isOn = SoundManager.SoundVolume > 0;
            sound.image.sprite = sound.isOn ? checkOn : checkOff;
            
            vibration.isOn = SoundManager.Vibration;
            vibration.image.sprite = vibration.isOn ? checkOn : checkOff;
            
            // The extra buttons appear only outside the Hangar scene, and Restart can be clicked
            // only in Single control mode.
            buttonsField.SetActive(SceneManager.GetActiveScene().name != "Hangar");
            restartButton.interactable = LoadParams.Mode == LoadParams.ControlMode.Single;

            // The pause set here is undone only by HideWindow, which sets the time scale back to
            // 1.
            if (SceneManager.GetActiveScene().name != "Hangar" && LoadParams.Mode == LoadParams.ControlMode.Single)
            {
                Time.timeScale = 0;
            }
        }

        public void HideWindow()
        {
            // Sets the time scale back to 1 on every hide, even when Refresh did not pause, and
            // does so before the hide animation starts.
            Time.timeScale = 1;
            animator.Hide(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public static void Hide()
        {
            // Does nothing if the window was never created, so it is not created just to be
            // closed.
            if (instance == null)
            {
                return;
            }
            
            instance.HideWindow();
            SoundManager.PlayClick();
        }
        public void SetMusic(bool state)
        {
            SoundManager.SetMusicLevel(state ? 1 : 0);
            music.image.sprite = state ? checkOn : checkOff;
            SoundManager.PlayClick();
        }

        public void SetSound(bool state)
        {
            SoundManager.SetSoundLevel(state ? 1 : 0);
            sound.image.sprite = state ? checkOn : checkOff;
            SoundManager.PlayClick();
        }

        public void Vibration(bool state)
        {
            SoundManager.SetVibration(state);
            vibration.image.sprite = state ? checkOn : checkOff;
            SoundManager.PlayClick();
        }

        public void Map()
        {
            SoundManager.PlayClick();
            // The map opens on the return to the Hangar only when the current level id is above
            // zero.
            LoadParams.ShowMap = LoadParams.LevelID > 0;
            // The scene loads only after the mask's Show animation finishes. The window is then
            // hidden instantly behind the mask, and the mask plays its Hide animation.
            ShowFromMask.Show(() =>
            {
                LoadLevel.Show("Hangar", null, string.Empty, string.Empty);
                animator.InstantHide();
                ShowFromMask.Hide(null);
            });
            AdsShower.ShowAd();
        }

        public void ExitAsk()
        {
            SoundManager.PlayClick();
            // Swaps the main panel for the confirmation panel; ShowWindow swaps them back the next
            // time the window opens.
            mainField.SetActive(false);
            askField.SetActive(true);
        }

        public void Restart()
        {
            SoundManager.PlayClick();
            ShowFromMask.Show(() =>
            {
                LoadLevel.RestartLevel();
                animator.InstantHide();
                ShowFromMask.Hide(null);
            });           
            AdsShower.ShowAd();
        }

        public static void ShowHide()
        {
            // Hides the window only when it exists and its animator reports it as active. In every
            // other case it calls Show, which also creates the window on first use.
            if (instance != null && instance.animator != null && instance.animator.IsActive)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        public void ShowInterstitial()
        {
            Debug.Log("ShowInterstitial: " + DordevelLocator.getPlugin().IsInterstitialLoaded);
            DordevelLocator.getPlugin().ShowInterstitial();
        }

        public void ShowRewarded()
        {
            Debug.Log("ShowRewarded: " + DordevelLocator.getPlugin().IsRewardedVideoLoaded);
            DordevelLocator.getPlugin().ShowRewardedVideoAd(null, null);
        }
    }
}
