/*
 * Travels straight in the direction given to Init until lifeTime ends; hitting an enemy kills it
 * and removes the bullet.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public float speed = 12f;        // faster shotgun feel
    public float lifeTime = 3f;

    Vector2 dir;

    public void Init(Vector2 d)
    {
        dir = d.normalized;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += (Vector3)dir * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("BULLET HIT: " + other.name);

        // Checks the collider, then its parents, so a hit on an enemy's child collider still
        // counts.
        var enemy = other.GetComponent<EnemyHealth>() ??
                    other.GetComponentInParent<EnemyHealth>();

        if (enemy != null)
        {
            Debug.Log("ENEMY DAMAGE");
            enemy.Die();
            Destroy(gameObject);
            return;
        }

        // Other triggers, such as checkpoints, let it pass; solid colliders stop it.
        if (!other.isTrigger)
        {
            Destroy(gameObject);
        }
    }
}
