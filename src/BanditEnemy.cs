/*
 * Patrols an enemy back and forth between two x bounds and fires at the player when one is inside
 * the vision circle around the shoot point, on the side the enemy faces, with no wall in a
 * straight line between them. Update moves the patrol each frame unless a shot sequence is
 * running. It starts ShootRoutine only when the cooldown has run out and the sprite is visible.
 * The isShooting flag stays set for the whole routine, which both pauses patrol and blocks a
 * second routine. movingRight is shared: Patrol moves the shoot point to that side, and
 * FindVisiblePlayer rejects targets behind it.
 */
using UnityEngine;
using System.Collections;

public class BanditEnemy : MonoBehaviour
{
    [Header("Patrol")]
    public float moveSpeed = 2f;
    public float minX;
    public float maxX;
    /// <summary>
    /// Starts true, so the first patrol step heads toward maxX.
    /// </summary>
    private bool movingRight = true;

    [Header("Vision")]
    public float visionRange = 8f;
    public float shootCooldown = 3f;
    private bool isShooting = false;

    SpriteRenderer sr;
    public LayerMask playerLayer;
    public LayerMask wallLayer;

    [Header("Shooting")]
    public GameObject bulletPrefab;
    public Transform shootPoint;

    [Header("Reaction Delay")]
    public float minReactionTime = 0.4f;
    public float maxReactionTime = 0.6f;

    /// <summary>
    /// Counts down every frame, even while shooting, and is reset the moment a routine starts, so
    /// the cooldown overlaps the reaction delay; it starts at zero, so a player can be fired on as
    /// soon as seen.
    /// </summary>
    float shootTimer;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        shootTimer -= Time.deltaTime;

        if (!isShooting)
            Patrol();

        PlayerController player = FindVisiblePlayer();

        // sr.isVisible stops enemies that are off screen from shooting.
        if (player != null && shootTimer <= 0f && sr.isVisible && !isShooting)
        {
            StartCoroutine(ShootRoutine(player));
            shootTimer = shootCooldown;
        }
    }

    void Patrol()
    {
        float dir = movingRight ? 1f : -1f;
        transform.Translate(Vector2.right * dir * moveSpeed * Time.deltaTime);

        // The direction flips only after a bound has been reached or passed, so the enemy can
        // overshoot by up to one frame's step.
        if (transform.position.x >= maxX)
            movingRight = false;
        else if (transform.position.x <= minX)
            movingRight = true;

        // FLIP SPRITE BERDASARKAN ARAH
        if (movingRight)
            sr.flipX = true;   // kanan
        else
            sr.flipX = false;  // kiri

        Vector3 pos = shootPoint.localPosition;
        // Moves the shoot point to the facing side while keeping its distance; for example, a
        // local x of -0.5 becomes 0.5 when moving right.
        pos.x = Mathf.Abs(pos.x) * (movingRight ? 1 : -1);
        shootPoint.localPosition = pos;
    }

    IEnumerator ShootRoutine(PlayerController player)
    {
        isShooting = true;

        // delay reaksi awal
        float wait = Random.Range(minReactionTime, maxReactionTime);
        yield return new WaitForSeconds(wait);

        // Aims at where the player is after the delay, not where it was first seen, and visibility
        // is not checked again.
        ShootAt(player.transform.position);

        // ===== BIRD FAKE (only if player transformed into bird) =====
        if (player.currentMask == PlayerController.MaskType.Bird)
        {
            yield return new WaitForSeconds(0.25f);
            ShootAt(player.transform.position);
        }

        // isShooting clears 0.2 seconds after the last shot, so patrol resumes only then.
        yield return new WaitForSeconds(0.2f);
        isShooting = false;
    }

    PlayerController FindVisiblePlayer()
    {
        Collider2D hit = Physics2D.OverlapCircle(shootPoint.position, visionRange, playerLayer);
        if (hit == null) return null;

        PlayerController player = hit.GetComponent<PlayerController>();
        if (player == null) return null;

        Vector2 dir = player.transform.position - shootPoint.position;

        // cek arah hadap
        if (movingRight && dir.x < 0) return null;
        if (!movingRight && dir.x > 0) return null;

        // cek tembok
        float distance = dir.magnitude;
        // The ray stops at the player's distance, so walls behind the player don't block the view.
        RaycastHit2D wall = Physics2D.Raycast(
            shootPoint.position,
            dir.normalized,
            distance,
            wallLayer
        );

        if (wall.collider != null) return null;

        return player;
    }

    void ShootAt(Vector3 targetPos)
    {
        if (!bulletPrefab) return;

        Vector2 dir = (targetPos - shootPoint.position).normalized;
        GameObject b = Instantiate(
            bulletPrefab,
            shootPoint.position,
            Quaternion.identity
        );

        EnemyBullet bullet = b.GetComponent<EnemyBullet>();
        if (bullet) bullet.Init(dir);
    }

    void OnDrawGizmosSelected()
    {
        if (!shootPoint) return;
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(shootPoint.position, visionRange);
    }
}
