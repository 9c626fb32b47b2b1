/*
 * Holds per-sprite size multipliers that are set in the inspector and stored in a static lookup.
 * Each Awake clears the lookup and refills it from this instance's list, so the instance that
 * wakes last decides the contents. Entries with no sprite are skipped, and for a repeated sprite
 * the first entry wins. Unmapped sprites get 1.0.
 */
using UnityEngine;
using System.Collections.Generic;

using Lorvatia.Module;

namespace Lorvatia {
	public class InventoryCustomSpriteScale : MonoBehaviour {
		public List<InventoryCustomSpriteScaleMapping> spriteScales = new List<InventoryCustomSpriteScaleMapping>();
		
		/// <summary>
		/// Static and shared by all instances; it is empty until some instance has run Awake.
		/// </summary>
		private static Dictionary<Sprite, float> spriteScaleMapping = new Dictionary<Sprite, float>();

		void Awake()
		{
			SetupSpriteScaleMapping();
		}

		void SetupSpriteScaleMapping()
		{
			spriteScaleMapping.Clear();

			foreach(InventoryCustomSpriteScaleMapping mapping in this.spriteScales)
			{
				if(mapping.sprite == null) continue;
				if(spriteScaleMapping.ContainsKey(mapping.sprite)) continue;

				spriteScaleMapping.Add(mapping.sprite, mapping.scale);
			}
		}

		public static float GetScalingForSprite(Sprite sprite)
		{
			// An unknown sprite, or one looked up before any Awake, gets 1.0 and so keeps its
			// computed size.
			if(!spriteScaleMapping.ContainsKey(sprite))
			{
				return 1.0f;
			}
			else
			{
				return spriteScaleMapping[sprite];
			}
		}
	}

	[System.Serializable]
	public class InventoryCustomSpriteScaleMapping
	{
		public Sprite sprite;
		public float scale = 1.0f;
	}
}
