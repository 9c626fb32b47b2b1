/*
 * Keeps a TextMesh on the same object showing the ClockManager time as hours and minutes, each
 * padded to two digits with a colon between. For example, 9 and 5 become 09:05.
 */
using UnityEngine;
using System.Text;

namespace Lorvatia.Module
{
    public class DigitalClockText : MonoBehaviour
    {
        protected TextMesh textMesh;

        void Awake()
        {
            // The TextMesh is fetched before subscribing, so the first time event already has it.
            this.textMesh = this.GetComponent<TextMesh>();

            ClockManager.OnTimeChanged += OnTimeChanged;
        }

        void OnDestroy()
        {
            ClockManager.OnTimeChanged -= OnTimeChanged;
        }

        protected void OnTimeChanged(int hour, int minutes)
        {
            StringBuilder text = new StringBuilder();

            if (hour < 10)
            {
                text.Append("0");
            }
            text.Append(hour);
            text.Append(":");
            if (minutes < 10)
            {
                text.Append("0");
            }
            text.Append(minutes);

            this.textMesh.text = text.ToString();
        }
    }
}
