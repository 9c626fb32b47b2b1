/*
 * Links element ids to prefabs in a static lookup that is rebuilt each time the game-started event
 * fires. Until then every lookup returns null. An id can be read only from a ConstructElement
 * component, so each prefab is briefly instantiated, read and destroyed. The instance helpers
 * create an object from the prefab, put it under a given parent and return the requested
 * component. They return null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorvatia.Module {
	public class InventoryManager : MonoBehaviour {
		[SerializeField]
		protected List<GameObject> constructElementPrefabs = new List<GameObject>();

		/// <summary>
		/// Static and shared by all managers; each Initialize clears it, so the last manager to
		/// initialize decides its contents.
		/// </summary>
		protected static Dictionary<int, GameObject> constructElementPrefabMappings = new Dictionary<int, GameObject>();

		#region GAME FLOW METHODS
		void Awake () {
			GameManager.OnGameStarted += OnGameStarted;
		}

		void OnDestroy () {
			GameManager.OnGameStarted -= OnGameStarted;
		}

		protected void OnGameStarted() {
			Initialize();
		}

		protected void Initialize() {
			constructElementPrefabMappings.Clear();

			foreach(GameObject constructElementPrefab in constructElementPrefabs) {
				// Instantiating runs the temporary copy's Awake, so copies with drag components
				// briefly subscribe to module resets until they are destroyed.
				GameObject tempGameObject = GameObject.Instantiate(constructElementPrefab);
				ConstructElement constructElement = tempGameObject.GetComponent<ConstructElement>();
				
				// The error is logged with the repeated id.
				if(constructElementPrefabMappings.ContainsKey(constructElement.GetId())) {
					Debug.LogError("Id already exist: " + constructElement.GetId());
					// The first prefab with an id keeps it; the duplicate is skipped.
					GameObject.Destroy(tempGameObject);
					continue;
				}

				constructElementPrefabMappings.Add(constructElement.GetId(), constructElementPrefab);
				// Unity destroys the object at the end of the frame, so the temporary copies exist
				// until then.
				GameObject.Destroy(tempGameObject);
			}
		}
		#endregion

		public static GameObject GetConstructElementPrefab(int id) {
			GameObject constructElementPrefab = null;
			if(constructElementPrefabMappings.ContainsKey(id)) {
				constructElementPrefab = constructElementPrefabMappings[id];
			}
			return constructElementPrefab;
		}

		/// <summary>
		/// When the prefab has no BuildingElement, the object is still created and parented, but
		/// null is returned.
		/// </summary>
		public static BuildingElement GetBuildingElementInstance(int id, GameObject parentGameObject) {
			BuildingElement buildingElement = null;
			GameObject buildingElementPrefab = GetConstructElementPrefab(id);
			if(buildingElementPrefab != null) {
				GameObject buildingElementGameObject = GameObject.Instantiate(buildingElementPrefab);
				// Parented with its world position kept, so it stays where the prefab's position
				// put it.
				buildingElementGameObject.transform.SetParent(parentGameObject.transform);
				buildingElement = buildingElementGameObject.GetComponent<BuildingElement>();
			}
			return buildingElement;
		}

		/// <summary>
		/// Works like GetBuildingElementInstance; an id that maps to a non-decoration prefab still
		/// creates an object and returns null.
		/// </summary>
		public static DecorationElement GetDecorationElementInstance(int id, GameObject parentGameObject) {
			DecorationElement decoElement = null;
			GameObject decoElementPrefab = GetConstructElementPrefab(id);
			if(decoElementPrefab != null) {
				GameObject decoElementGameObject = GameObject.Instantiate(decoElementPrefab);
				decoElementGameObject.transform.SetParent(parentGameObject.transform);
				decoElement = decoElementGameObject.GetComponent<DecorationElement>();
			}
			return decoElement;
		}

	}
}
