/*
 * Drives the level from enemies to key to gate to win screen, and other scripts reach it through
 * the static Instance set in Awake. Awake counts the EnemyHealth objects present at load. Each
 * EnemyKilled call lowers that count, and the first time it reaches zero a key appears at a random
 * x within the spawn range. KeyCollected places the gate at a fixed position. LevelComplete hides
 * the listed objects and the gate, then shows the win screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    [Header("Prefabs")]
    public GameObject keyPrefab;
    public GameObject gatePrefab;

    [Header("Key Spawn Range")]
    public float minX;
    public float maxX;
    public float spawnY;

    [Header("Deactivate Before Win Screen")]
    public List<GameObject> deactivateOnWin = new List<GameObject>();

    [Header("Gate Spawn Position")]
    public Vector3 gateSpawnPos;


    [Header("UI")]
    public GameObject winScreen;

    int enemiesAlive;
    bool keySpawned = false;

    GameObject spawnedGate;

    void Awake()
    {
        Instance = this;

        // Counts only enemies active at load; with none, EnemyKilled is never triggered and no key
        // appears.
        enemiesAlive = FindObjectsOfType<EnemyHealth>().Length;
    }

    public void EnemyKilled()
    {
        enemiesAlive--;

        // keySpawned keeps extra kills past zero from spawning a second key.
        if (enemiesAlive <= 0 && !keySpawned)
        {
            SpawnKey();
        }
    }


    void SpawnKey()
    {
        keySpawned = true;
        float x = Random.Range(minX, maxX);

        Instantiate(
            keyPrefab,
            new Vector3(x, spawnY, 0),
            Quaternion.identity
        );
    }

    public void KeyCollected()
    {
        // 🔥 spawn pintu permanen walau player mati
        spawnedGate = Instantiate(
            gatePrefab,
            gateSpawnPos,
            Quaternion.identity
        );
    }


    public void LevelComplete()
    {
        Debug.Log("LEVEL COMPLETE!");

        // nonaktifkan object yang dipilih
        foreach (var obj in deactivateOnWin)
        {
            if (obj != null)
                obj.SetActive(false);
        }

        // 🔥 matikan gate
        if (spawnedGate != null)
            spawnedGate.SetActive(false);

        // tampilkan win UI
        winScreen.SetActive(true);
    }
}
