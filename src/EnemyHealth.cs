using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    /// <summary>
    /// The level count goes down before the enemy is destroyed. Calling this twice counts the same
    /// enemy twice.
    /// </summary>
    public void Die()
    {
        Debug.Log("ENEMY DIED");

        // ⭐ Kill enemy di Level Manager
        if (LevelManager.Instance != null)
        {
            LevelManager.Instance.EnemyKilled();
        }

        Destroy(gameObject);
    }
}
