using UnityEngine;
using UnityEngine.AI;

namespace Game.Player
{
    /// <summary>
    /// The cook's character from a skin prefab. Each frame it walks along the nav mesh path to its
    /// targeting's move point, faces where it walks or, standing, the look point, and feeds the
    /// Animator's MoveSpeed and Grounded.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class SimpleCharacterControl : MonoBehaviour
    {
        [SerializeField] private float speed = 4f;
        [SerializeField] private GameObject playerSelector = null;
        [SerializeField] private Transform containerPosition = null;
        [SerializeField] private GameObject knife = null;

        public GameObject PlayerSelector { get { return playerSelector; } }
        public Transform ContainerPosition { get { return containerPosition; } }
        public GameObject Knife { get { return knife; } }

        ITargeting targeting;
        Animator animator;
        NavMeshPath path;

        public void Init(ITargeting targeting)
        {
            this.targeting = targeting;
            animator = GetComponent<Animator>();
            path = new NavMeshPath();
        }

        void Update()
        {
            // The next corner of the path is the point to walk to now.
            Vector3 movePoint = targeting.MovePoint;
            if (NavMesh.CalculatePath(transform.position, movePoint, NavMesh.AllAreas, path) && path.corners.Length > 1)
                movePoint = path.corners[1];

            Vector3 position = transform.position;
            transform.position = Vector3.MoveTowards(position, movePoint, speed * Time.deltaTime);

            Vector3 direction = transform.position - position;
            float moveSpeed = Time.deltaTime > 0 ? direction.magnitude / Time.deltaTime : 0;
            if (moveSpeed <= 0)
                direction = targeting.LookPoint - transform.position;
            direction.y = 0;
            if (direction.sqrMagnitude > 0.0001f)
                transform.eulerAngles = new Vector3(0, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);

            animator.SetFloat("MoveSpeed", moveSpeed);
            animator.SetBool("Grounded", true);
        }
    }
}
