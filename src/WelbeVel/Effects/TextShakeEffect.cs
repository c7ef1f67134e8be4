/*
 * Jitters a set of Text objects every frame around the local positions they had at Awake, and lets
 * one call set all their strings.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Effects
{
    public class TextShakeEffect : MonoBehaviour
    {
        public Text[] TextObjects;
        public float MaxScakeX = 1;
        public float MaxScakeY = 1;
        /// <summary>
        /// Base positions, index-matched to TextObjects; null entries keep Vector3.zero.
        /// </summary>
        protected Vector3[] TextPositions;

        protected virtual void Awake()
        {
            TextPositions = new Vector3[TextObjects.Length];
            for (int i = 0 ; i < TextObjects.Length ; i++)
            {
                var textObject = TextObjects[i];
                if(textObject != null) TextPositions[i] = textObject.transform.localPosition;
            }
        }

        public virtual void SetTextValue(string value)
        {
            foreach (Text text in TextObjects)
            {
                if (text != null)
                {
                    text.text = value;
                }
            }
        }

        protected virtual void Update()
        {
            for (int i = 0; i < TextObjects.Length; i++)
            {
                var textObject = TextObjects[i];
                if (textObject != null)
                {
                    // Offsets are drawn from 0 up to the maximum, not around zero, so with
                    // MaxScakeX 1 the text sits 0 to 1 unit right of its base. Rebuilding from the
                    // stored base each frame keeps it from drifting.
                    textObject.transform.localPosition = TextPositions[i] + new Vector3(Random.Range(0, MaxScakeX), Random.Range(0, MaxScakeY), 0);
                }
            }
            
        }
    }
}
