using UnityEngine;

namespace Default.Utils
{
    public static class NameGenerator
    {
        /// <summary>
        /// A name for a new player, e.g. "Cook4821".
        /// </summary>
        public static string GetName()
        {
            return "Cook" + Random.Range(1000, 10000);
        }
    }
}
