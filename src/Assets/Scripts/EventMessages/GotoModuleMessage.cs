/*
 * Event message carrying the index of the module to go to.
 */
namespace Assets.Scripts.EventMessages
{
    public class GotoModuleMessage
    {
        public GotoModuleMessage(int index)
        {
            ModuleIndex = index;
        }

        public int ModuleIndex { get; private set; }
    }
}
