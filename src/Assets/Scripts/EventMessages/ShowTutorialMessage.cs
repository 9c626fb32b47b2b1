/*
 * Event message without data; its type alone is the signal.
 */
namespace Assets.Scripts.EventMessages
{
    public class ShowTutorialMessage
    {
        public ShowTutorialMessage()
        {
        }
    }
}
