/*
 * Saved state of a module: its cells and its placed decorations. Decoration does not override
 * Equals, so the duplicate check and removal match by reference. Two records with the same id and
 * position are kept as separate entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorvatia.Module {
	[System.Serializable]
	public class Grid {
		public List<Cell> cells = new List<Cell>();

		public List<Decoration> decorations = new List<Decoration>();

		public Grid() {
			
		}

		public void AddDecoration(Decoration decoration) {
			bool addDeco = true;

			for(int i = 0; i < decorations.Count; i++) {
				// The same instance is never added twice.
				if(decorations[i].Equals(decoration)) {
					addDeco = false;
					break;
				}
			}

			if(addDeco) {
				decorations.Add(decoration);
			}
		}

		public void RemoveDecoration(Decoration decoration) {
			// A null record is ignored, and a record not in the list changes nothing.
			if(decoration == null) return;

			int decorationIndex = -1;

			for(int i = 0; i < decorations.Count; i++) {
				if(decorations[i].Equals(decoration)) {
					decorationIndex = i;
					break;
				}
			}

			if(decorationIndex >= 0) {
				// Only the first match is removed, which is enough because AddDecoration keeps
				// entries unique.
				decorations.RemoveAt(decorationIndex);
			}
		}
	}
}
