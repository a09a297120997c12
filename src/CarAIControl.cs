/*
 * Keeps this AI car driving straight ahead at full input and wraps it along z between two pivots,
 * so it stays inside the road section.
 */
using UnityEngine;

[RequireComponent(typeof (TransformCarControllerAI))]
public class CarAIControl : MonoBehaviour
{
    public Transform EnvStartPivot;
    public Transform EnvEndPivot;
    public Quaternion rightRotation;

    // Reference to the car script we are controlling.
    private TransformCarControllerAI car;
    public GameObject gameEnd;

    private void Awake()
    {
        // Set up the reference.
        car = GetComponent<TransformCarControllerAI>();

        // The spawn rotation, restored after each wrap so the car faces along the road again.
        rightRotation = transform.rotation;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // Behind the start pivot the car jumps 100 ahead; past the end pivot below, it jumps 130
        // back.
        if (transform.position.z < EnvStartPivot.position.z)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+100f);
            transform.rotation = rightRotation;
        }

        if (transform.position.z > EnvEndPivot.position.z)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 130f);
            transform.rotation = rightRotation;
        }
    }

    private void FixedUpdate()
    {
        car.Move(0, 1f);
    }
}
