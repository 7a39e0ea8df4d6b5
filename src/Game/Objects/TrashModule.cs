/*
 * Empties a carried container, destroys it when its type is None, and hands it back.
 */
using UnityEngine;

namespace Game.Objects {
	public class TrashModule : Module {
		public override Container Interact(Container container) {
			if(container != null) {
				container.Clear();
				container.RefreshIcons();
				Container.CheckEmpty(container);
			}
			return container;
		}
	}
}
