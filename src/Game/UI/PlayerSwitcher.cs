/*
 * Lets the user control one player at a time. Init pairs each targeting with the player at the
 * same index and keeps only the PlayerTargeting entries. Players without one have their selector
 * hidden. Switch cycles through the kept pairs, and Select jumps to a tapped player. Either way,
 * only the current pair's targeting is active and its PlayerSelector is hidden while the others
 * show theirs. The selector circle is then reparented onto the current player's character.
 */
using Default.Utils;
using Game.Player;
using System.Collections.Generic;
using UnityEngine;

namespace Game.UI
{
    public class PlayerSwitcher : MonoBehaviour
    {
        [SerializeField]
        private Transform selectorCircle;

        private List<ValuePair<PlayerTargeting, PlayerObject>> targetings; 

        private int currentIndex;
        public PlayerObject CurrentPlayer
        {
            get
            {
                // Null before Init, or while the index is outside the list.
                if (targetings != null && targetings.Count > currentIndex)
                    return targetings[currentIndex].Value;

                return null;
            }
        }

        public void Init(ITargeting[] targetings, PlayerObject[] players)
        {
            this.targetings = new List<ValuePair<PlayerTargeting, PlayerObject>>();

            for (int i = 0; i < targetings.Length; i++)
            {
                PlayerTargeting targeting = targetings[i] as PlayerTargeting;
                if(targeting == null)
                {
                    players[i].PlayerSelector.SetActive(false);
                }
                else
                {
                    targeting.OnPlayerTap.AddListener(Select);
                    this.targetings.Add(new ValuePair<PlayerTargeting, PlayerObject>(targeting, players[i]));
                }
            }

            // Starting at -1 makes the first Switch land on index 0.
            currentIndex = -1;
            Switch();
            gameObject.SetActive(true);
        }

        public void Switch()
        {
            // Wraps around: with three pairs, index 2 goes to 0. An empty list makes the modulo
            // throw DivideByZeroException, so Init needs at least one PlayerTargeting.
            currentIndex = (currentIndex + 1) % targetings.Count;

            for (int i = 0; i < targetings.Count; i++)
            {
                targetings[i].Key.SetActive(i == currentIndex);
                targetings[i].Value.PlayerSelector.SetActive(i != currentIndex);

                if(i == currentIndex)
                    SetSelector(targetings[i].Value);
            }
        }

        public void Select(PlayerObject playerObject)
        {
            for (int i = 0; i < targetings.Count; i++)
            {
                if (targetings[i].Value == playerObject)
                {
                    targetings[i].Key.SetActive(true);
                    targetings[i].Value.PlayerSelector.SetActive(false);
                    currentIndex = i;
                }
                else
                {
                    targetings[i].Value.PlayerSelector.SetActive(true);
                    targetings[i].Key.SetActive(false);
                }
            }

            // If playerObject is not in the list, every targeting is turned off and currentIndex
            // keeps its old value, but the circle still moves to that player.
            SetSelector(playerObject);
        }

        private void SetSelector(PlayerObject playerObject)
        {
            selectorCircle.parent = playerObject.Character;
            selectorCircle.localPosition = Vector3.zero;
            selectorCircle.localScale = Vector3.one;
        }
    }
}
