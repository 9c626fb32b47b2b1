/*
 * Shows the count of one thaler type. Start sets the icon and reads the stored amount from the
 * save game. Later ThalerAmountChangedMessage updates replace the number shown.
 */
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;
using Assets.UnityLib.EventAggregator;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.UserInterface
{
    public class ThalerDisplay : MonoBehaviourWithEvents, ISubscriber<ThalerAmountChangedMessage>
    {
        [SerializeField]
        protected Sprite thalerSprite;
        [SerializeField]
        protected Image imageObject;
        [SerializeField]
        protected Text textObject;
        [SerializeField]
        protected Configuration.AchievementThaler thalerType;
    

        private void Start()
        {
            imageObject.sprite = thalerSprite;

            var saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
            var saveGame = saveGameService.Get<SaveGameBase>();
            // The stored amount is read only once; after that, the display changes only through
            // messages.
            int amount = saveGame.GetThalerAmountsFromStorage(thalerType);
            UpdateThalerDisplay(amount);
        }

        public void HandleMessage(ThalerAmountChangedMessage message)
        {
            // Messages for other thaler types are ignored, so several displays can share one
            // message stream.
            if (thalerType == message.Thaler)
            {
                UpdateThalerDisplay(message.Amount);
            }
        }

        private void UpdateThalerDisplay(int amount)
        {
            textObject.text = amount.ToString();
        }
        
    }
}
