using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform shootPoint;
    public float shootCooldown = 0.4f;   // faster cooldown for shotgun gameplay

    float shootTimer;
    PlayerController player;
    SpriteRenderer sr;

    void Awake()
    {
        player = GetComponent<PlayerController>();
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // The timer keeps counting down, so the first shot is always available.
        shootTimer -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.F))
            TryShoot();
    }

    void TryShoot()
    {
        // tidak bisa shoot selama transformasi
        if (player.currentMask != PlayerController.MaskType.Normal)
            return;

        // The hidden player can't shoot while it waits to respawn.
        if (player.IsRespawning)
            return;

        if (shootTimer > 0)
            return;

        shootTimer = shootCooldown;

        // ✅ shootPoint mengikuti arah hadap sprite
        Vector3 pos = shootPoint.localPosition;
        // The shoot point is mirrored using the sprite's flip, which PlayerAnimationController
        // sets from velocity.
        pos.x = Mathf.Abs(pos.x) * (sr.flipX ? -1 : 1);
        shootPoint.localPosition = pos;

        Vector2 dir = sr.flipX ? Vector2.left : Vector2.right;

        GameObject b = Instantiate(
            bulletPrefab,
            shootPoint.position,
            Quaternion.identity
        );

        // The bullet prefab must have PlayerBullet, or this throws.
        b.GetComponent<PlayerBullet>().Init(dir);
    }
}
