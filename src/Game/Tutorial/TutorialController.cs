/*
 * Base class for tutorial scripts built as numbered steps. Setting Step, calling NextStep or
 * letting DelayStep finish changes the step counter and then runs the subclass's Action. Helpers
 * find the module nearest the player, collect the plates, and attach a pointer arrow to a target
 * and take it back. modules and playerObject must be assigned before FindNearestModule is called.
 */
using Game.Objects;
using Game.Player;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tutorial
{
    public abstract class TutorialController : MonoBehaviour
    {
        public abstract void Init();

        protected int step;
        public int Step
        {
            get { return step; }
            set
            {
                step = value;
                // Assigning Step, even to its current value, runs Action again.
                Action();
            }
        }

        protected Module[] modules;
        protected List<Container> plates;

        protected PlayerObject playerObject;

        protected abstract void Action();

        protected Module FindNearestModule(Module.Types type, string food = "", bool emptyOnly = false)
        {
            int index = -1;
            // Distances are squared, so this start value ignores modules more than 1000 units
            // away. A module 30 units away gives 900 and replaces the start value.
            float nearestDistance = 1000000;

            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i].Type == type)
                {
                    // Food places also need a matching food name; with the default empty food,
                    // only a food place whose name is empty can match.
                    if (modules[i].Type == Module.Types.FoodPlace && (modules[i] as FoodModule).FoodName.Name != food) continue;
                    // With emptyOnly, modules that already hold a container are skipped.
                    if (emptyOnly && modules[i].Container != null) continue;

                    float squaredDist = (modules[i].transform.position - playerObject.Character.position).sqrMagnitude;
                    if (squaredDist < nearestDistance)
                    {
                        index = i;
                        nearestDistance = squaredDist;
                    }
                }
            }

            if (index >= 0)
            {
                return modules[index];
            }
            else
            {
                return null;
            }
        }

        protected void FindPlates()
        {
            plates = FindObjectsOfType<Container>().ToList();
            for (int i = 0; i < plates.Count; i++)
            {
                if (plates[i].Type != Container.Types.Plate)
                {
                    plates.RemoveAt(i);
                    // Stepping back rechecks the element that moved into the removed slot.
                    i--;
                }
            }
        }

        protected IEnumerator DelayCoroutine(System.Action action, float delay)
        {
            yield return new WaitForSecondsRealtime(delay);

            if (action != null)
            {
                action.Invoke();
            }
        }

        protected void NextStep()
        {
            // Increments the field directly, so Action runs only once.
            step++;
            Action();
        }

        protected void PlaceArrow(Transform arrow, Transform target, Vector3 offset = default(Vector3))
        {
            arrow.SetParent(target);
            arrow.localPosition = Vector3.zero + offset;
            // Sets the world rotation to zero, so the arrow stays upright whatever the target's
            // rotation.
            arrow.eulerAngles = Vector3.zero;
            arrow.gameObject.SetActive(true);
        }

        protected void ReturnArrow(Transform arrow)
        {
            arrow.gameObject.SetActive(false);
            // Parents the arrow back under this controller so it can be placed again later.
            arrow.SetParent(transform);
        }

        protected IEnumerator DelayStep(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);

            step++;
            Action();
        }
    }
}
