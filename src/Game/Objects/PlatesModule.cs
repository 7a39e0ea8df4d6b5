/*
 * Manages a stack of plates under containerPosition. The first plate in the list is exposed as the
 * held container. Taking a plate removes it from the list and exposes the next one. GeneratePlate
 * queues new plates, which are cloned from an inactive copy of the first plate while the stack is
 * below platesMaxCount.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Objects {
	public class PlatesModule : Module {
		[SerializeField]
		private int platesMaxCount;
		
		private List<Container> containers;
		private GameObject cloneContainer;
		private int createQueue;

		protected override void Start() {
			containers = new List<Container>();
			for (int i = 0; i < containerPosition.childCount; i++) {
				Container containerComponent = containerPosition.GetChild(i).GetComponent<Container>();
				if (containerComponent != null) {
					containers.Add(containerComponent);
					if(cloneContainer == null) {
						cloneContainer = Instantiate(containerComponent.gameObject, transform);
						cloneContainer.gameObject.SetActive(false);
					}
				}
			}
			RefreshContainers();

			createQueue = 0;
		}

		public override Container Interact(Container container) {
			if (this.container == null) {
				return container;
			}
			Container result = base.Interact(container);
			// The held plate was handed out, so it leaves the stack and the next one takes its
			// place.
			if(this.container == null) {
				containers.Remove(result);
				CheckQueue();
				RefreshContainers();
			}
			return result;
		}

		private void RefreshContainers() {
			for (int i = 0; i < containers.Count; i++) {
				if (container == null) {
					container = containers[i];
				}
				containers[i].transform.localEulerAngles = Vector3.zero;
				// Earlier entries sit higher. With 3 plates, index 0 is at 0.1, index 1 at 0.05
				// and index 2 at 0, so the exposed plate is on top.
				containers[i].transform.localPosition = Vector3.zero + Vector3.up * 0.05f * (containers.Count - 1 - i);
			}
		}

		private void CheckQueue() {
			// Requests beyond platesMaxCount wait in createQueue until a plate is taken.
			while(createQueue > 0 && containers.Count < platesMaxCount) {
				Container newPlate = Instantiate(cloneContainer, containerPosition).GetComponent<Container>();
				newPlate.gameObject.SetActive(true);
				containers.Add(newPlate);
				createQueue--;
			}
		}

		public void GeneratePlate() {
			createQueue++;
			CheckQueue();
			RefreshContainers();
		}
 	}
}
