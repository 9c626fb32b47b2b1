/*
 * Service holding a vocabulary-book-visited flag and updating header bar elements for a given
 * view.
 */
using UnityEngine;

namespace Assets.Scripts.Services
{
    public interface IViewService : IService
    {
        bool VocabularyBookVisited { get; set; }

        void UpdateHeaderBarElements(IGameView gameView);
    }
}
