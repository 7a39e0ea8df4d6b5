/*
 * Deactivates its own GameObject when it starts, and exposes the mean of the stored FPS samples.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Default.Utils
{
    public class FPSDebug : MonoBehaviour
    {
        int counter = 0;
        float[] FPS;

        float lastFpsCheck;

        Text text;

        private void Start()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// LINQ Average throws when the array is empty.
        /// </summary>
        public float AvgFPS => FPS.Average();
    }
}
