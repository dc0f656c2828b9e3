/*
 * Xunit tests that play the Game level through the frame loop in UnityEngine.cs. The constructor
 * captures console output, loads the level and runs one frame so every Start has run. Each test
 * then taps at world points, waits frames and asserts on the ship, the HUD labels, the printed
 * sound and banner lines and the mine count. Engine is static, so each test relies on that Load to
 * clear the scene and the queues left by earlier tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    readonly StringWriter printed = new();

    public GameTests()
    {
        Console.SetOut(printed);
        Engine.levels = Levels.all;
        Engine.Load(1);
        Engine.Frame();
    }

    /// <summary>
    /// First throws if no object has the name, which fails the test.
    /// </summary>
    static GameObject Get(string name) => Engine.scene.First(g => g.name == name);
    static Transform Ship => Get("ship").transform;
    static Color ShipColor => Get("ship").GetComponent<SpriteRenderer>().color;
    static ScoreAndCombo Bar => Get("Combobar").GetComponent<ScoreAndCombo>();
    static int Mines => Engine.scene.Count(g => g.name == "mine");
    static void Wait(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }
    /// <summary>
    /// Turns world units into screen pixels by inverting ScreenToWorldPoint, which uses 60 pixels
    /// per unit around the 800 by 600 screen's centre. For example, TapAt(-3, -4) taps pixel (220,
    /// 60).
    /// </summary>
    static void TapAt(float x, float y) => Engine.Tap(400 + x * 60, 300 + y * 60);

    [Fact]
    public void StartButtonLoadsTheGame()
    {
        Engine.Load(0);
        // This tap misses the start button, so the level stays 0. The next tap hits it, and the
        // level change happens at the end of that same frame.
        Engine.Tap(100, 100);
        Assert.Equal(0, Application.loadedLevel);
        Engine.Tap(390, 130);
        // Equal, not Contains: the start click's sound must be the only output since construction.
        Assert.Equal("sound start\n", printed.ToString());
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void DashThenGameOverThenRestart()
    {
        TapAt(-3, -4);
        Wait(2);
        Assert.Equal(-4.8, Ship.rigidbody2D.velocity.y, 3);
        Assert.Equal(Color.red, ShipColor);
        Assert.Equal(1.15, Ship.audio.pitch, 3);
        Assert.Equal(1, Get("eye").transform.forward.x, 1);
        TapAt(-3, -4);
        Assert.Equal(0, Ship.rigidbody2D.velocity.magnitude);
        Assert.Contains("label Final score 0", Engine.drawn);
        Assert.Contains(Engine.drawn, d => d.StartsWith("window"));
        Assert.EndsWith("banner shown\n", printed.ToString());
        // Raw pixels: GUI.Button measures y from the top, so this tap is checked at (420, 370).
        Engine.Tap(420, 230);
        Assert.EndsWith("sound click\nbanner hidden\n", printed.ToString());
        TapAt(-3, -4);
        Assert.Equal(Color.red, ShipColor);
    }

    [Fact]
    public void WrapBelowTheBanner()
    {
        TapAt(0, 4);
        Wait(44);
        // At 60 units per pixel, the screen's bottom edge is world y -5, so the ship must be in
        // the lowest unit of the screen.
        Assert.InRange(Ship.position.y, -5, -4);
        var old = Engine.scene.Single(g => g.name == "trail" && g.transform.parent == null);
        Wait(180);
        Assert.DoesNotContain(old, Engine.scene);
        Assert.Contains(Engine.scene, g => g.name == "trail" && g.transform.parent == Ship);
    }

    [Fact]
    public void FuelPickup()
    {
        Assert.Contains("label Score 0  Combo x1  Diamonds 0", Engine.drawn);
        TapAt(3, 0);
        Wait(30);
        Assert.Equal(Color.yellow, ShipColor);
        Assert.Contains("sound fuel", printed.ToString());
        // The bounds are the margin and the banner in world units: the bottom is (40 - 300) / 60 =
        // -13/3, and the top is (300 - 50 - 40) / 60 = 3.5.
        Assert.InRange(Get("fuel").transform.position.y, -13 / 3f, 3.5);
        Assert.Equal(1, Bar.score);
        for (int i = 0; i < 2; i++)
        {
            // A pickup counts only when the pair re-enters the touching set, which needs the fuel
            // to have moved at least 0.5 away after the previous pickup.
            Get("fuel").transform.position = Ship.position;
            Wait(1);
        }
        Assert.Equal(Color.green, ShipColor);
        for (int i = 0; i < 3; i++) TapAt(3, 0);
        Assert.True(Bar.gameover);
    }

    [Fact]
    public void DiamondPickupRestartsTheMines()
    {
        // 300 frames are 5 s, and with the default 3 s delay exactly one mine has spawned, at
        // frame 180.
        Wait(300);
        Assert.Equal(1, Mines);
        Get("diamond").transform.position = Ship.position;
        Wait(170);
        Assert.Equal(Color.green, ShipColor);
        Assert.Contains("sound gem", printed.ToString());
        Assert.Equal(0, Mines);
        Wait(200);
        Assert.Equal(2, Mines);
        TapAt(-3, -4);
        Assert.Equal(Color.yellow, ShipColor);
        Assert.Equal(7, Ship.rigidbody2D.velocity.magnitude, 3);
    }

    [Fact]
    public void MineBounce()
    {
        var prefab = Get("pawner").GetComponent<MinePawner>().minePrefab;
        // The mine is cloned straight into the ship's downward path, and its solid collider
        // bounces the ship.
        var mine = UnityEngine.Object.Instantiate(prefab, new Vector3(0, -2.05f, 0), Quaternion.identity) as Transform;
        TapAt(0, -2.05f);
        Wait(15);
        Assert.Contains("sound mine", printed.ToString());
        Assert.NotEqual(new Vector3(0, 0, -10), Get("camera").transform.position);
        Assert.Equal(2, Bar.combo);
        Assert.Equal(1, Ship.GetComponent<SpaceShip>().coolmove);
        Get("fuel").transform.position = Ship.position;
        Wait(1);
        Assert.Equal(Color.red, mine.GetComponent<SpriteRenderer>().color);
        Assert.Equal(4, Bar.score);
        var spark = Get("spark");
        Wait(30);
        Assert.Equal(new Vector3(0, 0, -10), Get("camera").transform.position);
        Assert.Equal(Color.white, mine.GetComponent<SpriteRenderer>().color);
        for (int i = 0; i < 2; i++)
        {
            // Puts the mine a tenth of a second ahead along the ship's velocity, forcing more
            // contacts.
            mine.position = Ship.position + (Vector3)Ship.rigidbody2D.velocity * 0.1f;
            Wait(2);
        }
        Wait(9);
        Assert.Equal(new Vector3(0, 0, -10), Get("camera").transform.position);
        Wait(270);
        Assert.DoesNotContain(spark, Engine.scene);
    }
}
