/*
 * Loads a configured scene through the game's scene transition when this object's 2D collider is
 * clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGameBase;

namespace Lorvitra.Util
{
    [RequireComponent(typeof(Collider2D))]
    public class GoToSceneOnClick : MonoBehaviour
    {
        [SerializeField]
        private string _targetScene = null;

        /// <summary>
        /// OnMouseDown depends on the Collider2D that RequireComponent adds.
        /// </summary>
        private void OnMouseDown()
        {
            // Only continue if there's a target scene
            if (!string.IsNullOrEmpty(_targetScene))
            {
                Game.Instance.sceneTransition.LoadScene(_targetScene);
            }
        }
    }
}
