/*
 * Abstract base giving ISoltadorService a do-nothing OnServiceReady that subclasses may override.
 */
namespace Assets.Scripts.Services
{
    public abstract class SoltadorService : ISoltadorService
    {
        protected SoltadorService()
        {
        }

        #region Implementation of ISoltadorService

        public virtual void OnServiceReady()
        {
        }

        #endregion
    }
}
