 using System;

namespace UnityGameBase.Core.Animation
{
    /// <summary>
    /// Loading screen animation controller.
    /// </summary>
    public interface ILoadingScreenController
    {

        #region Properties

        /// <summary>
        /// Must be true before any animation is started.
        /// </summary>
        bool IsInitialized { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="doneCbk">Called when finished.</param>
        void Initialize(Action doneCbk);

        /// <summary>
        /// Animate the loading screen back in with fading or sth
        /// </summary>
        /// <param name="doneCbk"></param>
        void AnimateInBegin(Action doneCbk);

        /// <summary>
        /// Animate the loading screen back out with fading or sth
        /// </summary>
        /// <param name="doneCbk"></param>
        void AnimateOutBegin(Action doneCbk);

        /// <summary>
        /// Check if the framework is ready for async loading
        /// </summary>
        /// <returns></returns>
        bool CanLoadAsync();

        #endregion Methods
    }
}
