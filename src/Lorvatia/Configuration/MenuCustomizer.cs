/*
 * Defines the menu module entry and a component that, on Start, broadcasts the configured
 * background sprite through a static event. Listeners must subscribe before Start runs; with no
 * subscriber nothing happens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.Configuration
{

    [Serializable] public class Module
    {
        public Sprite Sprite;
        public string Text;
        public string SceneName;
    }

    public class MenuCustomizer : MonoBehaviour
    {                    
        public delegate void SetSpriteEvent(Sprite sprite, MenuSpriteID spriteID);
        public static event MenuCustomizer.SetSpriteEvent OnSetSprite;

        public MenuConfiguration AppScriptableObject;

        void Start()
        {
            if(OnSetSprite != null)
                OnSetSprite(AppScriptableObject.backgroundImage, MenuSpriteID.Background);
        }
    }
}
