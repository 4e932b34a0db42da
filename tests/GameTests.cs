/*
 * Drives the example game through Game.Run with the same typed commands a user would give, then
 * checks the live scene: the player's position, form and looks, the bandits, bullets, key and
 * gate, and which scene and panels show. Each test starts from Game.Start, which reloads Home and
 * so destroys every object the previous test made. Play fails a test on any command Run rejects,
 * and Peak samples the player's height one frame at a time. Frame counts are at 1/60 s each, so
 * "None 60" is one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Mask = PlayerController.MaskType;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes from Home, as a user does, one typed command at a time.
public class GameTests
{
    // Breaks the cracked wall as a turtle past the lava, shoots bandit B, then bandit A from afar.
    static readonly string[] ShootBothBandits = { "Alpha2", "LeftArrow 80", "Alpha3", "LeftArrow 30", "Alpha5", "F", "None 60", "RightArrow 1", "F", "None 150" };
    /// <summary>
    /// LeftArrow 150 walks on left into the key's range; the Bird form then flies right to the gate
    /// at x 20.
    /// </summary>
    static readonly string[] TakeKeyAndExit = { "LeftArrow 150", "Alpha2", "RightArrow 480" };

    /// <summary>
    /// xUnit makes a new instance for every test, so each test begins at a freshly built Home
    /// scene.
    /// </summary>
    public GameTests()
    {
        Game.Start();
    }

    /// <summary>
    /// Read through Game on every use, so after Restart these follow the newly built player.
    /// </summary>
    static PlayerController Player => Game.player;

    static Vector3 Position => Game.player.transform.position;

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Assert.DoesNotContain("not a key", Game.Run(command));
    }

    static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    // Plays frames one at a time and gives the highest the player gets.
    static float Peak(int frames)
    {
        float top = Position.y;
        for (int i = 0; i < frames; i++)
        {
            Play("None");
            top = Math.Max(top, Position.y);
        }
        return top;
    }

    [Fact]
    public void MenuPlayLoadsTheLevelAndQuitEndsTheGame()
    {
        // Quit only raises the flag; Run does not look at it, so the same test can still press
        // Play.
        Play("Quit");
        Assert.True(Game.quit);
        Play("Play");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Equal(2, All<BanditEnemy>().Length);
    }

    [Fact]
    public void TutorialShowsThePanelAndCloseHidesIt()
    {
        Play("Tutorial");
        Assert.True(Game.tutorialPanel.activeSelf);
        Play("Close");
        Assert.False(Game.tutorialPanel.activeSelf);
    }

    [Fact]
    public void PlayerRunsBothWaysAndJumpsFromTheGround()
    {
        // Step runs physics before Update, so a velocity set in one frame's Update first moves the
        // body in the next frame: of these 31 frames only the last 30, half a second, can carry
        // motion.
        Play("Play", "RightArrow 31");
        Assert.Equal(3f, Position.x, 1);
        Play("A 16");
        Assert.InRange(Position.x, 1.5f, 1.7f);
        Play("Space");
        Assert.InRange(Peak(60), 2.5f, 3.2f);
        Assert.Equal(0.5f, Position.y, 2);
    }

    [Fact]
    public void FormLastsItsTimeThenWaitsOutItsCooldown()
    {
        Play("Play", "Alpha1");
        Assert.Equal(Mask.Rabbit, Player.currentMask);
        // 300 frames, 5 s, outlast the form; right after, Alpha1 is still refused, and 180 more
        // frames, 3 s, are enough for it again.
        Play("None 300");
        Assert.Equal(Mask.Normal, Player.currentMask);
        Play("Alpha1");
        Assert.Equal(Mask.Normal, Player.currentMask);
        Play("None 180", "Alpha1");
        Assert.Equal(Mask.Rabbit, Player.currentMask);
        Play("Alpha5");
        Assert.Equal(Mask.Normal, Player.currentMask);
    }

    [Fact]
    public void ActiveFormKeyDoesNothingAndEachLeftFormCoolsDownAlone()
    {
        // The second Alpha3 comes while the Turtle is active and changes nothing; 310 frames after
        // the first, the form has ended.
        Play("Play", "Alpha3", "None 240", "Alpha3", "None 70");
        Assert.Equal(Mask.Normal, Player.currentMask);
        // The Rabbit is free though the Turtle cools down, and Alpha3 during the Rabbit is refused
        // by that cooldown.
        Play("Alpha1", "Alpha3");
        Assert.Equal(Mask.Rabbit, Player.currentMask);
        // Leaving the Rabbit with Alpha5 starts its cooldown, so Alpha1 right away is refused,
        // while the Bird, not used yet, is free.
        Play("Alpha5", "Alpha1");
        Assert.Equal(Mask.Normal, Player.currentMask);
        Play("Alpha2");
        Assert.Equal(Mask.Bird, Player.currentMask);
    }

    [Fact]
    public void RabbitJumpsOnceMoreInTheAirRefilledOnTheGround()
    {
        Play("Play", "Space", "None 10", "Space");
        Assert.InRange(Peak(60), 2.5f, 3.2f);
        Play("Alpha1", "Space", "None 10", "Space");
        Assert.InRange(Peak(90), 4f, 5f);
        Play("Space", "None 10", "Space", "None 10", "Space");
        Assert.InRange(Peak(90), 4f, 5f);
    }

    [Fact]
    public void BirdLiftsHoversOverLavaAndFallsWhenTheFormEnds()
    {
        Play("Play", "Alpha2", "None 60");
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        Assert.InRange(Position.y, 2.6f, 3.3f);
        // The Bird turns gravity off on the body; the end of the form sets it back to the 3 that
        // Game gave it.
        Assert.Equal(0f, body.gravityScale);
        Play("LeftArrow 60", "None 30");
        Assert.InRange(Position.x, -7f, -5f);
        Assert.True(Player.GetComponent<SpriteRenderer>().enabled);
        Play("None 200");
        Assert.Equal(Mask.Normal, Player.currentMask);
        Assert.Equal(3f, body.gravityScale);
        Assert.Equal(0.5f, Position.y, 2);
    }

    [Fact]
    public void OnlyTheTurtleBreaksTheCrackedWallAndItWalksSlowly()
    {
        Play("Play", "Alpha2", "LeftArrow 100");
        Assert.Single(All<CrackedWall>());
        Play("Alpha3", "RightArrow 13");
        // The Bird was pushed out to the wall's right face, so the centre is at -9: the wall's
        // centre -10 plus half of each width, 0.5 + 0.5. Thirteen frames right as a Turtle reach
        // only -8.5.
        Assert.Equal(-8.5f, Position.x, 1);
        Play("LeftArrow 30");
        Assert.Empty(All<CrackedWall>());
    }

    [Fact]
    public void BulletPassesTriggersKillsTheFirstBanditAndStopsOnWalls()
    {
        // The bullet flies right through the Checkpoint trigger and kills bandit A at x 10,
        // leaving only bandit B, below x 0, and is itself gone after 70 frames.
        Play("Play", "F", "None 70");
        Assert.Empty(All<PlayerBullet>());
        Assert.True(All<BanditEnemy>().Single().transform.position.x < 0f);
        Play("LeftArrow 5", "F", "None 10");
        Assert.True(All<PlayerBullet>().Single().transform.position.x < -2f);
        Play("None 50");
        Assert.Empty(All<PlayerBullet>());
        Assert.Single(All<BanditEnemy>());
    }

    [Fact]
    public void NoShotInAFormOrWithinTheCooldown()
    {
        Play("Play", "Alpha1", "F");
        Assert.Empty(All<PlayerBullet>());
        Play("Alpha5", "F", "None 6", "F");
        Assert.Single(All<PlayerBullet>());
    }

    [Fact]
    public void BanditPatrolsFacingItsWayThenStopsAndShootsThePlayerInFront()
    {
        Play("Play", "RightArrow 60");
        BanditEnemy bandit = All<BanditEnemy>().Single(b => b.transform.position.x > 0f);
        float x = bandit.transform.position.x;
        int frame = 0, still = 0;
        // Each frame until the first enemy bullet, at most 300, the bandit must stay within its
        // limits 10 to 16, with 0.1 of slack, and between them face and hold its ShootPoint the
        // way it moves.
        while (All<EnemyBullet>().Length == 0 && frame++ < 300)
        {
            Play("None");
            float step = bandit.transform.position.x - x;
            x = bandit.transform.position.x;
            Assert.InRange(x, 9.9f, 16.1f);
            if (step != 0f && x > 10f && x < 16f)
            {
                Assert.Equal(step > 0f, bandit.GetComponent<SpriteRenderer>().flipX);
                Assert.Equal(step > 0f, bandit.shootPoint.localPosition.x > 0f);
            }
            // still counts the frames in a row the bandit has stood still; the shot must come
            // after 23 to 38 of them.
            still = step == 0f ? still + 1 : 0;
        }
        Assert.InRange(frame, 120, 240);
        Assert.InRange(still, 23, 38);
        Play("None 45");
        // The hit player is hidden; 90 frames later it is at x 3, the Checkpoint it passed on its
        // way right.
        Assert.False(Player.GetComponent<SpriteRenderer>().enabled);
        Play("None 90");
        Assert.Equal(3f, Position.x, 2);
    }

    [Fact]
    public void BanditShootsTwiceAtABird()
    {
        Play("Play", "RightArrow 60", "Alpha2");
        HashSet<EnemyBullet> shots = new HashSet<EnemyBullet>();
        for (int i = 0; i < 240; i++)
        {
            Play("None");
            // Bullets are collected across frames; Object equality is by reference, so each bullet
            // counts once however many frames it lives.
            shots.UnionWith(All<EnemyBullet>());
        }
        Assert.Equal(2, shots.Count);
    }

    [Fact]
    public void BanditDoesNotSeeThePlayerBehindAWall()
    {
        Play("Play");
        for (int i = 0; i < 120; i++)
        {
            Play("None");
            Assert.Empty(All<EnemyBullet>());
        }
    }

    [Fact]
    public void LavaHidesThePlayerForASecondThenItIsBackAtTheStartInNormalForm()
    {
        // Alpha3 then Alpha1 puts the Turtle on cooldown; walking left into the lava, which spans
        // x -7 to -5, hides the player.
        Play("Play", "Alpha3", "Alpha1", "LeftArrow 50");
        SpriteRenderer look = Player.GetComponent<SpriteRenderer>();
        Assert.False(look.enabled);
        Play("None 50");
        Assert.False(look.enabled);
        Play("None 10");
        Assert.True(look.enabled);
        // Back at x 0, the start, since no checkpoint was reached; Alpha3 is still refused after
        // the respawn, so the Turtle's cooldown lasted through it.
        Assert.Equal(0f, Position.x, 2);
        Assert.Equal(Mask.Normal, Player.currentMask);
        Play("Alpha3");
        Assert.Equal(Mask.Normal, Player.currentMask);
    }

    [Fact]
    public void LastBanditLeavesTheKeyWhichMakesTheGateToTheWinScreen()
    {
        Play("Play");
        // Two of the player's bullets reach bandit B in the same step: it counts once.
        Vector3 banditB = All<BanditEnemy>().Single(b => b.transform.position.x < 0f).transform.position;
        GameObject bullet = Player.GetComponent<PlayerShoot>().bulletPrefab;
        // Instantiate makes active copies at bandit B's position, so the next physics step begins
        // contact between B and both of them.
        Object.Instantiate(bullet, banditB, Quaternion.identity);
        Object.Instantiate(bullet, banditB, Quaternion.identity);
        Play("None");
        Assert.Single(All<BanditEnemy>());
        Assert.Empty(All<KeyPickup>());
        // Bandit B is already gone, so the first seven steps, up to "None 60", leave bandit A and
        // bring no key; the last three turn right and shoot A.
        Play(ShootBothBandits.Take(7).ToArray());
        Assert.Single(All<BanditEnemy>());
        Assert.Empty(All<KeyPickup>());
        Play(ShootBothBandits.Skip(7).ToArray());
        Assert.InRange(All<KeyPickup>().Single().transform.position.x, -22f, -18f);
        Play(TakeKeyAndExit.Take(1).ToArray());
        Assert.Single(All<Gate>());
        Play(TakeKeyAndExit.Skip(1).ToArray());
        Assert.True(Game.winScreen.activeSelf);
        Assert.False(Player.gameObject.activeSelf);
        Assert.Empty(All<Gate>());
        Assert.Empty(All<Lava>());
        Assert.Empty(All<MovingWall>());
    }

    [Fact]
    public void RestartPlaysTheLevelAfreshAndHomeGoesBack()
    {
        Play("Play");
        Play(ShootBothBandits.Concat(TakeKeyAndExit).ToArray());
        Play("Restart");
        Assert.False(Game.winScreen.activeSelf);
        Assert.Equal(2, All<BanditEnemy>().Length);
        Assert.Equal(0f, Position.x);
        Play(ShootBothBandits.Concat(TakeKeyAndExit).ToArray());
        Play("Home");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MovingWallGoesBackAndForthBetweenItsLimits()
    {
        Play("Play");
        Transform wall = All<MovingWall>().Single().transform;
        float low = wall.position.x, high = low;
        for (int i = 0; i < 300; i++)
        {
            Play("None");
            low = Math.Min(low, wall.position.x);
            high = Math.Max(high, wall.position.x);
        }
        Assert.Equal(4f, low, 1);
        Assert.Equal(8f, high, 1);
    }

    [Fact]
    public void CameraEasesToThePlayerAheadWithinItsLimits()
    {
        Play("Play", "RightArrow 31");
        Transform camera = All<CameraFollow>().Single().transform;
        Assert.InRange(camera.position.x, 0.5f, 7f);
        Play("None 90");
        // Settled, the camera is 5 ahead of the player; further right it stops at its maxX of 10.
        Assert.Equal(Position.x + 5f, camera.position.x, 1);
        Play("RightArrow 30", "None 60");
        Assert.Equal(10f, camera.position.x, 2);
    }

    [Fact]
    public void PlayerLooksTheFormAndFacesTheWayItMoves()
    {
        Play("Play", "Alpha1", "LeftArrow 5");
        PlayerAnimationController sprites = Player.GetComponent<PlayerAnimationController>();
        SpriteRenderer look = Player.GetComponent<SpriteRenderer>();
        Animator animator = Player.GetComponent<Animator>();
        Assert.Same(sprites.rabbitSprite, look.sprite);
        Assert.True(animator.GetBool("isRabbit") && animator.GetBool("isRunning") && look.flipX);
        Play("Alpha3", "RightArrow 5");
        Assert.Same(sprites.turtleSprite, look.sprite);
        Assert.True(animator.GetBool("isTurtle") && !animator.GetBool("isRabbit") && !look.flipX);
        Play("Alpha2", "None");
        Assert.Same(sprites.birdSprite, look.sprite);
        Assert.True(animator.GetBool("isBird") && !animator.GetBool("isRunning"));
        Play("Alpha5");
        Assert.Same(sprites.normalSprite, look.sprite);
        Assert.False(animator.GetBool("isBird"));
    }
}
