using UnityEngine;

using Default.Utils;
using Game.Objects;

namespace Game.Player
{
    /// <summary>
    /// The player's own control of a cook. While active, a tap on a module makes it the target,
    /// with its use point nearest to the cook to walk to; a tap on another cook raises OnPlayerTap.
    /// </summary>
    public class PlayerTargeting : MonoBehaviour, ITargeting
    {
        public readonly Event<PlayerObject> OnPlayerTap = new Event<PlayerObject>();

        readonly Event<Module> onTargetChange = new Event<Module>();
        public Event<Module> OnTargetChange()
        {
            return onTargetChange;
        }

        public Vector3 MovePoint
        {
            get { return targetPlace ? targetPlace.position : player.Character.position; }
        }

        public Vector3 LookPoint
        {
            get { return target ? target.transform.position : player.Character.position + player.Character.forward; }
        }

        PlayerObject player;
        Module target;
        Transform targetPlace;
        bool active;

        public void Init(PlayerObject player)
        {
            this.player = player;
        }

        /// <summary>
        /// An inactive targeting ignores taps and keeps its last target; so does every targeting
        /// once the level's time is out, as the bot stops then.
        /// </summary>
        public void SetActive(bool active)
        {
            this.active = active;
        }

        void Update()
        {
            if (!active || !Input.GetMouseButtonDown(0) || FindObjectOfType<GameController>().TimeLeft <= 0f)
                return;

            RaycastHit hit;
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                return;

            // A tap on this cook itself does nothing.
            PlayerObject tappedPlayer = hit.transform.GetComponentInParent<PlayerObject>();
            if (tappedPlayer)
            {
                if (tappedPlayer != player)
                    OnPlayerTap.Invoke(tappedPlayer);
                return;
            }

            Module module = hit.transform.GetComponentInParent<Module>();
            if (module)
            {
                target = module;
                targetPlace = null;
                for (int i = 0; i < module.UsePoints.Length; ++i)
                {
                    if (targetPlace == null || (module.UsePoints[i].position - player.Character.position).sqrMagnitude < (targetPlace.position - player.Character.position).sqrMagnitude)
                        targetPlace = module.UsePoints[i];
                }
                onTargetChange.Invoke(target);
            }
        }
    }
}
