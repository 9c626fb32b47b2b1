using UnityEngine;

namespace Lorvitra.Util
{
    /// <summary>
    /// Puts a sorting order on the renderer of its object, such as a TextMesh's.
    /// </summary>
    public class Mesh2DSorting : MonoBehaviour
    {
        public int SortingOrder
        {
            set { GetComponent<Renderer>().sortingOrder = value; }
        }
    }
}
