/*
 * Fills a UI tile with the sprite and caption of one configured menu module, picked by the
 * inspector-set ModuleIndex, once when the object starts.
 */
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Screens
{
    class ModuleUpdater : MonoBehaviour
    {
        public int ModuleIndex;

        private Image _image;
        private Text _text;

        private void Awake()
        {
            _image = GetComponent<Image>();
            _text = GetComponentInChildren<Text>();
        }

        private void Start()
        {
            var configurationService = ServiceLocator.Instance.Resolve<IMenuConfigurationService>();
            // Awake runs before Start, so both cached components are ready when the module's
            // values are copied in.
            var module = configurationService.GetModuleByIndex(ModuleIndex);

            _image.sprite = module.Sprite;
            _text.text = module.Text;
        }
    }
}
