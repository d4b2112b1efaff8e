using UnityEngine;

namespace WitchThief
{
    // The highlight that sits on the selected UI element; GUIBehaviour parents it to the selection.
    public class UICursorHighlight : MonoBehaviour
    {
        void LateUpdate()
        {
            if (transform.parent != null)
            {
                transform.localPosition = Vector3.zero;
            }
        }
    }
}
