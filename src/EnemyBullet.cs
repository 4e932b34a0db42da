/*
 * Flies straight at a fixed speed in the direction given to Init, which also schedules removal
 * after lifeTime; the first trigger contact destroys it, calling Die first if it is a player.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float speed = 12f;
    public float lifeTime = 3f;

    Vector2 direction;

    public void Init(Vector2 dir)
    {
        direction = dir.normalized;

        // BULLET MATI SENDIRI
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += (Vector3)direction * speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("BULLET HIT: " + other.name);

        var player = other.GetComponent<PlayerController>();
        if (player != null)
        {
            Debug.Log("BULLET HIT PLAYER");
            player.Die();
        }

        Destroy(gameObject);
    }
 }
