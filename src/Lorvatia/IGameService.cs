/*
 * Contract with one hook, OnGameStartCompleted, for game-level services.
 */
namespace Lorvatia
{
    public interface IGameService
    {
        void OnGameStartCompleted();
    }
}
