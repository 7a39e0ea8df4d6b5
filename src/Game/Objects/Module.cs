/*
 * Base class for kitchen stations that hold at most one Container, parented at containerPosition.
 * Interact does the hand-off. Empty hands take the held container. A carried container is placed
 * on an empty station. Otherwise the held container interacts with the carried one, which stays in
 * hand. Subclasses override Interact and Start.
 */
using UnityEngine;

namespace Game.Objects {
	public class Module : MonoBehaviour {
		public enum Types {
			None,
			Board,
			Tray,
			Cooker,
			FoodPlace,
			Trash,
			PlatesPlace
		}

		[SerializeField]
		protected Module.Types type = Types.None;
		[SerializeField]
		protected Transform[] usePoints = null;
		[SerializeField]
		protected Transform containerPosition = null;

		protected Container container;

		public Transform[] UsePoints { get { return usePoints; } }

		public Module.Types Type { get { return type; } }
		public Container Container { get { return container; } }
		public Transform ContainerPosition { get { return containerPosition; } }
		public float Progress { get { return container == null ? 0 : container.Progress; } }

		protected virtual void Start() {
			// A container placed under containerPosition in the scene becomes the held one. Only
			// the first child is checked.
			if (container == null && containerPosition != null && containerPosition.childCount > 0) {
				container = containerPosition.GetChild(0).GetComponent<Container>();
			}
		}

		public virtual bool Use(float time) {
			return false;
		}

		public virtual Container Interact(Container container) {
			if (this.container == null && container == null)
				return null;

			if (container == null) { // Ничего не несём
				// The held container goes to the player and the station becomes empty.
				Container result = this.container;
				this.container = null;
				return result;
			}

			if (this.container == null) {
				this.container = container;
				if (container != null) {
					container.transform.SetParent(containerPosition);
					container.transform.localPosition = Vector3.zero;
					container.transform.localEulerAngles = Vector3.zero;
				}
				return null;
			}

			// The returned container is the one the player keeps holding after the exchange.
			this.container.Interact(container);
			return container;
		}

		[ContextMenu("Search points")]
		void SearchPoints() {
			System.Collections.Generic.List<Transform> transforms = new System.Collections.Generic.List<Transform>();
			for (int i = 0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				if (child.name.Contains("UsePoint") || child.name.Contains("Use_point")) {
					transforms.Add(child);
				}
				else if (child.name.Contains("ContainerPosition") || child.name.Contains("Container_position")) {
					containerPosition = child;
				}
			}
			usePoints = transforms.ToArray();
		}
	}
}
