/*
 * Turns the player's input into steering and acceleration for the car controller, and reacts to
 * collisions by cutting health, slowing the car, and showing sparks and playing a sound. Update
 * reads either touch zones ("isAnalog") or tilt plus mouse zones ("isTilt") into hTarget and
 * vTarget, then copies them to h and v, which FixedUpdate passes to Move. Update also drags three
 * scene pivots along with the car. Collision handlers schedule their resets with Invoke by method
 * name, so the Stop methods must keep their names.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (TransformCarController))]
public class CarUserControl : MonoBehaviour
{
	private TransformCarController car; 							// the car controller behaviour that we control

    /// <summary>
    /// Repositioned every frame relative to this car, so their inspector positions are overwritten.
    /// </summary>
    public Transform envStartPivot;
    public Transform carsSpawnPoint;
    public Transform envEndPivot;

    private Rigidbody coll;
    public GameObject gameEnd;

    /// <summary>
    /// Either "isTilt" or "isAnalog"; any other stored value matches neither input branch, so h and
    /// v keep their last values.
    /// </summary>
    public string selectedCtrl;

    /// <summary>
    /// True for one second after hitting a car; FixedUpdate then holds speed at MinSpeed.
    /// </summary>
    private bool isHit;
    private AudioSource[] audioSources;
    private AudioSource hitSound;

    private float h; //steering value
    private float v; //acceleration value
    private float hTarget;
    private float vTarget;

	private void Awake()
	{
		// get the car controller
		car = GetComponent<TransformCarController>();
        selectedCtrl = PlayerPrefs.GetString("Controller", "isTilt");
	}


    void Start()
    {
        audioSources = GetComponents<AudioSource>();
        // Index 1, so the object needs at least two AudioSource components; the first is not used
        // here.
        hitSound = audioSources[1];
    }

	private void Update()
    {
        // All at x and y zero: the start pivot 5 behind the car, the spawn point 90 ahead, the end
        // pivot 190 ahead; at car z 1000 they sit at 995, 1090 and 1190.
        envStartPivot.position = new Vector3(0f, 0f, transform.position.z - 5f);
        carsSpawnPoint.position = new Vector3(0f, 0f, transform.position.z + 90f);
        envEndPivot.position = new Vector3(0f, 0f, transform.position.z + 190f);

		// pass the input to the car!
      
        if (CrossPlatformInput.GetButtonDown("ChangeCtrls"))
        {
            // Only the two known values flip; the new choice is saved and the scene reloaded so
            // Awake picks it up.
            switch (selectedCtrl)
            {
                case ("isTilt"): selectedCtrl = "isAnalog";
                    break;
                case ("isAnalog"): selectedCtrl = "isTilt";
                    break;
            }
            PlayerPrefs.SetString("Controller", selectedCtrl);
            Application.LoadLevelAsync(Application.loadedLevelName);
        }

        if (selectedCtrl == "isAnalog")
        {
            if (Input.touchCount != 0)
            {
                TouchInput();          
            }
            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log(Input.mousePosition.x / Screen.width);
            }
            h = hTarget;
        }
        

        if (selectedCtrl == "isTilt")
        {
            MouseInput();
            // In tilt mode, steering is the device's x tilt plus the raw keyboard axis, unclamped
            // here, while MouseInput only sets acceleration.
            h = Input.acceleration.x + Input.GetAxisRaw("Horizontal");
        }

        v = vTarget;
    }

void FixedUpdate()
    {
        // Reapplied every physics step while isHit is set, so the car cannot speed up until
        // StopHitEffect runs.
        if (isHit) {
            car.velo = car.MinSpeed;
        }
        // The collision code floors health at exactly 0, so this equality test catches it.
        if (car.health == 0) { car.isDestroyed = true; }
		car.Move(h, v);
    }


    void OnCollisionEnter(Collision col)
    {
        // Any collider whose name contains "Car"; a name that also contains "Side" takes both
        // penalties, 30 in all.
        if (col.collider.name.Contains("Car"))
        {
            isHit = true;

            Invoke("StopHitEffect", 1f);

            // Subtracts 20 but never goes below 0: 50 becomes 30, 15 becomes 0.
            car.health = car.health > 20f ? car.health - 20f : 0f;
            // Picks a spark by where the other car is: more than 2.7 ahead in z gives the centre
            // spark, otherwise more than 1 to the right in x gives the right spark, otherwise the
            // left; for example z+1, x-2 gives left.
            if (col.gameObject.transform.position.z - transform.position.z > 2.7f)
            {
                car.centerFrontSpark.SetActive(true);
                Invoke("StopCenterSpark", .500f);
            }
            else if (col.gameObject.transform.position.x - transform.position.x > 1f)
            {
                car.rightFrontSpark.SetActive(true);
                Invoke("StopRightSpark", .500f);
            }
            else
            {
                car.leftFrontSpark.SetActive(true);
                Invoke("StopLeftSpark", .500f);
            }
            StartCoroutine("Vibrate");
        }

        // Side hits cost 10 health and play the sound but do not set isHit, so speed is not cut.
        if (col.collider.name.Contains("Side"))
        {
            car.health = car.health > 10f ? car.health - 10f : 0f;
            StartCoroutine("Vibrate");
        }
    }

    /// <summary>
    /// Plays the second AudioSource once; it is started by name through StartCoroutine, so renaming
    /// it breaks those calls.
    /// </summary>
    public IEnumerator Vibrate()
    {
        hitSound.Play();
        yield return null;
    }

    void OnCollisionExit(Collision col)
    {
         // Clears the side sparks as soon as contact ends; the centre spark is left to its timer.
         if (col.collider.name.Contains("Car"))
        {
            StopRightSpark();
            StopLeftSpark();
        }
    }

    private void MouseInput()
    {
        // Zones only register while the primary button is held; releasing it resets acceleration
        // to 0.
        if (Input.GetMouseButton(0))
        {
            // Screen-relative position from 0 to 1; the gas zone is lower right (x .85 to .97, y
            // .05 to .25) and the tilt-mode brake is lower left (x .06 to .22, y .05 to .22).
            float x = Input.mousePosition.x / Screen.width;
            float y = Input.mousePosition.y / Screen.height;

            if (selectedCtrl == "isTilt")
            {
                if ((x > .85f && x < .97f) && (y > .05f && y < .25f))
                {
                    vTarget = 1f;
                }
                else if ((x > .06f && x < .22f) && (y > .05f && y < .22f))
                {
                    vTarget = -1f;
                }
                else if (vTarget != 0)
                {
                    vTarget = 0;
                }
            }

            if (selectedCtrl == "isAnalog")
            {              
                if ((x > .85f && x < .97f) && (y > .05f && y < .25f))
                {
                    vTarget = 1f;
                }
                else if ((x > .66f && x < .80f) && (y > .05f && y < .22f))
                {
                    vTarget = -1f;
                }
                else if (vTarget != 0)
                {
                    vTarget = 0;
                }
            }
        }

        else if (vTarget != 0)
        {
           vTarget = 0; 
        }
    }

    /// <summary>
    /// Zones for analog mode: gas at lower right, brake just left of it (x .65 to .80), steering at
    /// lower left (x .03 to .23, y .05 to .30).
    /// </summary>
    private void TouchInput()
    {
        Touch[] myTouches = Input.touches;
        int touchCount = Input.touchCount;

        if (touchCount == 0)
        {
            if (vTarget != 0)
            {
                vTarget = 0;
            }
            if (hTarget != 0)
            {
                hTarget = 0;
            }
            return;
        }

        // With one finger, the same position is checked against both the pedal zones and the
        // steering zone.
        if (touchCount == 1)
        {
            float x = Input.touches[0].position.x / Screen.width;
            float y = Input.touches[0].position.y / Screen.height;
            
            if (myTouches[0].phase == TouchPhase.Began || myTouches[0].phase == TouchPhase.Moved
                || myTouches[0].phase == TouchPhase.Stationary)
            {
                if ((x > .85f && x < .97f) && (y > .05f && y < .25f))
                {
                    vTarget = 1f;
                }
                else if ((x > .65f && x < .80f)  && (y > .05f && y < .22f))
                {
                    vTarget = -1f;
                }
                else if (vTarget != 0)
                {
                    vTarget = 0;
                }
                
            }

    
            if (myTouches[0].phase == TouchPhase.Began || myTouches[0].phase == TouchPhase.Moved
                || myTouches[0].phase == TouchPhase.Stationary)
            {
                if ((x > .03f && x < .23f) && (y > .05f && y < .3f))
                {
                    // Maps the steering zone to about -1..1 around x 0.13: x near .03 gives about
                    // -1, .18 gives 0.5, and near .23 gives about 1.
                    hTarget = (x - 0.13f) * 10;
                }
                else if (hTarget != 0)
                {
                    hTarget = 0;
                }
            }
            // Lifting the only finger releases both acceleration and steering.
            if (myTouches[0].phase == TouchPhase.Ended || myTouches[0].phase == TouchPhase.Canceled)
            {
                if (vTarget != 0)
                {
                    vTarget = 0;
                }
                if (hTarget != 0)
                {
                    hTarget = 0;
                }
            }
        }

        if (touchCount == 2)
        {
            float x1 = Input.touches[0].position.x / Screen.width;
            float y1 = Input.touches[0].position.y / Screen.height;
            float x2 = Input.touches[1].position.x / Screen.width;
            float y2 = Input.touches[1].position.y / Screen.height;

            // The finger further right works the pedals and the left one steers; if both x values
            // are equal, neither branch runs and the targets keep their previous values.
            if (x1 > x2) //this one only for gas
            {
                if (myTouches[0].phase == TouchPhase.Began || myTouches[0].phase == TouchPhase.Moved
                || myTouches[0].phase == TouchPhase.Stationary)
                {
                    if ((x1 > .85f && x1 < .97f) && (y1 > .05f && y1 < .25f))
                    {
                        vTarget = 1f;
                    }
                    else if ((x1 > .65f && x1 < .80f) && (y1 > .05f && y1 < .22f))
                    {
                        vTarget = -1f;
                    }
                    else if (vTarget != 0)
                    {
                        vTarget = 0;
                    }
                }
                if (myTouches[0].phase == TouchPhase.Ended || myTouches[0].phase == TouchPhase.Canceled)
                {
                    if (vTarget != 0)
                    {
                        vTarget = 0;
                    }
                }

                if (myTouches[1].phase == TouchPhase.Began || myTouches[1].phase == TouchPhase.Moved
                || myTouches[1].phase == TouchPhase.Stationary)
                {
                    if ((x2 > .03f && x2 < .23f) && (y2 > .05f && y2 < .3f))
                    {
                        hTarget = (x2 - 0.13f) * 10;
                    }
                    else if (hTarget != 0)
                    {
                        hTarget = 0;
                    }
                }
                if (myTouches[1].phase == TouchPhase.Ended || myTouches[1].phase == TouchPhase.Canceled)
                {
                    if (hTarget != 0)
                    {
                        hTarget = 0;
                    }
                }
            }

            if (x2 > x1) //this one only for movement        
            {
                if (myTouches[1].phase == TouchPhase.Began || myTouches[1].phase == TouchPhase.Moved
                || myTouches[1].phase == TouchPhase.Stationary)
                {
                    if ((x2 > .85f && x2 < .97f) && (y2 > .05f && y2 < .25f))
                    {
                        vTarget = 1f;
                    }
                    else if ((x2 > .65f && x2 < .80f) && (y2 > .05f && y2 < .22f))
                    {
                        vTarget = -1f;
                    }
                    else if (vTarget != 0)
                    {
                        vTarget = 0;
                    }
                } 
                if (myTouches[1].phase == TouchPhase.Ended || myTouches[1].phase == TouchPhase.Canceled)
                {
                    if (vTarget != 0)
                    {
                        vTarget = 0;
                    }
                }


                if (myTouches[0].phase == TouchPhase.Began || myTouches[0].phase == TouchPhase.Moved
                || myTouches[0].phase == TouchPhase.Stationary)
                {
                    if ((x1 > .03f && x1 < .23f) && (y1 > .05f && y1 < .3f))
                    {
                        hTarget = (x1 - 0.13f) * 10;
                    }
                    else if (hTarget != 0)
                    {
                        hTarget = 0;
                    }
                }
                if (myTouches[0].phase == TouchPhase.Ended || myTouches[0].phase == TouchPhase.Canceled)
                {
                    if (hTarget != 0)
                    {
                        hTarget = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke half a second after a spark is shown, and directly from
    /// OnCollisionExit.
    /// </summary>
    public void StopRightSpark()
    {
        car.rightFrontSpark.SetActive(false);
    }

    public void StopLeftSpark()
    {
        car.leftFrontSpark.SetActive(false);
    }

    public void StopCenterSpark()
    {
        car.centerFrontSpark.SetActive(false);
    }

    /// <summary>
    /// Invoked one second after a car hit, ending the speed clamp in FixedUpdate.
    /// </summary>
    public void StopHitEffect()
    {
        isHit = false;
    }
}
