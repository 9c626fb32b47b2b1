/*
 * Swaps this object's sprite when MenuCustomizer raises OnSetSprite with a matching MenuSpriteID,
 * for a UI Image, a SpriteRenderer, or both. Objects left at INVALID never react.
 */
using Lorvatia.Configuration;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.Menu
{
    public class MenuImageReplacer : MonoBehaviour
    {
        public MenuSpriteID spriteID = MenuSpriteID.INVALID;
        Image image = null;
        Sprite sprite = null;
        SpriteRenderer spriteRenderer = null;

        
        void Awake()
        {
            image = GetComponent<Image>();

            spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                // The cached sprite only records that a renderer had a sprite at Awake; a renderer
                // that started empty is never updated.
                sprite = spriteRenderer.sprite;
            }
                
            MenuCustomizer.OnSetSprite += OnSetSprite;
            
        }        

        private void OnDestroy()
        {
            MenuCustomizer.OnSetSprite -= OnSetSprite;
        }

        private void OnSetSprite(Sprite eventSprite, MenuSpriteID eventSpriteID)
        {
            if (spriteID == MenuSpriteID.INVALID || spriteID != eventSpriteID) return;

            if (image != null)
            {
                image.sprite = eventSprite;
            }

            if (sprite != null)
            {
                sprite = eventSprite;
                spriteRenderer.sprite = eventSprite;
            }            
        }
    }
}
