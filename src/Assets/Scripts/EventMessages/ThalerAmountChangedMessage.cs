/*
 * Event message naming a thaler type and its new amount; both are fixed by the constructor.
 */
using Lorvatia.Configuration;

namespace Assets.Scripts.EventMessages
{
    public class ThalerAmountChangedMessage
    {
        public ThalerAmountChangedMessage(AchievementThaler thaler, int amount)
        {
            Thaler = thaler;
            Amount = amount;
        }

        public AchievementThaler Thaler { get; private set; }
        public int Amount { get; private set; }
    }
}
