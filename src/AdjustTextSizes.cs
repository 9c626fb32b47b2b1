/*
 * Runs once on Awake and walks the whole transform hierarchy under this object recursively. Every
 * UI Text whose font size equals manupulatedFontSize is changed to newFontSize.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustTextSizes : MonoBehaviour
{
    public int manupulatedFontSize = 60;
    public int newFontSize = 58;

    private void Awake()
    {
        CheckAllChildrenForTransform(transform);
    }

    void CheckAllChildrenForTransform(Transform tform)
    {
        var text = tform.GetComponent<Text>();
        if(text != null)
        {
            // Only an exact match changes: with the defaults 60 and 58, a size-59 text stays 59.
            if(text.fontSize == manupulatedFontSize)
                text.fontSize = newFontSize;
        }
        if(tform.childCount>0)
        {
            foreach (Transform child in tform)
            {
                CheckAllChildrenForTransform(child);
            }
        }
    }
}
