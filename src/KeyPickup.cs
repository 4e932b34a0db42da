/*
 * On player contact, reports the key to LevelManager, which spawns the gate, then removes itself.
 */
using UnityEngine;

public class KeyPickup : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.GetComponent<PlayerController>())
            return;

        LevelManager.Instance.KeyCollected();

        Destroy(gameObject);
    }
}
