// The host's part: both levels' objects, and the player's taps typed as lines.
using System;
using UnityEngine;

// Level indexes follow Levels.all, so 0 is the start screen and 1 is Game, the level that
// StartClick is given.
Engine.levels = Levels.all;
Engine.Load(0);
string line;
while ((line = Console.ReadLine()) != null)
{
    var word = line.Split(' ');
    // A tap holds the button down for exactly one frame at screen pixel X, Y, and wait runs N
    // frames with no tap. Any other line prints the usage and skips the report below.
    if (word.Length == 3 && word[0] == "tap" && float.TryParse(word[1], out var x) && float.TryParse(word[2], out var y)) Engine.Tap(x, y);
    else if (word.Length == 2 && word[0] == "wait" && int.TryParse(word[1], out var n)) for (int i = 0; i < n; i++) Engine.Frame();
    else { Console.WriteLine("usage: tap X Y | wait FRAMES"); continue; }
    // Only the Game level has a ship. drawn holds whatever the last frame's OnGUI calls listed.
    var ship = Engine.scene.Find(g => g.name == "ship");
    if (ship != null) Console.WriteLine($"ship {ship.transform.position} {ship.GetComponent<SpriteRenderer>().color}");
    Engine.drawn.ForEach(Console.WriteLine);
}

public static class Levels
{
    public static readonly Action[] all = { StartScreen, Game };

    /// <summary>
    /// Only objects passed through Put join the scene, so the mine, trail and spark built without
    /// it serve only as templates for Instantiate.
    /// </summary>
    static GameObject Put(GameObject g, float x = 0, float y = 0, float z = 0)
    {
        g.transform.position = new Vector3(x, y, z);
        Engine.scene.Add(g);
        return g;
    }

    public static void StartScreen()
    {
        Put(new GameObject("camera", new Camera()), 0, 0, -10);
        Put(new GameObject("start", new StartClick { level = 1 }, new AudioSource()));
    }

    public static void Game()
    {
        Put(new GameObject("camera", new Camera()), 0, 0, -10);
        // Trigger colliders let the ship pass through and raise OnTriggerEnter2D, while the mine's
        // solid collider bounces it.
        var fuel = Put(new GameObject("fuel", new Collider2D { isTrigger = true }, new AudioSource()) { tag = "fuel" }, 3, 0);
        Put(new GameObject("diamond", new Collider2D { isTrigger = true }, new AudioSource()) { tag = "bonus" }, -3, 2);
        var fx = Put(new GameObject("FX"));
        // GetChild counts children in scene order, so click is child 0 of FX and gem is child 1.
        Put(new GameObject("click", new AudioSource())).transform.parent = fx.transform;
        Put(new GameObject("gem", new AudioSource())).transform.parent = fx.transform;
        var mine = new GameObject("mine", new AudioSource(), new SpriteRenderer(), new Collider2D(), new MobAni()) { tag = "enemy" };
        var eye = new GameObject("eye");
        var ship = Put(new GameObject("ship", new SpaceShip
        {
            trailerPrefab = new GameObject("trail").transform,
            mineCollisionPrefab = new GameObject("spark").transform,
            fuelObj = fuel.transform,
            eye = eye.transform,
            pawner = Put(new GameObject("pawner", new MinePawner { minePrefab = mine.transform, margin = 40 })).transform,
            FX = fx.transform,
            Combobar = Put(new GameObject("Combobar", new ScoreAndCombo())).transform,
            margin = 40,
            bannerHeight = 50
        }, new SpriteRenderer(), new Rigidbody2D(), new AudioSource()));
        // The parent setter keeps the eye's world position at the origin, where the ship also
        // sits.
        Put(eye).transform.parent = ship.transform;
    }
}
