using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] enemies;

    private float spawnOffsetX;
    private float spawnOffsetY;

    private Vector3 offset;


    // Start is called before the first frame update
    void Start()
    {

        spawnOffsetX = 0.5f;
        spawnOffsetY = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // The offset is re-rolled each frame, within ±0.5 on x and y. All enemies from one Spawn
        // call share it.
        offset = new Vector3(Random.Range(-spawnOffsetX, spawnOffsetX), Random.Range(-spawnOffsetY, spawnOffsetY), 0f);
    }

    public void Spawn()
    {

        foreach (GameObject x in enemies)
        {
            // Spawns one enemy per array entry, each picked at random, so repeats are possible.
            Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position + offset, Quaternion.identity);


        }
    }
}
