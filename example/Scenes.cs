/*
 * Register hands Engine one builder per scene name, and Engine.Load runs the matching builder
 * after clearing the old scene's objects. Each builder only constructs objects and fills the
 * public fields of the scripts it attaches. Constructed objects add themselves to Engine.objects.
 * No script code runs until the next Engine.Frame, which starts the scripts in the order their
 * objects were made. The color, hat and shape arrays are static and go to every script that takes
 * such a list, so all scenes share one array of each.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scenes that the scripts load by name, as the game's build settings list them. Unity builds them from
// scene files that this project doesn't hold, so each is made here: the objects that the scripts look up,
// named as they look them up, with the values a scene would give them, created in the order their Starts need.
public static class Scenes
{
    /// <summary>
    /// The numbers in ColorChoices are positions in this array, so the array and that text must
    /// change together; a click such as "setColor 1" passes the number the panel text names.
    /// </summary>
    public static readonly Color[] colors = { Color.white, new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 0.92f, 0.016f) };
    const string ColorChoices = "0 white, 1 red, 2 blue, 3 yellow";
    /// <summary>
    /// Each Sprite here is only a name, which Print shows as the image or sprite of whatever object
    /// is given it.
    /// </summary>
    public static readonly Sprite[] hats = Sprites("no hat", "cap", "crown");
    public static readonly Sprite[] shapes = Sprites("round", "square", "star");

    /// <summary>
    /// These names must match what Program starts with and what scripts pass to
    /// SceneManager.LoadScene. A name that is not registered makes Engine.Load log and keep the
    /// current scene. Registering a name twice keeps the later builder.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Title", Title);
        Engine.Register("Custom Menu", CustomMenu);
        Engine.Register("SampleScene", Race);
        Engine.Register("SampleScene 1", TwoPlayers);
        Engine.Register("end", End);
    }

    static void Title()
    {
        // The object name is what a "click" line finds and the text is what Print shows, so the
        // first word after "click" must be "Customize" to reach the CustomizationButtn script.
        Label("Customize", "Customize").AddComponent<CustomizationButtn>();
        Label("Multiplayer", "Multiplayer").AddComponent<multiplayerbutton>();
    }

    static void CustomMenu()
    {
        GameObject saved = Label("Saved", "Saved");
        GameObject basePanel = Label("Base Colors", "Base: " + ColorChoices);
        GameObject accentPanel = Label("Accent Colors", "Accent: " + ColorChoices);
        // The save manager comes first because its Images are handed to the selectors below as the
        // parts and items they change.
        SaveCustomization saveManager = Customizer("Save Manager");
        saveManager.confirmSave = saved;

        // This object has no Text, so Print lists nothing for it, but GameObject.Find still
        // reaches it by name for a click.
        ColorSelection colorSelection = new GameObject("Color Selection").AddComponent<ColorSelection>();
        colorSelection.saveManager = saveManager.gameObject;
        colorSelection.color1Panel = basePanel;
        colorSelection.color2Panel = accentPanel;
        colorSelection.confirmSave = saved;
        colorSelection.colorList = colors;
        colorSelection.parts = new[] { saveManager.myBase, saveManager.myAccent };

        ShapeSelection shapeSelection = Label("Swap Shape", "Swap Shape").AddComponent<ShapeSelection>();
        shapeSelection.item = saveManager.myShape;
        shapeSelection.options = shapes;
        shapeSelection.color1Panel = basePanel;
        shapeSelection.color2Panel = accentPanel;
        shapeSelection.confirmSave = saved;
        shapeSelection.saveManager = saveManager.gameObject;

        Accessories accessories = Label("Swap Hat", "Swap Hat").AddComponent<Accessories>();
        accessories.item = saveManager.myHat;
        accessories.options = hats;
        accessories.color1Panel = basePanel;
        accessories.color2Panel = accentPanel;
        accessories.confirmSave = saved;
        accessories.saveManager = saveManager.gameObject;

        Label("Back", "Back").AddComponent<ToTitleScreen>();
    }

    // the race against the computer
    static void Race()
    {
        Grid();
        // Both bodies start inside the walls. The grid spans x from -6 to 4 and y from -3.5 to
        // 3.5, so (-4, 0) and (2, 0) clear every wall and each other's 0.8 box.
        GameObject player = Body("Player", -4, 0);
        GameObject roomba = Body("Roomba", 2, 0);
        GameObject[] collectables = Collectables();
        Walls();

        MovementScript movement = player.AddComponent<MovementScript>();
        movement.movementSpeed = 3;
        movement.sprintSpeed = 6;
        // Print draws a Control_Square tile by its sprite's first letter, so a tile given this
        // sprite prints as "b".
        movement.controlSquare = new Sprite("blue");
        movement.timeStopped = 4;
        movement.boost = 2;
        movement.boostLength = 3;
        LoadCustomizations droplet = player.AddComponent<LoadCustomizations>();
        droplet.colorList = colors;
        droplet.hatList = hats;
        droplet.shapeList = shapes;
        droplet.myBase = Renderer("Player Base", "droplet base");
        droplet.myAccent = Renderer("Player Accent", "droplet accent");
        // Hat and shape start with no sprite and print as "none" until a script sets one.
        droplet.myHat = Renderer("Player Hat", null);
        droplet.myShape = Renderer("Player Shape", null);

        EnemyAI enemy = roomba.AddComponent<EnemyAI>();
        enemy.movementSpeed = 150;
        enemy.controlSquare = new Sprite("red");
        // This is the rigidbody Body gave the roomba, so whatever velocity or force the script
        // gives it is applied to the roomba in Physics2D.Step.
        enemy.rb = roomba.GetComponent<Rigidbody2D>();
        enemy.roombaImage = Renderer("Roomba Image", "roomba").transform;
        // Being inactive, it is skipped by Print and cannot be returned by GameObject.Find; its
        // transform still works through this reference.
        GameObject targetPlaceholder = new GameObject("Target Placeholder");
        targetPlaceholder.SetActive(false);
        enemy.targetPlaceholder = targetPlaceholder.transform;
        enemy.player = movement;
        enemy.timeStopped = 4;
        enemy.boost = 100;
        enemy.boostLength = 3;
        // These are the same three objects the spawner holds, in the order Collectables returns
        // them: EMP, SpeedBoost, Splatter.
        enemy.EMP = collectables[0];
        enemy.SpeedBoost = collectables[1];
        enemy.Splatter = collectables[2];
        movement.Enemy = enemy;

        GameObject timer = Label("Timer", "");
        TimerText timerText = timer.AddComponent<TimerText>();
        // The sources only record whether Play was called; Print adds "plays" beside each one that
        // is playing.
        timerText.audioSource1 = Sound("music 1");
        timerText.audioSource2 = Sound("music 2");
        timerText.audioSource3 = Sound("music 3");
        timerText.audioSource4 = Sound("beep");
        timerText.audioSource5 = Sound("last sound");
        timerText.Player = movement;
        timerText.Enimee = enemy;
    }

    // two players on one keyboard
    static void TwoPlayers()
    {
        Grid();
        player2 one = Body("Player 1", -4, 0).AddComponent<player2>();
        player2 two = Body("Player 2", 2, 0).AddComponent<player2>();
        // One loop keeps both players' settings equal. Only the sprite, isPlayerOne and Enemy
        // differ, and each Enemy points at the other player.
        foreach (player2 player in new[] { one, two })
        {
            player.isPlayerOne = player == one;
            player.controlSquare = new Sprite(player == one ? "blue" : "green");
            player.Enemy = player == one ? two : one;
            player.movementSpeed = 3;
            player.sprintSpeed = 6;
            player.boost = 2;
            player.timeStopped = 4;
            player.boostLength = 3;
        }
        // The spawner and walls are made after the players, so the players' scripts get Start
        // before the spawner's.
        Collectables();
        Walls();
    }

    static void End()
    {
        // Built like the custom menu's save manager under another name; it reaches the Winner
        // script through its customizer field.
        SaveCustomization customizer = Customizer("Customizer");
        endtext winner = Label("Winner", "").AddComponent<endtext>();
        winner.winningSprite = new GameObject("Winning Image").AddComponent<Image>();
        winner.topImage = new GameObject("Top Image").AddComponent<Image>();
        winner.playerSprite = new Sprite("droplet");
        winner.aiSprite = new Sprite("roomba");
        winner.customizer = customizer.gameObject;
        Label("Back", "Back").AddComponent<ToTitleScreen>();
    }

    // a save manager with the droplet's four Images
    static SaveCustomization Customizer(string name)
    {
        SaveCustomization save = new GameObject(name).AddComponent<SaveCustomization>();
        save.colorList = colors;
        save.hatList = hats;
        save.shapeList = shapes;
        // Base and accent start with droplet sprites while hat and shape start empty, so Print
        // shows "image none" for those two until a script sets them.
        save.myBase = Picture("Base", "droplet base");
        save.myAccent = Picture("Accent", "droplet accent");
        save.myHat = Picture("Hat", null);
        save.myShape = Picture("Shape", null);
        return save;
    }

    // 10 x 7 tiles of 1 from (-6, -3.5)
    static void Grid()
    {
        // Print turns a square's position into a tile by subtracting this origin, dividing by
        // gridSize and flooring. A square at (-5.5, 0) gives (0.5, 3.5), which is column 0, row 3.
        GridTest grid = Place(new GameObject("Control Grid"), -6, -3.5f).AddComponent<GridTest>();
        grid.width = 10;
        grid.height = 7;
        grid.gridSize = 1;
    }

    static GameObject[] Collectables()
    {
        // Race reads indexes 0, 1 and 2 as EMP, SpeedBoost and Splatter, so this order must not
        // change.
        GameObject[] collectables = new[] { "EMP", "SpeedBoost", "Splatter" }.Select(name => new GameObject(name)).ToArray();
        foreach (GameObject collectable in collectables)
        {
            Collider2D collider = collectable.AddComponent<Collider2D>();
            collider.size = new Vector2(0.5f, 0.5f);
            // As triggers they never block a body; Physics2D only reports a body coming inside
            // one, and Print shows their position while they are active.
            collider.isTrigger = true;
            // They start inactive, so they neither show nor touch anything until a script
            // activates them.
            collectable.SetActive(false);
        }
        CollectableSpawner spawner = new GameObject("Collectable Spawner").AddComponent<CollectableSpawner>();
        spawner.EMP = collectables[0];
        spawner.SpeedBoost = collectables[1];
        spawner.Splatter = collectables[2];
        spawner.minWaitTime = 2;
        spawner.maxWaitTime = 6;
        spawner.EMPFrequency = 5;
        spawner.SpeedBoostFrequency = 5;
        spawner.SplatterFrequency = 7;
        spawner.EMPTimeAvailable = spawner.SpeedBoostTimeAvailable = spawner.SplatterTimeAvailable = 5;
        spawner.minXRange = -5;
        spawner.maxXRange = 3;
        spawner.minYRange = -3;
        spawner.maxYRange = 3;
        return collectables;
    }

    // four solid walls around the grid
    static void Walls()
    {
        // Each wall's inner edge meets the grid's. The top wall at y 4 with height 1 spans 3.5 to
        // 4.5, and the left one at x -6.5 with width 1 spans -7 to -6. A width of 12 about x -1
        // covers -7 to 5, closing the corners.
        Wall("Wall Top", -1, 4, 12, 1);
        Wall("Wall Bottom", -1, -4, 12, 1);
        Wall("Wall Left", -6.5f, 0, 1, 9);
        Wall("Wall Right", 4.5f, 0, 1, 9);
    }

    static void Wall(string name, float x, float y, float width, float height)
    {
        Place(new GameObject(name), x, y).AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    static GameObject Body(string name, float x, float y)
    {
        // Passing typeof(Rigidbody2D) adds the body during construction, right after the
        // Transform; the 0.8 box is smaller than a one-unit tile.
        GameObject body = Place(new GameObject(name, typeof(Rigidbody2D)), x, y);
        body.AddComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
        return body;
    }

    static GameObject Place(GameObject gameObject, float x, float y)
    {
        gameObject.transform.position = new Vector3(x, y);
        return gameObject;
    }

    static GameObject Label(string name, string text)
    {
        // The object's name and its shown text are separate, so a label is found by the one and
        // shows the other.
        GameObject label = new GameObject(name);
        label.AddComponent<Text>().text = text;
        return label;
    }

    static Image Picture(string name, string sprite)
    {
        Image image = new GameObject(name).AddComponent<Image>();
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    static SpriteRenderer Renderer(string name, string sprite)
    {
        SpriteRenderer renderer = new GameObject(name).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        return renderer;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    static Sprite[] Sprites(params string[] names) => names.Select(name => new Sprite(name)).ToArray();
}
