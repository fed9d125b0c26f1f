/*
 * Drives the arena's scripts through whole game situations. Each test steps frames by hand and
 * feeds contacts, triggers, keys and axes through the engine's host calls. It then checks the HUD
 * text, menus, pool contents, positions and velocities that result. The constructor resets the
 * shared statics and builds a fresh scene, so every test starts alike. Frame counts stand for
 * time: a frame is 0.02 s at time scale 1, so 50 frames make a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state (GameManager.Instance, PoolManager.Instance), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a job through the scripts as the example's scene joins them, from a freshly
/// loaded scene with empty pools, one frame after the load, with the start menu open.
/// </summary>
public class GameTests
{
    readonly PoolManager pools = PoolManager.Instance;
    readonly GameManager manager;
    readonly GameObject player;
    readonly GameObject ground;

    public GameTests(){
        // Time.timeScale and the input axes are static and keep whatever an earlier test set, such
        // as the axes the arrow-key test leaves. So they go back to their defaults here. Time.time
        // is never reset and keeps rising from test to test.
        Time.timeScale = 1;
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        // The pools are emptied before the load because the objects they hold belong to the scene
        // that the load destroys.
        pools.ClearAllPoor();
        Arena.Load();
        // Find skips inactive objects, and after the first frame the Game parent is hidden, as the
        // first test checks. So the player and the ground must be found before Frames runs.
        player = GameObject.Find("Player");
        ground = GameObject.Find("Ground");
        Frames(1);
        manager = GameManager.Instance;
    }

    static void Frames(int count){
        for(int i = 0; i < count; i++){
            Engine.Step();
        }
    }

    static void Touch(GameObject who, GameObject other, string message = "OnCollisionEnter"){
        who.SendMessage(message, new Collision(other));
    }

    static GameObject[] Bullets(){
        // Bullets keep the prefab's Untagged tag, which many scene objects share, so the
        // BulletController check picks them out. Only active bullets count, so a bullet returned
        // to the pool drops out.
        return GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.GetComponent<BulletController>() != null).ToArray();
    }

    GameObject StartWithFirstWave(){
        manager.StartGame();
        Frames(1);
        // The frame after StartGame spawns the first wave; Single fails the test unless that wave
        // holds exactly one enemy.
        return GameObject.FindGameObjectsWithTag("Enemy").Single();
    }

    static void AssertOnPlatform(GameObject spawned){
        Vector3 at = spawned.transform.position;
        Assert.Equal(0, at.y);
        Assert.InRange(at.x, -9, 9);
        Assert.InRange(at.z, -9, 9);
    }

    [Fact]
    public void StartMenuOpensFirstAndStartGameShowsTheHud(){
        Assert.True(manager.startMenu.activeInHierarchy);
        Assert.Null(GameObject.Find("Game"));
        Assert.True(manager.GameOver);
        // Before the game starts, Escape changes nothing: GameOver stays set and no enemies
        // appear.
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.True(manager.GameOver);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        manager.StartGame();
        Assert.False(manager.startMenu.activeInHierarchy);
        Assert.True(manager.playerInfo.activeInHierarchy);
        Assert.NotNull(GameObject.Find("Game"));
        Assert.Equal(("Life: 5", "Score: 0", 0f), (manager.lifeText.text, manager.scoreText.text, manager.imageMP.fillAmount));
        Assert.False(manager.GameOver);
    }

    [Fact]
    public void WavesSpawnOnThePlatformAndFallenEnemiesScore(){
        GameObject enemy = StartWithFirstWave();
        AssertOnPlatform(enemy);
        AssertOnPlatform(GameObject.FindGameObjectsWithTag("Prize").Single());
        // y -11 counts as a fall: one frame adds the enemy's Destory.value to the score and hides
        // the enemy.
        enemy.transform.position = new Vector3(0, -11, 0);
        Frames(1);
        Assert.Equal("Score: " + enemy.GetComponent<Destory>().value, manager.scoreText.text);
        Assert.False(enemy.activeInHierarchy);
        Frames(1);
        // With the field empty, the next frame spawns a wave of two. Contains shows that the
        // fallen enemy came back from the pool.
        GameObject[] wave = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(2, wave.Length);
        Assert.Contains(enemy, wave);
    }

    [Fact]
    public void ArrowKeysPushTheBallOnlyOnTheGround(){
        manager.StartGame();
        Rigidbody body = player.GetComponent<Rigidbody>();
        Touch(player, ground);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Frames(1);
        Vector3 pushed = body.velocity;
        Assert.True(pushed.x > 0 && pushed.z < 0);
        // Leaving the ground stops the push. Nothing here applies drag or gravity, so the velocity
        // stays exactly what the last grounded frame left.
        Touch(player, ground, "OnCollisionExit");
        Frames(1);
        Assert.Equal(pushed, body.velocity);
    }

    [Fact]
    public void FallingCostsALifeAndTheLastOneEndsTheGame(){
        GameObject enemy = StartWithFirstWave();
        Rigidbody body = player.GetComponent<Rigidbody>();
        // y -21 counts as a fall for the ball: one frame takes a life and puts the ball back at
        // the origin, at rest.
        player.transform.position = new Vector3(3, -21, 0);
        body.velocity = new Vector3(1, -5, 0);
        Frames(1);
        Assert.Equal("Life: 4", manager.lifeText.text);
        Assert.Equal((Vector3.zero, Vector3.zero), (player.transform.position, body.velocity));
        // With one life left, the ball and the enemy fall within the same two frames. Losing the
        // last life opens the game-over menu and clears the enemies.
        manager.Life = 1;
        player.transform.position = new Vector3(0, -21, 0);
        enemy.transform.position = new Vector3(0, -11, 0);
        Frames(2);
        Assert.Equal("Life: 0", manager.lifeText.text);
        Assert.True(manager.gameOverMenu.activeInHierarchy);
        Assert.True(manager.GameOver);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void EnemiesOnTheGroundChaseTheBallHorizontally(){
        GameObject enemy = StartWithFirstWave();
        Rigidbody body = enemy.GetComponent<Rigidbody>();
        enemy.transform.position = new Vector3(3, 0, 4);
        // Nothing moves until the enemy has touched the ground. Then the chase from (3, 0, 4)
        // toward the ball at (0, 5, 0) gives negative x and z, while y stays 0.
        player.transform.position = new Vector3(0, 5, 0);
        Frames(1);
        Assert.Equal(Vector3.zero, body.velocity);
        Touch(enemy, ground);
        Frames(1);
        Assert.True(body.velocity.x < 0 && body.velocity.z < 0);
        Assert.Equal(0, body.velocity.y);
    }

    [Fact]
    public void StrongPrizeLetsBumpsKnockEnemiesForSevenSeconds(){
        GameObject enemy = StartWithFirstWave();
        Rigidbody body = enemy.GetComponent<Rigidbody>();
        GameObject indicator = player.GetComponent<PlayerBuffController>().buffIndicator[0];
        GameObject prize = pools.GetObjectFormPool("Perfabs/Buff/Strong");
        player.SendMessage("OnTriggerEnter", prize.GetComponent<SphereCollider>());
        Assert.False(prize.activeInHierarchy);
        Assert.True(indicator.activeInHierarchy);
        enemy.transform.position = new Vector3(2, 0, 0);
        Touch(player, enemy);
        Assert.True(body.velocity.x > 0);
        // At 0.02 s a frame, 345 frames are 6.9 s and 355 are 7.1 s. This brackets the
        // seven-second buff without relying on float rounding at exactly 350.
        Frames(345);
        Assert.True(indicator.activeInHierarchy);
        Frames(10);
        Assert.False(indicator.activeInHierarchy);
        body.velocity = Vector3.zero;
        Touch(player, enemy);
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void PrizeOfUnknownTypeIsConsumedForNothing(){
        manager.StartGame();
        GameObject prize = pools.GetObjectFormPool("Perfabs/Buff/Strong");
        // Type 2 is neither of the scene's prize types, 0 for Strong and 1 for Bullet.
        prize.GetComponent<BuffType>().updateBuffType(2);
        player.SendMessage("OnTriggerEnter", prize.GetComponent<SphereCollider>());
        Assert.False(prize.activeInHierarchy);
        Assert.All(player.GetComponent<PlayerBuffController>().buffIndicator, i => Assert.False(i.activeInHierarchy));
    }

    [Fact]
    public void BulletPrizeFiresAVolleyAtEachEnemyBulletIntervalApart(){
        StartWithFirstWave();
        // A second enemy is drawn from the pool, so each volley holds two bullets.
        pools.GetObjectFormPool("Perfabs/Enemy/Enemy");
        GameObject indicator = player.GetComponent<PlayerBuffController>().buffIndicator[1];
        player.SendMessage("OnTriggerEnter", pools.GetObjectFormPool("Perfabs/Buff/Bullet").GetComponent<SphereCollider>());
        Assert.True(indicator.activeInHierarchy);
        Assert.Equal(2, Bullets().Length);
        // No second volley has fired by 5 frames (0.10 s), but one has by 11 (0.22 s). At 45
        // frames (0.90 s), five volleys make ten bullets. By 55 frames (1.10 s) the buff is over
        // and firing stops. Nothing detects collisions, so the bullets stay active.
        Frames(5);
        Assert.Equal(2, Bullets().Length);
        Frames(6);
        Assert.Equal(4, Bullets().Length);
        Frames(34);
        Assert.Equal(10, Bullets().Length);
        Assert.True(indicator.activeInHierarchy);
        Frames(10);
        Assert.False(indicator.activeInHierarchy);
        Assert.Equal(10, Bullets().Length);
    }

    [Fact]
    public void BulletsHomeInKnockBackAndReturnOnceTheirTargetIsPooled(){
        GameObject target = StartWithFirstWave();
        GameObject other = pools.GetObjectFormPool("Perfabs/Enemy/Enemy");
        // The two enemies sit on opposite sides, so the sign of each bullet's x velocity shows
        // which enemy it homes in on.
        target.transform.position = new Vector3(5, 0, 0);
        other.transform.position = new Vector3(-5, 0, 0);
        player.SendMessage("OnTriggerEnter", pools.GetObjectFormPool("Perfabs/Buff/Bullet").GetComponent<SphereCollider>());
        GameObject[] volley = Bullets();
        Frames(1);
        Assert.True(volley[0].GetComponent<Rigidbody>().velocity.x > 0);
        Assert.True(volley[1].GetComponent<Rigidbody>().velocity.x < 0);
        volley[0].SendMessage("OnTriggerEnter", target.GetComponent<SphereCollider>());
        Assert.True(target.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.False(volley[0].activeInHierarchy);
        // Returning the other enemy to the pool leaves volley[1] without a target, and on the next
        // frame that bullet is gone too.
        pools.ReleaseObjToPool(other);
        Frames(1);
        Assert.False(volley[1].activeInHierarchy);
    }

    [Fact]
    public void BumpsChargeMPAndSpaceWithFullMPSlamsTheEnemiesAway(){
        GameObject enemy = StartWithFirstWave();
        Rigidbody ball = player.GetComponent<Rigidbody>();
        Rigidbody body = enemy.GetComponent<Rigidbody>();
        enemy.transform.position = new Vector3(4, 0, 0);
        Touch(player, ground);
        Touch(player, enemy);
        // One bump fills 0.15 of the MP bar. Space before the bar is full does nothing, so the
        // ball stays at rest.
        Assert.Equal(0.15f, manager.imageMP.fillAmount);
        Input.PressKey(KeyCode.Space);
        Frames(1);
        Assert.Equal(Vector3.zero, ball.velocity);
        // Six more bumps make seven, and 7 × 0.15 = 1.05 would overshoot. MP stops at maxMP and
        // the bar reads exactly 1.
        for(int i = 0; i < 6; i++){
            Touch(player, enemy);
        }
        Assert.Equal((manager.maxMP, true, 1f), (manager.MP, manager.fullMP, manager.imageMP.fillAmount));
        Input.PressKey(KeyCode.Space);
        Frames(1);
        Touch(player, ground, "OnCollisionExit");
        // Off the ground, 99 more frames (about 2 s) carry the ball up to about y 20. By then the
        // bar is spent and the enemy has not yet been hit.
        Frames(99);
        Assert.Equal(0f, manager.imageMP.fillAmount);
        Assert.InRange(player.transform.position.y, 19, 21);
        Assert.Equal(Vector3.zero, body.velocity);
        // The loop waits at most 100 frames for the slam to land. The ball ends at or just below
        // ground level, and the enemy at x 4 is pushed toward +x.
        for(int i = 0; i < 100 && body.velocity.x == 0; i++){
            Frames(1);
        }
        Assert.InRange(player.transform.position.y, -0.5f, 0);
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void EscapePausesAndFreezesTheGameUntilResumed(){
        GameObject enemy = StartWithFirstWave();
        enemy.GetComponent<Rigidbody>().velocity = Vector3.right;
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(manager.pauseMenu.activeInHierarchy);
        (Vector3, float) frozen = (enemy.transform.position, Time.time);
        // The enemy is released while paused, which leaves the field empty, but no new wave spawns
        // until the game resumes. Then two frames bring a wave of two.
        pools.ReleaseObjToPool(enemy);
        Frames(5);
        Assert.Equal(frozen, (enemy.transform.position, Time.time));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.False(manager.pauseMenu.activeInHierarchy);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        manager.ContinueGame();
        Assert.False(manager.pauseMenu.activeInHierarchy);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartBuildsTheSceneAnewWithEmptyPools(){
        GameObject enemy = StartWithFirstWave();
        manager.PauseGame();
        manager.RestartGame();
        // RestartGame reloads the scene, so a new GameManager takes over Instance. The old scene's
        // objects, the enemy among them, leave the scene and read as inactive.
        Assert.NotSame(manager, GameManager.Instance);
        Assert.Empty(pools.allPoolDic);
        Assert.Empty(pools.instanceIDToPathDic);
        Assert.Equal(1, Time.timeScale);
        Frames(1);
        Assert.True(GameManager.Instance.startMenu.activeInHierarchy);
        Assert.False(enemy.activeInHierarchy);
    }

    [Fact]
    public void ExitAsksTheApplicationToQuit(){
        manager.ExitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PoolReusesReleasedObjectsWithinItsLimits(){
        manager.StartGame();
        const string path = "Perfabs/Enemy/Enemy";
        GameObject first = pools.GetObjectFormPool(path);
        first.GetComponent<Rigidbody>().velocity = Vector3.right;
        pools.ReleaseObjToPool(first);
        Assert.False(first.activeInHierarchy);
        // A released object comes back as the same instance, with its velocity cleared.
        Assert.Same(first, pools.GetObjectFormPool(path));
        Assert.Equal(Vector3.zero, first.GetComponent<Rigidbody>().velocity);
        pools.allPoolDic[path].maxCount = 1;
        // With maxCount set to 1 and that one object still out, the pool hands out nothing.
        Assert.Null(pools.GetObjectFormPool(path));
        pools.ReturnAllPoor();
        Assert.False(first.activeInHierarchy);
        manager.GameOver = true;
        // While GameOver is set, the pool hands out nothing, even though it holds a free object.
        Assert.Null(pools.GetObjectFormPool(path));
        manager.GameOver = false;
        Assert.Same(first, pools.GetObjectFormPool(path));
        GameObject stranger = new GameObject("Stranger");
        // An object the pool never issued is left as it is when released.
        pools.ReleaseObjToPool(stranger);
        Assert.True(stranger.activeInHierarchy);
    }

    [Fact]
    public void PrizesSpinAndBuffIndicatorsFollowTheBall(){
        StartWithFirstWave();
        GameObject prize = GameObject.FindGameObjectsWithTag("Prize").Single();
        float before = prize.transform.eulerAngles.y;
        player.transform.position = new Vector3(1, 2, 3);
        Frames(1);
        // Each frame adds turnSpeed to the prize's y angle. The indicators follow the ball 0.5
        // below it, so (1, 2, 3) gives (1, 1.5, 3).
        Assert.Equal(before + prize.GetComponent<Rotate>().turnSpeed, prize.transform.eulerAngles.y);
        Assert.All(player.GetComponent<PlayerBuffController>().buffIndicator, i => Assert.Equal(new Vector3(1, 1.5f, 3), i.transform.position));
    }
}
