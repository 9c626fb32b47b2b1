/*
 * Declares a single parameterless OnServiceReady hook.
 */
namespace Assets.Scripts.Services
{
    public interface ISoltadorService
    {
        void OnServiceReady();
    }
}
