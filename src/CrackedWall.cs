/*
 * Removes this wall when a player wearing the Turtle mask collides with it; collisions in any
 * other mask leave it in place.
 */
using UnityEngine;

public class CrackedWall : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerController>();

        if (player != null && player.currentMask == PlayerController.MaskType.Turtle)
        {
            Destroy(gameObject);
        }
    }
}
