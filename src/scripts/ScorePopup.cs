using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
    /// <summary>
    /// Shows the score an entity gave on death, rising from where it died until it is cleaned up.
    /// </summary>
    public class ScorePopup : WitchThiefBehaviour
    {
        [Tooltip("The text that shows the score.")]
        public Text scoreText;
        [Tooltip("How long the popup stays, in seconds.")]
        public float lifeTime = 1f;
        [Tooltip("How quickly the popup rises.")]
        public float riseSpeed = 1f;

        [HideInInspector]
        public int scoreValue;

        // The score is set just after spawning, so it is shown from Start.
        void Start()
        {
            scoreText.text = scoreValue.ToString();
            StartCoroutine(DestroyAfterTime(lifeTime));
        }

        void Update()
        {
            pos += Vector3.up * (riseSpeed * Time.deltaTime * gameTimeScalar);
        }
    }
}
