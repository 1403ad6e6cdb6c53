// Does the engine's part: builds each scene's objects, then steps a frame a line of input.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs after each load has emptied the scene and rebuilds it. Build index 0 gets a player with
// StartGame and a door tagged "level 1" and returns early. Any other index gets the coins, the
// enemy, the two moving floors and the exit.
GameObject player = null;
bool quit = false;
Application.quitting += () => quit = true;
SceneManager.scenes = new[] { "Menu", "Level 1" };
SceneManager.sceneLoaded += scene =>
{
    player = At("Copper (player)", 0, 0);
    player.AddComponent<Rigidbody>();
    player.AddComponent<PlayerMovement>();
    if (scene.buildIndex == 0) { player.AddComponent<StartGame>(); At("Door", 0, 5, "level 1"); return; }
    var pc = player.AddComponent<PlayerCharacter>();
    Engine.SetField(pc, "coinText", player.AddComponent<Text>());
    pc.coinAudioSource = player.AddComponent<AudioSource>();
    // Twelve trigger coins tagged "coin" sit at x = 2, 4 … 24.
    for (int i = 1; i <= 12; i++) At("Coin", 2 * i, 0, "coin", true).AddComponent<CoinMovemnet>();
    var enemy = At("Enemy", 0, 12, "Enemy").AddComponent<EnemyController>();
    (enemy.target, enemy.startlimit, enemy.endlimit) = (player.transform, 3, 30);
    var floor = At("Floor", -4, 0);
    floor.AddComponent<FloorGravity>();
    // The waypoints are given trigger: null, so At adds no collider and they never raise touch
    // messages.
    Engine.SetField(floor.AddComponent<FloorMovement>(), "wayPoint", new[] { At("A", -4, 0, trigger: null), At("B", -14, 0, trigger: null) });
    var platform = At("Platform", 0, -4);
    platform.AddComponent<FloorGravity>();
    Engine.SetField(platform.AddComponent<AfterCollisionMovement>(), "wayPoint", new[] { At("C", 0, -4, trigger: null), At("D", 0, -14, trigger: null) });
    new GameObject("Exit").AddComponent<EndGame>();
};
SceneManager.LoadScene(0);

// Each line is one command. A first word starting with a capital is a message sent to every
// behaviour. Otherwise its letters are held keys: w a s d move, j jumps, z is Z. A second word is
// a frame count, so "d 5" steps five frames with Horizontal at 1.
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var what = words.FirstOrDefault() ?? "";
    bool click = what.Length > 0 && char.IsUpper(what[0]);
    var keys = click ? "" : what;
    int count = words.Length > 1 ? int.Parse(words[1]) : 1;
    for (int i = 0; i < count; i++)
    {
        // The list is copied because a handler may add, destroy or reload objects while it runs.
        if (click) foreach (var g in Engine.Objects.ToArray()) Engine.Send(g, what);
        Input.axes["Horizontal"] = (keys.Contains('d') ? 1 : 0) - (keys.Contains('a') ? 1 : 0);
        Input.axes["Vertical"] = (keys.Contains('w') ? 1 : 0) - (keys.Contains('s') ? 1 : 0);
        if (keys.Contains('j')) Input.down.Add("Jump");
        if (keys.Contains('z')) Input.down.Add("Z");
        // A quit raised by a sent message stops the run before another frame is stepped.
        if (quit) break;
        Engine.Step(0.1f);
        var p = player.transform.position;
        Console.WriteLine($"{Time.time:0.0} {SceneManager.GetActiveScene().name} ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) {player.GetComponent<Text>()?.text?.Replace('\n', ' ')}");
    }
}

// The trigger argument chooses the collider: false gives a solid one, true a trigger, and null
// none.
static GameObject At(string name, float x, float z, string tag = null, bool? trigger = false)
{
    var g = new GameObject(name) { tag = tag };
    g.transform.position = new Vector3(x, 0, z);
    if (trigger is bool t) g.AddComponent<Collider>().isTrigger = t;
    return g;
}
