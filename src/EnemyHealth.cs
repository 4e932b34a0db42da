using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    bool isDead;

    /// <summary>
    /// The level count goes down before the enemy is destroyed, once however often this is called.
    /// </summary>
    public void Die()
    {
        if (isDead) return;
        isDead = true;

        Debug.Log("ENEMY DIED");

        // ⭐ Kill enemy di Level Manager
        if (LevelManager.Instance != null)
        {
            LevelManager.Instance.EnemyKilled();
        }

        Destroy(gameObject);
    }
}
