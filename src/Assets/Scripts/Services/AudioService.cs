/*
 * Concrete audio service that adds nothing to AudioServiceBase beyond its constructor.
 */
using Lorvatia.Audio;

namespace Assets.Scripts.Services
{
    public class AudioService : AudioServiceBase
    {
        public AudioService(IAudioController audioController) : base(audioController)
        {
        }
    }
}
