/*
 * Copies the PlayerController's state onto the visuals each LateUpdate, after movement has run. It
 * sets the sprite that matches the current mask, the animator flags for running and for each mask,
 * and the horizontal facing. It needs a PlayerController and a Rigidbody2D on the same object.
 * When no SpriteRenderer or Animator is assigned, it uses the object's own.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    [Header("References")]
    public SpriteRenderer spriteRenderer;
    public Animator animator;

    [Header("Sprites")]
    public Sprite normalSprite;
    public Sprite rabbitSprite;
    public Sprite birdSprite;
    public Sprite turtleSprite;

    PlayerController player;
    Rigidbody2D rb;

    void Awake()
    {
        player = GetComponent<PlayerController>();
        rb = GetComponent<Rigidbody2D>();

        if (!spriteRenderer)
            spriteRenderer = GetComponent<SpriteRenderer>();

        if (!animator)
            animator = GetComponent<Animator>();
    }

    void LateUpdate()
    {
        UpdateSprite();
        UpdateAnimator();
        UpdateFacing();
    }

    void UpdateSprite()
    {
        switch (player.currentMask)
        {
            case PlayerController.MaskType.Rabbit:
                spriteRenderer.sprite = rabbitSprite;
                break;

            case PlayerController.MaskType.Bird:
                spriteRenderer.sprite = birdSprite;
                break;

            case PlayerController.MaskType.Turtle:
                spriteRenderer.sprite = turtleSprite;
                break;

            default:
                spriteRenderer.sprite = normalSprite;
                break;
        }
    }

    void UpdateAnimator()
    {
        if (!animator) return;

        // Running animation
        bool isRunning = Mathf.Abs(player.HorizontalInput) > 0.1f;
        // Based on input rather than velocity, so pushing against a wall still counts as running;
        // the 0.1 threshold ignores tiny analogue values.
        animator.SetBool("isRunning", isRunning);

        // Ability animation state
        animator.SetBool("isRabbit", player.currentMask == PlayerController.MaskType.Rabbit);
        animator.SetBool("isBird", player.currentMask == PlayerController.MaskType.Bird);
        animator.SetBool("isTurtle", player.currentMask == PlayerController.MaskType.Turtle);
    }

    void UpdateFacing()
    {
        // The ±0.05 dead zone keeps the last facing while standing still instead of snapping to
        // one side.
        if (rb.linearVelocity.x > 0.05f)
            spriteRenderer.flipX = false;
        else if (rb.linearVelocity.x < -0.05f)
            spriteRenderer.flipX = true;
    }
}
