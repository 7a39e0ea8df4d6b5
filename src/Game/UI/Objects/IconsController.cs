/*
 * Pools the Icon children of one controller and exposes them through static Get and Return. On
 * first use these find the scene's controller or instantiate the "UI/ContainersInfo" prefab. Icons
 * move between the idle list and the active list. Init is guarded, so Start and the lazy lookup
 * can both call it.
 */
using Default.Utils;
using Game.Objects;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.UI.Objects
{
    public class IconsController : MonoBehaviour
    {
        private List<Icon> fields;
        private List<Icon> activeFields;
        private bool initialized;
        private static IconsController instance;

        public void Init()
        {
            if (initialized)
                return;

            fields = GetComponentsInChildren<Icon>().ToList();
            activeFields = new List<Icon>();

            for (int i = 0; i < fields.Count; i++)
            {
                fields[i].Init();
                // Hide with no time deactivates at once, so every pooled icon starts hidden.
                fields[i].Hide();
            }

            initialized = true;
        }

        public Icon GetField()
        {
            Icon item = Utils.GetElementOrClone(fields, 1);
            item.Init();

            fields.RemoveAt(1);
            activeFields.Add(item);

            return item;
        }

        public void ReturnField(Icon field)
        {
            activeFields.Remove(field);
            fields.Add(field);

            // Hide(0) runs OnHide, which also invokes any onHide callback passed to the last Show.
            field.Hide();
        }

        private static void CheckInstance()
        {
            if (instance != null)
                return;

            instance = FindObjectOfType<IconsController>();

            if (instance == null)
                instance = Instantiate(Resources.Load<Transform>("UI/ContainersInfo")).GetComponentInChildren<IconsController>();

            instance.Init();
        }

        public static Icon Get()
        {
            CheckInstance();

            return instance.GetField();
        }

        public static void Return(Icon field)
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
            // Clearing the static reference lets the next Get locate or create a fresh controller.
            instance = null;
        }
    }
}
