/*
 * Drives the game's behaviours through the stub engine as xUnit facts. Each fact starts from a
 * freshly loaded, empty Level 1 and builds only the objects it needs with Thing, Player or Patrol.
 * It then steps 0.1 s frames and checks positions, velocities, texts or the active scene.
 * Time.time is never reset, so it keeps running across facts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Loading scene 1 empties Engine.Objects and pending invokes. Clearing the axes stops an
    /// earlier fact's held direction from leaking in.
    /// </summary>
    public GameTests() { SceneManager.scenes = new[] { "Menu", "Level 1" }; SceneManager.LoadScene(1); Input.axes.Clear(); }

    static GameObject Thing(string name, float z = 0, string tag = null, bool trigger = false)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(0, 0, z);
        g.AddComponent<Collider>().isTrigger = trigger;
        return g;
    }
    static PlayerCharacter Player()
    {
        var g = Thing("Copper (player)");
        g.AddComponent<Rigidbody>();
        g.AddComponent<PlayerMovement>();
        var pc = g.AddComponent<PlayerCharacter>();
        Engine.SetField(pc, "coinText", g.AddComponent<Text>());
        pc.coinAudioSource = g.AddComponent<AudioSource>();
        return pc;
    }
    static void Run(int frames) { for (int i = 0; i < frames; i++) Engine.Step(0.1f); }
    /// <summary>
    /// The key counts as pressed for that single frame, because Step clears Input.down at its end.
    /// </summary>
    static void Press(string key) { Input.down.Add(key); Run(1); }
    static void Near(float x, float y, float z, Vector3 got) => Assert.True(Vector3.Distance(new(x, y, z), got) < 0.01f);

    [Fact]
    public void MoveAndTurn()
    {
        var p = Player().transform;
        Input.axes["Horizontal"] = 1;
        // Five frames at Horizontal 1 reach x = 5, which is 10 units per second. The facing
        // (0.766, 0, 0.643) has turned 50 of the 90 degrees from +z toward +x, and after ten
        // frames it faces +x fully.
        Run(5); Near(5, 0, 0, p.position);
        Near(0.766f, 0, 0.643f, p.rotation * Vector3.forward);
        Run(5); Near(10, 0, 0, p.position);
        Near(1, 0, 0, p.rotation * Vector3.forward);
    }

    [Fact]
    public void JumpOncePerJumpTime()
    {
        var body = Player().GetComponent<Rigidbody>();
        // Jumps are pressed on frames 17, 28 and 33. The press 11 frames after the first gives no
        // lift, so accepted jumps are more than 1.1 s and at most 1.6 s apart.
        Run(16);
        Press("Jump"); Assert.Equal(10, body.velocity.y);
        body.velocity = Vector3.zero;
        Run(10);
        Press("Jump"); Assert.Equal(0, body.velocity.y);
        Run(4);
        Press("Jump"); Assert.Equal(10, body.velocity.y);
    }

    [Fact]
    public void FastDrop()
    {
        Input.axes["Horizontal"] = 1;
        var body = Player().GetComponent<Rigidbody>();
        Press("Z"); Near(10, -10, 0, body.velocity);
    }

    [Fact]
    public void CollectCoins()
    {
        var pc = Player();
        for (int i = 0; i < 10; i++)
        {
            // Each coin is a tagged trigger placed on the player. Two frames later the text shows
            // the count, and the tenth coin switches to the two-line message. Only the player is
            // left at the end.
            Thing("Coin", 0, "coin", true);
            Run(2);
            Assert.Equal(i < 9 ? $"Coins: {i + 1}" : "Coins: \n10(You can Kill enemy by hititng it)", pc.GetComponent<Text>().text);
        }
        Assert.Single(Engine.Objects);
        Assert.True(pc.coinAudioSource.isPlaying);
    }

    [Fact]
    public void KillEnemy()
    {
        var pc = Player();
        pc.coins = 13;
        Thing("Enemy", 0.5f, "Enemy");
        // The enemy 0.5 away touches the player in the first frame. With 13 coins the player ends
        // with 3, and the enemy is gone.
        Run(1); Assert.Equal(3, pc.coins);
        Assert.Single(Engine.Objects);
    }

    [Fact]
    public void DieAndReload()
    {
        var pc = Player();
        Thing("Enemy", 0.5f, "Enemy");
        // With no coins, the touch leaves the body kinematic and movement disabled. The scene
        // still exists after three frames and has been reloaded by the fifth.
        Run(1); Assert.True(pc.GetComponent<Rigidbody>().isKinematic);
        Assert.False(pc.GetComponent<PlayerMovement>().enabled);
        Run(2); Assert.NotEmpty(Engine.Objects);
        Run(2); Assert.Empty(Engine.Objects);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        pc = Player();
        // Falling to y = -16 gives the same kinematic state with no enemy present.
        pc.transform.position = new Vector3(0, -16, 0);
        Run(1); Assert.True(pc.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void EnemyChasesOnlyInRange()
    {
        var target = Thing("Copper (player)", 20).transform;
        var enemy = new GameObject("Enemy").AddComponent<EnemyController>();
        enemy.transform.position = new Vector3(10, 0, 0);
        (enemy.target, enemy.startlimit, enemy.endlimit) = (target, -5, 5);
        Run(5); Near(10, 0, 0, enemy.transform.position);
        target.position = Vector3.zero;
        Run(10); Assert.True(Vector3.Distance(target.position, enemy.transform.position) < 7);
    }

    static Transform Patrol<T>(string name) where T : MonoBehaviour, new()
    {
        var g = Thing(name);
        // Waypoint A is a bare object at the origin with no collider, while B sits at z = 10 with
        // one.
        Engine.SetField(g.AddComponent<T>(), "wayPoint", new[] { new GameObject("A"), Thing("B", 10) });
        return g.transform;
    }

    [Fact]
    public void PlatformWrapsWaypoints()
    {
        var floor = Patrol<FloorMovement>("Floor");
        // Eighteen frames at 0.4 a frame give z = 7.2. The next two frames lower it by 0.8, so by
        // then it is heading back toward A.
        Run(18); Near(0, 0, 7.2f, floor.position);
        Run(2); Near(0, 0, 6.4f, floor.position);
    }

    [Fact]
    public void FloorCarriesPlayer()
    {
        var floor = Thing("Floor").AddComponent<FloorGravity>().transform;
        var player = Thing("Copper (player)", 0.5f).transform;
        Run(1);
        floor.position = new Vector3(1, 0, 0);
        // While touching, the player follows the floor's move. Once moved apart and a frame has
        // run, it stays put.
        Near(1, 0, 0.5f, player.position);
        player.position = new Vector3(5, 0, 0);
        Run(1);
        floor.position = Vector3.zero;
        Near(5, 0, 0, player.position);
    }

    [Fact]
    public void PlatformStartsOnlyWhenPlayerTouches()
    {
        var platform = Patrol<AfterCollisionMovement>("Platform");
        Thing("Other", 0.5f);
        // An object named Other touching the platform does not start it. After one frame of
        // contact with the player, it moves 0.4 a frame even with the player far away.
        Run(3); Near(0, 0, 0, platform.position);
        var player = Thing("Copper (player)", -0.5f).transform;
        Run(1);
        player.position = new Vector3(50, 0, 0);
        Run(2); Near(0, 0, 0.8f, platform.position);
    }

    [Fact]
    public void CoinSpins()
    {
        var coin = new GameObject("Coin").AddComponent<CoinMovemnet>().transform;
        // One 0.25 s step is a quarter turn about the x axis: up becomes +z and forward becomes
        // -y.
        Engine.Step(0.25f); Near(0, 0, 1, coin.rotation * Vector3.up);
        Near(0, -1, 0, coin.rotation * Vector3.forward);
    }

    [Fact]
    public void StartTheGame()
    {
        SceneManager.LoadScene(0);
        // Called outside a frame, the load happens at once, so the build index is already 1 on
        // return.
        new GameObject("Copper (player)").AddComponent<StartGame>().StartTheGame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        SceneManager.LoadScene("Menu");
        Thing("Copper (player)").AddComponent<StartGame>();
        Thing("Door", 0.5f, "level 1");
        // In the menu, touching a door tagged "level 1" loads Level 1 at the end of the frame.
        Run(1); Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        new GameObject("Menu").AddComponent<EndGame>().Restart();
        // Only Application.Quit raises quitting, so Restart must have reached it.
        Assert.True(quit);
    }
}
