/*
 * Kills a player entering this trigger unless the Bird mask is on; only entry is checked, so
 * changing mask while inside doesn't kill.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        PlayerController player = other.GetComponent<PlayerController>();

        if (player == null)
            return;

        Debug.Log("PLAYER HIT LAVA");

        if (player.currentMask == PlayerController.MaskType.Bird)
            return;   // 🔥 bird immune

        player.Die();
    }
}
