/*
 * Empty event message that GameManager publishes at the end of StartGame.
 */
namespace Assets.Scripts.EventMessages
{
    public class GameLoadingCompletedMessage
    {
        public GameLoadingCompletedMessage()
        {

        }           
    }
}
