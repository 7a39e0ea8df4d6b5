/*
 * Drives one cook in the scene. Init spawns the chosen skin under this object, hands it the
 * targeting source, and listens for target changes. When a new target module arrives, the cook
 * interacts at once if it already stands at one of the module's use points; otherwise a pending
 * flag makes Update interact on arrival. Each frame Update also works the module while the cook
 * holds nothing, and sets the animation, knife visibility and looping cutting sound to match.
 */
using UnityEngine;
using UnityEngine.AI;

using DG.Tweening;

using Data;
using Default.Utils;
using Game.Objects;
using System;

namespace Game.Player
{
    public class PlayerObject : MonoBehaviour
    {
        /// <summary>
        /// Replaced in Init by the spawned skin's controller, so any value assigned in the
        /// Inspector is discarded.
        /// </summary>
        [SerializeField] SimpleCharacterControl movementController = null;

        Container container = null;
        public Container Container { get { return container; } }

        public Transform Character { get { return movementController.transform; } }
        public GameObject PlayerSelector { get { return movementController.PlayerSelector; } }

        public bool CanInteract { get; private set; }

        Module targetModule = null;
        ITargeting targeting;

        bool needInteract = false;
        string currentAnimation = null;

        AudioSource cuttingSound = null;

        /// <summary>
        /// Subscribes after targeting.Init, so the targeting source already knows this player. The
        /// skin prefab is looked up by SkinID, placed at this object's origin with no local
        /// rotation, and then given the same targeting.
        /// </summary>
        public void Init(PlayerData playerData, ITargeting targeting)
        {
            this.targeting = targeting;
            targeting.Init(this);
            targeting.OnTargetChange().AddListener(OnTargetChanged);

            movementController = Instantiate(PlayerSkinsList.GetSkin(playerData.SkinID)).GetComponent<SimpleCharacterControl>();
            movementController.transform.SetParent(transform);
            movementController.transform.localPosition = Vector3.zero;
            movementController.transform.localEulerAngles = Vector3.zero;
            movementController.Init(targeting);
            needInteract = false;
        }

        void OnTargetChanged(Module target)
        {
            targetModule = target;

            if (targetModule != null)
            {
                bool canInteract = false;
                for (int i = 0; i < targetModule.UsePoints.Length; ++i)
                {
                    // A use point counts as reached within a squared distance of 0.1, about 0.32
                    // units; Update repeats the same test each frame.
                    if ((movementController.transform.position - targetModule.UsePoints[i].position).sqrMagnitude < 0.1f)
                    {
                        canInteract = true;
                        break;
                    }
                }

                if(canInteract)
                {
                    // Interact receives the held container, possibly null, and its result becomes
                    // what the cook holds afterwards.
                    container = targetModule.Interact(container);
                    RefreshContainer();

                    needInteract = false;
                }
                else
                {
                    needInteract = true;
                }
            }
            else
            {
                needInteract = false;
            }
        }

        void Update()
        {
            string animationName = null;

            CanInteract = false;
            bool disableCuttingSound = true;

            if (targetModule != null)
            {
                for (int i = 0; i < targetModule.UsePoints.Length; ++i)
                {
                    if ((movementController.transform.position - targetModule.UsePoints[i].position).sqrMagnitude < 0.1f)
                    {
                        CanInteract = true;
                        break;
                    }
                }

                if (CanInteract)
                {
                    // A pending interaction comes first; the module is only worked, with this
                    // frame's time, when nothing is pending and the hands are empty.
                    if (needInteract)
                    {
                        container = targetModule.Interact(container);
                        RefreshContainer();

                        needInteract = false;
                    }
                    else if (container == null && targetModule.Use(Time.deltaTime))
                    {
                        switch (targetModule.Type)
                        {
                            // Only a board gives a working animation; the looping sound starts
                            // once and is kept in cuttingSound, so later frames reuse it instead
                            // of starting another.
                            case Module.Types.Board: animationName = "Cutting"; movementController.Knife.SetActive(true); if (cuttingSound == null) cuttingSound = Dordevel.SoundManager.Play("knifecutting", true); disableCuttingSound = false;  break;
                            default: break;
                        }
                    }
                }
            }

            // With no working animation, the pose shows whether a container is held.
            if (animationName == null)
            {
                if (container != null)
                {
                    animationName = "Hold";
                }
                else
                {
                    animationName = "Empty";
                }
            }

            PlayAnimation(animationName);

            // Any frame that did not cut stops the looping sound.
            if(disableCuttingSound && cuttingSound != null)
            {
                cuttingSound.Stop();
                cuttingSound = null;
            }
        }

        void OnDisable()
        {
            // Update starts the looping sound again if the cook still cuts once enabled.
            if (cuttingSound != null)
            {
                cuttingSound.Stop();
                cuttingSound = null;
            }
        }

        void RefreshContainer()
        {
            if (container != null)
            {
                container.transform.SetParent(movementController.ContainerPosition);
                container.transform.localPosition = Vector3.zero;
                container.transform.localEulerAngles = Vector3.zero;
            }
        }

        void PlayAnimation(string animationName)
        {
            // Play is called only on a change, so a running animation is not restarted every
            // frame; leaving Cutting hides the knife again.
            if (currentAnimation != animationName)
            {
                if (currentAnimation == "Cutting") movementController.Knife.SetActive(false);
                movementController.GetComponent<Animator>().Play(animationName);
                currentAnimation = animationName;
            }
        }
    }
}
