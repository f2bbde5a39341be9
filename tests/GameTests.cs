/*
 * Plays each scene that Scenes.Register builds on the Engine loop and asserts on what the game's
 * scripts leave behind. The constructor gives each test its own temporary Application.dataPath
 * holding a copy of the shipped save.text, registers the scenes and seeds Random; Dispose deletes
 * that folder. Load builds a scene and runs one frame so that every script's Start has run before
 * a test looks; Play, Click and Drop then advance whole frames, as the console runner does.
 * Because Engine keeps its state in statics, the results depend on tests running one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine's state is one for all: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a scene with the start's own builders and plays it on the stand-in's loop.
public class GameTests : IDisposable
{
    public GameTests()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        // Tests that need another design overwrite this copy with File.WriteAllText before
        // loading, so the shipped file itself is never touched.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", "save.text"), Application.dataPath + "/save.text");
        Scenes.Register();
        // A fixed seed makes each Random.Range roll repeat from run to run, so spawn positions and
        // splatter counts below stay reproducible.
        UnityEngine.Random.InitState(1);
    }

    public void Dispose() => Directory.Delete(Application.dataPath, true);

    /// <summary>
    /// The extra frame runs Start for every new script and clears justLoaded; a scene requested
    /// during that frame would also be loaded at its end.
    /// </summary>
    static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    static void Play(float seconds, params KeyCode[] keys)
    {
        // The frame count is seconds divided by Time.deltaTime, rounded, so any length under half
        // a frame runs nothing; unlike the console runner, this loop keeps going after Engine.quit
        // is set.
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++) Engine.Frame(keys);
    }

    static void Click(string name, string method, object value = null)
    {
        // The value goes to the method as is, null unless given, and one frame follows so that a
        // scene load or a coroutine it starts can take effect before the asserts.
        GameObject.Find(name).SendMessage(method, value);
        Engine.Frame();
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Grid Tiles => Get<GridTest>("Control Grid").grid;

    /// <summary>
    /// Scans 70 cells as column i / 7 and row i % 7, that is columns 0 to 9 and rows 0 to 6; for
    /// example i = 23 reads (3, 2).
    /// </summary>
    static int Count(int value) => Enumerable.Range(0, 70).Count(i => Tiles.GetValue(i / 7, i % 7) == value);

    /// <summary>
    /// Takes the (x * 7 + y)th Control_Square in creation order, so it relies on the squares being
    /// made column by column with the row inner; (2, 5) is index 19. A square with no sprite gives
    /// null.
    /// </summary>
    static string TileSprite(int x, int y) => Engine.objects.Where(o => o.name == "Control_Square").ElementAt(x * 7 + y).GetComponent<SpriteRenderer>().sprite?.name;

    // puts an inactive collectable on the racer, as if it had spawned there
    static void Drop(GameObject collectable, string racer)
    {
        // The position is set before activation so the collectable never appears at its old place;
        // the asserts run right after the single frame that follows.
        collectable.transform.position = GameObject.Find(racer).transform.position;
        collectable.SetActive(true);
        Engine.Frame();
    }

    static CollectableSpawner Spawner => Get<CollectableSpawner>("Collectable Spawner");

    /// <summary>
    /// Used for panels toggled with SetActive; the console runner's own use treats Find as seeing
    /// active objects only.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void TitleButtonsLoadTheCustomMenuAndTheTwoPlayerScene()
    {
        Load("Title");
        Click("Customize", "NextScene");
        Assert.Equal("Custom Menu", Engine.scene);
        Load("Title");
        Click("Multiplayer", "NextScene");
        Assert.Equal("SampleScene 1", Engine.scene);
    }

    [Fact]
    public void BackLoadsTheTitleFromTheMenuAndTheEnd()
    {
        foreach (string scene in new[] { "Custom Menu", "end" })
        {
            Load(scene);
            Click("Back", "LoadTitle");
            Assert.Equal("Title", Engine.scene);
        }
    }

    [Fact]
    public void PickedColoursPaintTheDropletAndAreKeptForTheSave()
    {
        Load("Custom Menu");
        // Save first shows the Saved panel, so the next asserts also check that picking a colour
        // hides it.
        Click("Save Manager", "Save");
        Click("Color Selection", "pickBaseColor");
        Assert.True(Shown("Base Colors"));
        Assert.False(Shown("Accent Colors") || Shown("Saved"));
        // Setting index 2 must both paint the Base image with that colour and record the index
        // that a later Save writes.
        Click("Color Selection", "setColor", 2);
        Assert.Equal(Scenes.colors[2], Get<Image>("Base").color);
        Assert.Equal(2, Get<SaveCustomization>("Save Manager").baseColor);

        Click("Color Selection", "pickAccentColor");
        Assert.False(Shown("Base Colors"));
        Click("Color Selection", "setColor", 3);
        Assert.Equal(Scenes.colors[3], Get<Image>("Accent").color);
        Assert.Equal(Scenes.colors[2], Get<Image>("Base").color);
        Assert.Equal(3, Get<SaveCustomization>("Save Manager").accentColor);
    }

    [Fact]
    public void SwapsStepTheShapeAndHatAndHideThePanels()
    {
        Load("Custom Menu");
        Click("Save Manager", "Save");
        Click("Color Selection", "pickBaseColor");
        // Swapping while the Base Colors panel is open must close it.
        Click("Swap Shape", "Swap");
        Assert.False(Shown("Base Colors") || Shown("Saved"));
        Assert.Same(Scenes.shapes[1], Get<Image>("Shape").sprite);
        Click("Swap Hat", "Swap");
        Click("Swap Hat", "Swap");
        Assert.Same(Scenes.hats[2], Get<Image>("Hat").sprite);
        SaveCustomization save = Get<SaveCustomization>("Save Manager");
        Assert.Equal((1, 2), (save.shape, save.hat));
    }

    [Fact]
    public void SwapWrapsFromTheLastSpriteToTheFirst()
    {
        Load("Custom Menu");
        // Three swaps land back on index 0, which holds only while the shape and hat lists each
        // have three sprites.
        for (int i = 0; i < 3; i++)
        {
            Click("Swap Shape", "Swap");
            Click("Swap Hat", "Swap");
        }
        Assert.Same(Scenes.shapes[0], Get<Image>("Shape").sprite);
        Assert.Same(Scenes.hats[0], Get<Image>("Hat").sprite);
    }

    [Fact]
    public void SaveWritesTheDesignThatTheMenuLoadsBack()
    {
        Load("Custom Menu");
        Click("Color Selection", "pickBaseColor");
        Click("Color Selection", "setColor", 1);
        Click("Color Selection", "pickAccentColor");
        Click("Color Selection", "setColor", 3);
        Click("Swap Hat", "Swap");
        Click("Swap Shape", "Swap");
        Click("Swap Shape", "Swap");
        Click("Save Manager", "Save");
        Assert.True(Shown("Saved"));
        // The save holds base, accent, hat and shape indexes joined by "#!#": base 1, accent 3,
        // one hat swap gives 1 and two shape swaps give 2, hence "1#!#3#!#1#!#2".
        Assert.Equal("1#!#3#!#1#!#2", File.ReadAllText(Application.dataPath + "/save.text"));

        Load("Custom Menu");
        Assert.Equal((Scenes.colors[1], Scenes.colors[3]), (Get<Image>("Base").color, Get<Image>("Accent").color));
        Assert.Equal((Scenes.hats[1], Scenes.shapes[2]), (Get<Image>("Hat").sprite, Get<Image>("Shape").sprite));
    }

    [Fact]
    public void TheShippedSaveLoadsTheFirstColourHatAndShape()
    {
        Load("end");
        SaveCustomization save = Get<SaveCustomization>("Customizer");
        Assert.Equal((0, 0, 0, 0), (save.baseColor, save.accentColor, save.hat, save.shape));
        Assert.Same(Scenes.hats[0], Get<Image>("Hat").sprite);
        Assert.Same(Scenes.shapes[0], Get<Image>("Shape").sprite);
    }

    [Fact]
    public void TheRaceDressesThePlayerInTheSavedDesign()
    {
        // Read in the same order, this is base 1, accent 2, hat 2 and shape 1, matching the
        // asserts below.
        File.WriteAllText(Application.dataPath + "/save.text", "1#!#2#!#2#!#1");
        Load("SampleScene");
        Assert.Equal((Scenes.colors[1], Scenes.colors[2]), (Get<SpriteRenderer>("Player Base").color, Get<SpriteRenderer>("Player Accent").color));
        Assert.Equal((Scenes.hats[2], Scenes.shapes[1]), (Get<SpriteRenderer>("Player Hat").sprite, Get<SpriteRenderer>("Player Shape").sprite));
    }

    [Fact]
    public void TheClockCountsDownPlaysTheMusicAndEndsTheRace()
    {
        Load("SampleScene");
        Text timer = Get<Text>("Timer");
        Assert.Equal("Starting in 4", timer.text);
        Assert.True(Get<AudioSource>("music 1").isPlaying);
        // Holding UpArrow during the countdown leaves the player at (-4, 0), so driving starts
        // only once the countdown is over.
        Play(2, KeyCode.UpArrow);
        Assert.Equal("Starting in 2", timer.text);
        Assert.Equal(new Vector2(-4, 0), Get<Rigidbody2D>("Player").position);
        Play(2.1f);
        Assert.Equal("Time: 60", timer.text);
        // The clock runs from here on: 4.1 + 40.4 = 44.5 s switches to music 2, 55.5 s to music 3,
        // 61 s to the beep, and at 64 s the last sound plays and both racers stop; the scene stays
        // until 66.4 s and is end by 66.6 s.
        Play(40.4f);
        Assert.Equal((false, true), (Get<AudioSource>("music 1").isPlaying, Get<AudioSource>("music 2").isPlaying));
        Play(11);
        Assert.Equal((false, true), (Get<AudioSource>("music 2").isPlaying, Get<AudioSource>("music 3").isPlaying));
        Play(5.5f);
        Assert.Equal((false, true), (Get<AudioSource>("music 3").isPlaying, Get<AudioSource>("beep").isPlaying));
        Play(3);
        Assert.Equal((false, true), (Get<AudioSource>("beep").isPlaying, Get<AudioSource>("last sound").isPlaying));
        Assert.True(Get<MovementScript>("Player").isStopped && Get<EnemyAI>("Roomba").isStopped);
        Play(2.4f);
        Assert.Equal("SampleScene", Engine.scene);
        Play(0.2f);
        Assert.Equal("end", Engine.scene);
    }

    [Fact]
    public void ThePlayerTurnsDrivesPaintsAndSprints()
    {
        Load("SampleScene");
        // Four seconds wait out the countdown before any key counts.
        Play(4);
        Play(1, KeyCode.UpArrow);
        Vector2 position = Get<Rigidbody2D>("Player").position;
        Assert.Equal(-4, position.x, 2);
        Assert.InRange(position.y, 2.8f, 3.1f);
        Assert.Equal(1, Tiles.GetValue(2, 5));
        Assert.Equal("blue", TileSprite(2, 5));
        Play(0.5f, KeyCode.DownArrow);
        Assert.InRange(Get<Rigidbody2D>("Player").position.y, 1.3f, 1.7f);

        // A 0.375 s turn is expected to leave the player facing +x, so the sprint that follows
        // shows in velocity.x at about 6 while y stays near 0.
        Play(0.375f, KeyCode.RightArrow);
        Play(0.1f, KeyCode.UpArrow, KeyCode.LeftShift);
        Vector2 velocity = Get<Rigidbody2D>("Player").velocity;
        Assert.InRange(velocity.x, 5.9f, 6.1f);
        Assert.InRange(velocity.y, -0.5f, 0.5f);
        Play(0.1f, KeyCode.UpArrow, KeyCode.LeftShift, KeyCode.LeftArrow);
        Assert.InRange(Get<Rigidbody2D>("Player").velocity.y, 1, 3);
    }

    [Fact]
    public void TheRoombaDrivesPaintsRedAndHeadsForACollectable()
    {
        Load("SampleScene");
        // Waits of 100 s keep the spawner idle, so the only collectable the Roomba can head for is
        // the EMP placed by hand below.
        Spawner.minWaitTime = Spawner.maxWaitTime = 100;
        Play(5);
        Transform roomba = GameObject.Find("Roomba").transform;
        Assert.NotEqual(new Vector2(2, 0), (Vector2)roomba.position);
        Assert.InRange(Vector2.Distance(roomba.position, GameObject.Find("Roomba Image").transform.position), 0, 0.1f);
        Assert.InRange(Count(2), 2, 70);
        Assert.Contains(Enumerable.Range(0, 70), i => Tiles.GetValue(i / 7, i % 7) == 2 && TileSprite(i / 7, i % 7) == "red");

        GameObject emp = Get<EnemyAI>("Roomba").EMP;
        emp.transform.position = new Vector3(-5, -3);
        emp.SetActive(true);
        Play(2.1f);
        float distance = Vector2.Distance(roomba.position, emp.transform.position);
        // Half a second more must shorten the gap by 0.5, one unit a second, with roomba.up
        // pointing at the EMP to within 0.05.
        Play(0.5f);
        Assert.Equal(distance - 0.5f, Vector2.Distance(roomba.position, emp.transform.position), 2);
        Assert.InRange(Vector2.Distance(roomba.up, ((Vector2)(emp.transform.position - roomba.position)).normalized), 0, 0.05f);
    }

    [Fact]
    public void TheRoombaIsPushedByWhatItHitsButNotByThePlayer()
    {
        Load("SampleScene");
        GameObject roomba = GameObject.Find("Roomba");
        // A hit from the Player leaves x at 2, while a hit from Wall Right pushes it 0.6 inward to
        // 1.4.
        roomba.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Player")));
        Engine.Frame();
        Assert.Equal(2, roomba.transform.position.x);
        roomba.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Wall Right")));
        Engine.Frame();
        Assert.Equal(1.4f, roomba.transform.position.x, 3);
    }

    [Fact]
    public void CollectablesSpawnByTheirRollsAndVanishAfterTheirTime()
    {
        Load("SampleScene 1");
        CollectableSpawner spawner = Spawner;
        (spawner.EMPFrequency, spawner.SpeedBoostFrequency, spawner.SplatterFrequency) = (10, 10, -1);
        // With EMP and speed boost set to 10 and splatter to -1, nothing is up at 5.9 s, both
        // appear by 6.1 s and Splatter never does; the long waits then stop new rolls, so both
        // remain at 10.8 s and are gone by 11.2 s.
        Play(5.9f);
        Assert.False(spawner.EMP.activeSelf || spawner.SpeedBoost.activeSelf);
        spawner.minWaitTime = spawner.maxWaitTime = 100;
        Play(0.2f);
        Assert.True(spawner.EMP.activeSelf && spawner.SpeedBoost.activeSelf);
        Assert.False(spawner.Splatter.activeSelf);
        foreach (Vector3 point in new[] { spawner.EMP.transform.position, spawner.SpeedBoost.transform.position })
        {
            Assert.InRange(point.x, -5, 3);
            Assert.InRange(point.y, -3, 3);
        }
        Play(4.7f);
        Assert.True(spawner.EMP.activeSelf);
        Play(0.4f);
        Assert.False(spawner.EMP.activeSelf || spawner.SpeedBoost.activeSelf);
    }

    [Fact]
    public void PickUpsStopTheOtherBoostThePickerAndSplatterItsColour()
    {
        Load("SampleScene");
        Play(4.1f);
        MovementScript player = Get<MovementScript>("Player");
        EnemyAI roomba = Get<EnemyAI>("Roomba");
        // A pickup acts on the other racer for an EMP and on the picker for a boost or a splatter,
        // which must add one to three tiles of the picker's value.
        Drop(roomba.EMP, "Player");
        Assert.False(roomba.EMP.activeSelf);
        Assert.True(roomba.isStopped);
        Drop(roomba.SpeedBoost, "Player");
        Assert.Equal(5, player.movementSpeed);
        int blue = Count(1);
        Drop(roomba.Splatter, "Player");
        Assert.InRange(Count(1), blue + 1, blue + 3);
        Assert.False(roomba.Splatter.activeSelf);

        Drop(roomba.EMP, "Roomba");
        Assert.True(player.isStopped);
        Drop(roomba.SpeedBoost, "Roomba");
        Assert.Equal(250, roomba.movementSpeed);
        int red = Count(2);
        Drop(roomba.Splatter, "Roomba");
        Assert.InRange(Count(2), red + 1, red + 3);
    }

    [Fact]
    public void ABoostEndsAfterItsLengthAndAStoppedRacerMovesAgain()
    {
        Load("SampleScene");
        Play(4.1f);
        MovementScript player = Get<MovementScript>("Player");
        EnemyAI roomba = Get<EnemyAI>("Roomba");
        Drop(roomba.EMP, "Roomba");
        Drop(roomba.SpeedBoost, "Player");
        // At 4.1 + 2.9 s the boost still holds speed 5; 0.2 s later it is back to 3, and the EMP
        // stop ends within one more second.
        Play(2.9f);
        Assert.True(player.isStopped);
        Assert.Equal(5, player.movementSpeed);
        Play(0.2f);
        Assert.Equal(3, player.movementSpeed);
        Play(1);
        Assert.False(player.isStopped);
    }

    [Fact]
    public void TheRoombaWinsATieAndALeadThePlayerOnlyMoreTiles()
    {
        Load("SampleScene");
        GridTest grid = Get<GridTest>("Control Grid");
        // One tile each is a tie and the Roomba (2) wins; two against one lets the player win; two
        // against three goes back to the Roomba.
        Tiles.SetValue(0, 0, 1, null);
        Tiles.SetValue(1, 0, 2, null);
        grid.EndGame();
        Assert.Equal(2, GridTest.winner);
        Tiles.SetValue(2, 0, 1, null);
        grid.EndGame();
        Assert.Equal(1, GridTest.winner);
        Tiles.SetValue(3, 0, 2, null);
        Tiles.SetValue(4, 0, 2, null);
        grid.EndGame();
        Assert.Equal(2, GridTest.winner);
    }

    [Fact]
    public void APositionPaintsTheTileItFloorsToAndNothingOutsideTheGrid()
    {
        Load("SampleScene");
        // These expectations fit a 10 by 7 grid of unit tiles with its corner at (-6, -3.5):
        // (-0.01, 0.49) floors to (5, 3) and (-5.5, -3.5) to (0, 0), while x 4 gives column 10, x
        // -6.01 gives -1 and y 3.5 gives row 7, all outside, so only the two in-range writes
        // count.
        Tiles.SetValue(new Vector3(-0.01f, 0.49f), 1, null);
        Assert.Equal(1, Tiles.GetValue(5, 3));
        Tiles.SetValue(new Vector3(-5.5f, -3.5f), 2, null);
        Assert.Equal(2, Tiles.GetValue(0, 0));
        Tiles.SetValue(new Vector3(4, 0), 1, null);
        Tiles.SetValue(new Vector3(-6.01f, 0), 1, null);
        Tiles.SetValue(new Vector3(0, 3.5f), 1, null);
        Assert.Equal((1, 1), (Count(1), Count(2)));
    }

    [Fact]
    public void TheEndShowsTheWinnerAndEscapeQuits()
    {
        // With winner 1 the end screen must dress the droplet in this save: base colour 2 and hat
        // 1.
        File.WriteAllText(Application.dataPath + "/save.text", "2#!#0#!#1#!#0");
        GridTest.winner = 1;
        Load("end");
        Assert.Equal("Player", Get<Text>("Winner").text);
        Assert.Equal("droplet", Get<Image>("Winning Image").sprite.name);
        Assert.Equal(Scenes.colors[2], Get<Image>("Base").color);
        Assert.Same(Scenes.hats[1], Get<Image>("Hat").sprite);

        GridTest.winner = 2;
        Load("end");
        Assert.Equal("AI :(", Get<Text>("Winner").text);
        Assert.Equal(("roomba", "roomba"), (Get<Image>("Winning Image").sprite.name, Get<Image>("Top Image").sprite.name));
        // quit is static and could be left set, so it is cleared before Escape is held for one
        // frame.
        Engine.quit = false;
        Play(0.02f, KeyCode.Escape);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TwoPlayersDriveOnTheirOwnKeysAndPaintTheirOwnSprites()
    {
        Load("SampleScene 1");
        // Arrow keys drive Player 1 and WASD drive Player 2; each paints under itself, blue at
        // column 2 and green at column 8.
        Play(1, KeyCode.UpArrow, KeyCode.W);
        Assert.InRange(Get<Rigidbody2D>("Player 1").position.y, 2.8f, 3.1f);
        Assert.InRange(Get<Rigidbody2D>("Player 2").position.y, 2.8f, 3.1f);
        Assert.Equal(("blue", "green"), (TileSprite(2, 5), TileSprite(8, 5)));
        Play(0.5f, KeyCode.D);
        Assert.Equal(0, GameObject.Find("Player 1").transform.rotation.z);
        Assert.NotEqual(0, GameObject.Find("Player 2").transform.rotation.z);
        Play(0.1f, KeyCode.DownArrow, KeyCode.RightShift);
        Play(0.1f, KeyCode.DownArrow, KeyCode.RightShift, KeyCode.LeftArrow);
        Assert.NotEqual(0, GameObject.Find("Player 1").transform.rotation.z);

        player2 one = Get<player2>("Player 1"), two = Get<player2>("Player 2");
        // An EMP picked by Player 1 stops Player 2 only, and a boost picked by Player 2 lifts it
        // to 5 while Player 1 stays at 3.
        Drop(Spawner.EMP, "Player 1");
        Assert.True(two.isStopped);
        Assert.False(one.isStopped);
        Drop(Spawner.SpeedBoost, "Player 2");
        Assert.Equal((3, 5), (one.movementSpeed, two.movementSpeed));
    }
}
