using System.Collections.Generic;
using UnityEngine;

namespace Default.Utils
{
    public static class Utils
    {
        /// <summary>
        /// Returns list[index], first appending clones of list[0], made under list[0]'s parent,
        /// until that index exists.
        /// </summary>
        public static T GetElementOrClone<T>(this List<T> list, int index) where T : Component
        {
            while (list.Count <= index)
            {
                list.Add(Object.Instantiate(list[0], list[0].transform.parent));
            }

            return list[index];
        }

        public static GameObject GetElementOrClone(this List<GameObject> list, int index)
        {
            while (list.Count <= index)
            {
                list.Add(Object.Instantiate(list[0], list[0].transform.parent));
            }

            return list[index];
        }
    }
}
