/*
 * Runs the player: horizontal movement, jumping, timed animal masks with cooldowns, and death with
 * respawn at the last checkpoint. Each Update first checks the ground and ticks cooldowns, then
 * reads input, switches mask, moves, jumps, counts down the mask and hovers the bird. That order
 * lets a mask chosen this frame shape this frame's movement. Switching mask, cancelling and timing
 * out each put the old mask on cooldown and reset gravity and hover state before the new mask is
 * set. Other scripts read currentMask for mask-dependent rules and call Die, which hides the
 * player for one second before respawning it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Ground Check")]
    public Transform groundCheck;
    public float groundRadius = 0.2f;
    public LayerMask groundLayer;

    /// <summary>
    /// Starts at the spawn position and is replaced on entering any trigger tagged Checkpoint.
    /// </summary>
    Vector3 lastCheckpointPos;
    bool isRespawning = false;

    Collider2D col;
    SpriteRenderer sr;

    [Header("Movement")]
    public float moveSpeed = 6f;
    public float turtleSpeed = 2.5f;
    public float jumpForce = 12f;

    [Header("Bird Floating")]
    public float birdFloatAmplitude = 0.3f;   // how strong the hover is
    public float birdFloatSpeed = 3f;         // how fast it floats

    [Header("Ability Active Time")]
    public float abilityDuration = 5f;   // ⏰ 5 seconds ability time

    [Header("Ability Cooldowns")]
    public float rabbitCooldown = 3f;
    public float birdCooldown = 5f;
    public float turtleCooldown = 7f;

    public enum MaskType { Normal, Rabbit, Bird, Turtle }
    public MaskType currentMask;

    Rigidbody2D rb;

    bool isGrounded;
    bool canDoubleJump;

    /// <summary>
    /// Seconds left on the active mask; set to abilityDuration on each activation and counted down
    /// only while a mask is on.
    /// </summary>
    float abilityTimer;
    float normalGravity;   // Store original gravity (important for bird mode)

    // cooldown timers
    float rabbitCooldownTimer;
    float birdCooldownTimer;
    float turtleCooldownTimer;

    float birdFloatTimer;
    bool birdFloating;

    public float HorizontalInput { get; private set; }
    public bool IsGrounded => isGrounded;
    public bool IsRespawning => isRespawning;

    void Awake()
    {
        col = GetComponent<Collider2D>();
        sr = GetComponent<SpriteRenderer>();
        lastCheckpointPos = transform.position;
        rb = GetComponent<Rigidbody2D>();
        // Read before any mask changes gravity, so it keeps the Rigidbody's configured value.
        normalGravity = rb.gravityScale;

        ResetAllStates();
        SetMask(MaskType.Normal);
    }

    void Update()
    {
        CheckGround();
        // Cooldowns tick before input, so a timer reaching zero this frame lets that mask start in
        // the same frame.
        UpdateCooldowns();

        ReadInput();
        HandleAbilityInput();
        HandleMovement();
        HandleJump();
        HandleAbilityTimer();
        HandleBirdFloating();
    }

    // ================= INPUT =================

    void ReadInput()
    {
        HorizontalInput = Input.GetAxisRaw("Horizontal");
    }

    bool JumpDown()
    {
        return Input.GetKeyDown(KeyCode.Space) ||
               Input.GetKeyDown(KeyCode.UpArrow);
    }

    bool Key1() => Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1);
    bool Key2() => Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2);
    bool Key3() => Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3);
    bool Key5() => Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5);

    // ---------- Ability Select ----------
    void HandleAbilityInput()
    {
        // One key is handled per frame, with the lower number taking priority.
        if (Key1()) TryActivateAbility(MaskType.Rabbit);
        else if (Key2()) TryActivateAbility(MaskType.Bird);
        else if (Key3()) TryActivateAbility(MaskType.Turtle);
        else if (Key5()) CancelAbility();
    }

    void TryActivateAbility(MaskType mask)
    {
        // Pressing the key of the mask already worn does nothing, so its duration is not
        // restarted.
        if (currentMask == mask) return;
        if (!IsAbilityReady(mask)) return;

        ActivateAbility(mask);
    }

    // ---------- Ability Activation ----------
    void ActivateAbility(MaskType mask)
    {
        // Switching directly between masks puts the old one on cooldown; for example, Rabbit to
        // Bird sets the rabbit timer to 3 seconds. From Normal nothing is set.
        StartCooldown(currentMask); // apply cooldown for old mask

        ResetTransientStates();     // reset bird/gravity

        SetMask(mask);
        abilityTimer = abilityDuration;

        // A grounded bird gets an upward kick; hovering then waits until vertical speed falls to
        // zero or below.
        if (mask == MaskType.Bird && isGrounded)
        {
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
        }
    }

    void CancelAbility()
    {
        if (currentMask == MaskType.Normal) return;

        StartCooldown(currentMask);

        ResetTransientStates();

        SetMask(MaskType.Normal);
    }

    void HandleAbilityTimer()
    {
        if (currentMask == MaskType.Normal) return;

        abilityTimer -= Time.deltaTime;

        // With abilityDuration 5 and birdCooldown 5, a bird taken at time 0 ends just after 5
        // seconds and is ready again about 5 seconds later.
        if (abilityTimer <= 0)
        {
            StartCooldown(currentMask);
            ResetTransientStates();

            SetMask(MaskType.Normal);
        }
    }

    // ---------- Cooldowns ----------
    void UpdateCooldowns()
    {
        // Timers stop once at or below zero, possibly slightly negative; IsAbilityReady treats any
        // such value as ready.
        if (rabbitCooldownTimer > 0) rabbitCooldownTimer -= Time.deltaTime;
        if (birdCooldownTimer > 0) birdCooldownTimer -= Time.deltaTime;
        if (turtleCooldownTimer > 0) turtleCooldownTimer -= Time.deltaTime;
    }

    bool IsAbilityReady(MaskType mask)
    {
        return mask switch
        {
            MaskType.Rabbit => rabbitCooldownTimer <= 0,
            MaskType.Bird => birdCooldownTimer <= 0,
            MaskType.Turtle => turtleCooldownTimer <= 0,
            _ => true
        };
    }

    void StartCooldown(MaskType mask)
    {
        switch (mask)
        {
            case MaskType.Rabbit: rabbitCooldownTimer = rabbitCooldown; break;
            case MaskType.Bird: birdCooldownTimer = birdCooldown; break;
            case MaskType.Turtle: turtleCooldownTimer = turtleCooldown; break;
        }
    }

    // ---------- Ability Behaviour ----------

    void SetMask(MaskType mask)
    {
        currentMask = mask;

        canDoubleJump = (mask == MaskType.Rabbit);

        // 🔥 DO NOT set gravity to 1 permanently if bird mode was active
        if (mask != MaskType.Bird)
            rb.gravityScale = normalGravity;
    }

    // ---------- Movement ----------
    void HandleMovement()
    {
        // Horizontal speed is overwritten from input each frame, so no horizontal momentum carries
        // over; vertical speed is kept.
        float speed = currentMask == MaskType.Turtle ? turtleSpeed : moveSpeed;

        rb.linearVelocity = new Vector2(
            HorizontalInput * speed,
            rb.linearVelocity.y
        );
    }

    void HandleJump()
    {
        // Bird no longer needs jump input
        if (currentMask == MaskType.Bird) return;

        if (JumpDown())
        {
            if (isGrounded)
            {
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                isGrounded = false;
            }
            else if (currentMask == MaskType.Rabbit && canDoubleJump)
            {
                // The one mid-air jump Rabbit has; CheckGround restores it on every grounded
                // frame.
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
                canDoubleJump = false;
            }
        }
    }

    void HandleBirdFloating()
    {
        if (currentMask != MaskType.Bird)
            return;

        // When bird mode starts → enter floating mode
        if (!birdFloating && rb.linearVelocity.y <= 0)
        {
            // Gravity off and velocity zeroed, so the cosine below alone sets vertical motion.
            birdFloating = true;
            rb.gravityScale = 0f;
            rb.linearVelocity = Vector2.zero; // full hover
        }

        if (!birdFloating) return;

        // With birdFloatSpeed 3 and amplitude 0.3, one cycle takes about 2.1 seconds and vertical
        // speed swings between +0.3 and -0.3; since this sets velocity, not position, the body
        // bobs about 0.1 units (0.3 / 3) around where it started.
        birdFloatTimer += Time.deltaTime * birdFloatSpeed;

        float hoverY = Mathf.Cos(birdFloatTimer) * birdFloatAmplitude;

        rb.linearVelocity = new Vector2(rb.linearVelocity.x, hoverY);
    }

    // ---------- Reset Helpers ----------
    void ResetTransientStates()
    {
        birdFloating = false;
        birdFloatTimer = 0;

        // Always restore gravity
        rb.gravityScale = normalGravity;

        canDoubleJump = false;
    }

    void ResetAllStates()
    {
        // Reset bird + gravity + transient stuff
        ResetTransientStates();

        // Reset grounded state (fix Rabbit not being able to jump after respawn)
        isGrounded = false;

        // We do NOT reset cooldowns here.
        // Cooldowns are an ability-level timer, not player state.
    }

    public bool CanKillEnemy()
    {
        return currentMask == MaskType.Normal;
    }

    // 🔥 DEATH + RESPAWN SYSTEM

    public void Die()
    {
        // Calls during the one-second respawn are ignored, so several hazards at once start only
        // one routine.
        if (isRespawning) return;
        StartCoroutine(RespawnRoutine());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Checkpoint"))
        {
            // Stores the checkpoint's position, not the player's, so re-entering an earlier
            // checkpoint moves the respawn point back.
            lastCheckpointPos = other.transform.position;
        }
    }

    System.Collections.IEnumerator RespawnRoutine()
    {
        isRespawning = true;

        // disable visuals & physics
        sr.enabled = false;
        col.enabled = false;
        // With simulation off, no collisions or triggers reach the player during the wait.
        rb.simulated = false;

        yield return new WaitForSeconds(1f);

        // reset pos + velocity
        transform.position = lastCheckpointPos;
        rb.linearVelocity = Vector2.zero;

        // The mask worn at death ends here without StartCooldown, so its cooldown isn't restarted.
        ResetAllStates();

        // 🔥 SET NORMAL MASK BUT DO NOT RESET CURRENT COOLDOWN VARIABLES
        SetMask(MaskType.Normal);

        // re-enable
        sr.enabled = true;
        col.enabled = true;
        rb.simulated = true;

        isRespawning = false;
    }

    // ---------- Ground Check ----------
    void CheckGround()
    {
        // Any collider on groundLayer within groundRadius of groundCheck counts as ground.
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, groundLayer);

        if (isGrounded && currentMask == MaskType.Rabbit)
            canDoubleJump = true;
    }

    void OnDrawGizmos()
    {
        if (groundCheck)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(groundCheck.position, groundRadius);
        }
    }
}
