/*
 * Holds inspector-set spawning settings: a pool name, a spawn point, start and end transforms, the
 * last spawned car, and a flag defaulting to true.
 */
using UnityEngine;

public class AICarsSpawner : MonoBehaviour
{
    public string poolName;
    private string activeCar;

    public Transform CarsSpawnPoint;
    public GameObject LastSpawnedCar;

    public Transform startPoint;
    public Transform endPoint;

    public bool spawnMore = true;

    void Start()
    {
    }

    void Update()
    {

    }
}
