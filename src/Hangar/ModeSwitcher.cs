/*
 * Switches between a single mode button and an expanded choice of modes. Show hides the mode
 * button and shows only the option that matches the current LoadParams.Mode. SelectMode stores a
 * new mode and updates which option is visible. Hide, also called at Start, restores the collapsed
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

using Game.UI;

namespace Hangar
{
    public class ModeSwitcher : MonoBehaviour
    {

        [SerializeField]
        private GameObject modeButton = null;
        [SerializeField]
        private GameObject singleButton = null;
        [SerializeField]
        private GameObject duoButton = null;

        public void Start()
        {
            Hide();
        }

        public void Show()
        {
            modeButton.SetActive(false);

            singleButton.SetActive(Game.LoadParams.Mode == Game.LoadParams.ControlMode.Single);
            duoButton.SetActive(Game.LoadParams.Mode == Game.LoadParams.ControlMode.DuoWithBot);
        }

        /// <summary>
        /// mode is cast straight to LoadParams.ControlMode, so the int sent by the UI event must be
        /// that enum's numeric value; any value other than Single or DuoWithBot hides both options.
        /// </summary>
        public void SelectMode(int mode)
        {
            Dordevel.SoundManager.PlayClick();
            Game.LoadParams.Mode = (Game.LoadParams.ControlMode)mode;

            singleButton.SetActive(Game.LoadParams.Mode == Game.LoadParams.ControlMode.Single);
            duoButton.SetActive(Game.LoadParams.Mode == Game.LoadParams.ControlMode.DuoWithBot);
        }

        public void Hide()
        {
            modeButton.SetActive(true);
            singleButton.SetActive(false);
            duoButton.SetActive(false);
        }
    }
}
