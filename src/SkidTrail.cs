using System.Collections;
using UnityEngine;



    // Skid trails are placed on the ground when the car is skidding by a WheelEffects component..
    // They are parented to an empty transform which has been set to match the speed of the ground
    // that the skidmark was laid onto. This is important if the ground is moving separately to the
    // vehicle - on a train for example. After a time they will gently fade from view, finally
    // being destroyed after a preset time.
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField] private float persistTime;			// how long before the skidmark starts to fade
        [SerializeField] private float fadeDuration;		// how long the fade takes
        private float startAlpha;                           // the starting alpha value of the skidmark

        /// <summary>
        /// Polls once a second and stays put while still parented. Once orphaned, the mark waits
        /// persistTime, fades over fadeDuration and is then destroyed.
        /// </summary>
        private IEnumerator Start()
        {
            while (true)
            {
                // every second, check if we've been orphaned (ie. the emitter that laid us has been destroyed)...
                yield return new WaitForSeconds(1);
                if (transform.parent == null)
                {
                    // ok, we have been orphaned. save the colour of the mark...
                    Color startCol = renderer.material.color;

                    // wait for the persist time...
                    yield return new WaitForSeconds(persistTime);

                    // now fade the mark over time...
                    var t = Time.time;
                    // With a fadeDuration of zero or less the loop is skipped and the mark is
                    // destroyed as soon as persistTime ends.
                    while (Time.time < t + fadeDuration)
                    {
                        var i = Mathf.InverseLerp(t, t + fadeDuration, Time.time);
                        // Scales only alpha, always from the saved colour rather than the previous
                        // frame's. For example, a start alpha of 0.8 at i 0.25 gives 0.6.
                        renderer.material.color = startCol*new Color(1f,1f,1f,1f - i);
                        yield return null;
                    }

                    // finally, destroy the skidmark object
                    Destroy(gameObject);
                }
            }
        }
    }
