using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests
{
    [Fact]
    public void PlayerOnGroundJumpsWithSpaceAndLands()
    {
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
        GameObject body = new GameObject("Player");
        body.transform.position = new Vector3(0f, 0.5f, 0f);
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Rigidbody2D>().gravityScale = 3f;
        PlayerController player = body.AddComponent<PlayerController>();
        player.groundLayer = 1 << 8;
        player.groundCheck = new GameObject("GroundCheck").transform;
        player.groundCheck.SetParent(body.transform);
        player.groundCheck.localPosition = new Vector3(0f, -0.5f, 0f);

        Host.Hold(KeyCode.Space);
        float top = 0f;
        for (int i = 0; i < 90; i++)
        {
            Host.Step(1f / 60f);
            Host.Hold();
            top = System.Math.Max(top, body.transform.position.y);
        }

        Assert.InRange(top, 2f, 3.5f);
        Assert.Equal(0.5f, body.transform.position.y, 3);
        Assert.True(player.IsGrounded);
    }
}
