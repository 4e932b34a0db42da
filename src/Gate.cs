/*
 * When the player enters this trigger, hides the player first, then asks LevelManager to show the
 * win state.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponent<PlayerController>();

        if (!player)
            return;

        // 🔥 hapus player langsung (anti collider bug)
        player.gameObject.SetActive(false);

        LevelManager.Instance.LevelComplete();
    }
}
