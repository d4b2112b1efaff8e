using UnityEngine;

namespace WitchThief
{
    public class TargetableObjectListTest : MonoBehaviour
    {

        public TargetableObject[] targets;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Refreshed every frame so the array shows the current targets. FindObjectsOfType
            // skips inactive objects.
            targets = FindObjectsOfType<TargetableObject>();
        }
    }
}
