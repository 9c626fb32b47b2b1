/*
 * Holds one audio controller and hands it out cast to whatever controller interface the caller
 * asks for.
 */
using Lorvatia.Audio;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public abstract class AudioServiceBase : IAudioService
    {
        private readonly IAudioController _audioController;

        protected AudioServiceBase(IAudioController audioController)
        {
            _audioController = audioController;
        }

        /// <summary>
        /// Uses an as-cast, so a controller that doesn't implement T1 logs an error and yields
        /// null; callers must check the result.
        /// </summary>
        public T1 Get<T1>() where T1 : class
        {
            var audioController = _audioController as T1;
            if (audioController == null)
            {
                Debug.LogError("Could not cast to audioconotrller of type" + typeof(T1) + ". Please use correct audiocontroller");
            }

            return audioController;
        }
    }
}
