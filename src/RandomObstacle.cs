/*
 * On start, spawns one randomly chosen obstacle at this position, then destroys the spawner.
 */
using UnityEngine;

public class RandomObstacle : MonoBehaviour
{
    [SerializeField] GameObject[] obstacles = new GameObject[4];
    void Start()
    {
        Instantiate(obstacles[Random.Range(0, obstacles.Length)], transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
