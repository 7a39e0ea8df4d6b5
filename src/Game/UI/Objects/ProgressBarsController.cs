/*
 * Pools the ProgressBar children the same way the icon controller pools icons. Static Get and
 * Return find the controller in the scene or instantiate the "UI/ContainersInfo" prefab, then move
 * bars between the idle and active lists. Init is guarded, so repeated calls from Start and from
 * the lookup do nothing after the first.
 */
using Default.Utils;
using Game.Objects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.UI.Objects
{
    public class ProgressBarsController : MonoBehaviour
    {
        private List<ProgressBar> fields;
        private List<ProgressBar> activeFields;
        private bool initialized;
        private static ProgressBarsController instance;

        public void Init()
        {
            if (initialized)
                return;

            fields = GetComponentsInChildren<ProgressBar>().ToList();
            activeFields = new List<ProgressBar>();

            for (int i = 0; i < fields.Count; i++)
            {
                fields[i].Init();
                // Every pooled bar starts inactive and has no module.
                fields[i].Hide();
            }

            initialized = true;
        }

        public ProgressBar GetField()
        {
            ProgressBar item = Utils.GetElementOrClone(fields, 1);
            item.Init();

            fields.RemoveAt(1);
            activeFields.Add(item);

            return item;
        }

        /// <summary>
        /// Only moves the bar between lists; it does not call Hide, so hiding is left to the
        /// caller.
        /// </summary>
        public void ReturnField(ProgressBar field)
        {
            activeFields.Remove(field);
            fields.Add(field);
        }


        private static void CheckInstance()
        {
            if (instance != null)
                return;

            instance = FindObjectOfType<ProgressBarsController>();

            if (instance == null)
                instance = Instantiate(Resources.Load<Transform>("UI/ContainersInfo")).GetComponentInChildren<ProgressBarsController>();

            instance.Init();
        }

        public static ProgressBar Get()
        {
            CheckInstance();

            return instance.GetField();
        }

        public static void Return(ProgressBar field)
        {
            if (field == null)
                return;

            CheckInstance();

            instance.ReturnField(field);
        }


        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            // Dropping the static reference makes the next Get find or create a new controller.
            instance = null;
        }
    }
}
