/*
 * Idle animation for a hangar character. It keeps the Animator grounded and still at a random
 * speed between 0.8 and 1.1. It plays "Wave" after a random delay from the start range, then again
 * after each random delay from the next range.
 */
using UnityEngine;

namespace Hangar
{
    public class PlayerAnimator : MonoBehaviour
    {
        [SerializeField]
        private float startMinTime = 0;
        [SerializeField]
        private float startMaxTime = 0;
        [SerializeField]
        private float nextMinTime = 0;
        [SerializeField]
        private float nextMaxTime = 0;

        private Animator animator = null;
        private float waveTimer = 0;

        void Start()
        {
            animator = GetComponent<Animator>();

            animator.SetBool("Grounded", true);
            animator.SetFloat("MoveSpeed", 0);
            animator.speed = Random.Range(0.8f, 1.1f);

            waveTimer = Random.Range(startMinTime, startMaxTime);
        }

        void Update()
        {
            // The timer is reset rather than carried over, so any overshoot is dropped and each
            // interval counts from the frame Wave starts.
            waveTimer -= Time.deltaTime;

            if (waveTimer < 0)
            {
                animator.Play("Wave");
                waveTimer = Random.Range(nextMinTime, nextMaxTime);
            }
        }
    }
}
