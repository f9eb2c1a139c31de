// The game's start: does the engine's part of loading scenes, reading the controls and showing
// each scene as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // Build settings, as ControllerScript numbers them: 0 menu, 1 level, 2 credits.
    public static readonly Action[] Scenes = { Menu, Level, Credits };

    public static void Main() => Run(Console.In, Console.Out);

    // A line a step: an optional frame count, axes held as Name=value, and names pressed on the
    // first frame, which also click the menu's button of that name.
    public static void Run(TextReader input, TextWriter output)
    {
        // Engine.Load calls scenes[index], so the array must be set before the first load and
        // before any scene change a menu button asks for.
        Engine.scenes = Scenes;
        Engine.Load(0);
        Show(output);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Any run of spaces separates tokens, and a blank line still runs one frame and prints
            // the scene again.
            var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames = 1;
            // Only a leading number counts as a frame count. With 0 or a negative number no frame
            // runs, so the pressed names stay in Input.pressed until a later step clears them.
            if (tokens.Count > 0 && int.TryParse(tokens[0], out var count))
            {
                frames = count;
                tokens.RemoveAt(0);
            }
            foreach (var token in tokens)
            {
                var axis = token.Split('=');
                // Exactly one '=' makes an axis, so a token like a=b=c falls through as a pressed
                // name. For example, "3 Horizontal1=1 Jump1" holds Horizontal1 at 1 for three
                // frames and presses Jump1 on the first. A value float.Parse can't read throws out
                // of Run.
                if (axis.Length == 2)
                {
                    Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                    continue;
                }
                Input.pressed.Add(token);
                // The objects are listed first so that a menu method can create or destroy objects
                // without breaking the loop. Inactive objects are included. A token that names no
                // public method declared on ControllerScript itself gives null and is skipped.
                foreach (var menu in Engine.objects.Select(o => o.GetComponent<ControllerScript>()).Where(c => c != null).ToList())
                    typeof(ControllerScript).GetMethod(token, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.Invoke(menu, null);
            }
            // Application.Quit sets Engine.quit. The check comes before stepping, so a quitting
            // line neither steps nor prints, and no later line is read.
            if (Engine.quit) break;
            // Each Step ends by clearing Input.pressed, so pressed names count only on the first
            // of these frames, while axes hold for all of them.
            for (int i = 0; i < frames; i++) Engine.Step();
            Input.axes.Clear();
            Show(output);
        }
    }

    static void Show(TextWriter output)
    {
        // Lines read like "  Player (-1.50, -1.00) Player", with the sprite name, "flip", the
        // quoted text and "playing" added when the object has them.
        output.WriteLine("scene " + Engine.scene);
        // Inactive objects, such as the wave template and collected items, are left out.
        foreach (var o in Engine.objects.Where(o => o.activeSelf))
        {
            var line = string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.00}, {2:0.00})", o.name, o.transform.position.x, o.transform.position.y);
            var look = o.GetComponent<SpriteRenderer>();
            // This uses Object's bool conversion, which is false for null or a destroyed object.
            if (look) line += " " + look.sprite.name + (look.flipX ? " flip" : "");
            var text = o.GetComponent<Text>();
            if (text) line += " \"" + text.text + "\"";
            var sound = o.GetComponent<AudioSource>();
            if (sound && sound.isPlaying) line += " playing";
            output.WriteLine(line);
        }
    }

    static void Menu() => new GameObject("Menu").AddComponent<ControllerScript>();

    static void Credits() => new GameObject("Credits").AddComponent<ControllerScript>();

    // Two rooms 4.7 wide side by side, ground on layer 8, and a second floor 3.26 up in the
    // second room.
    static void Level()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().Play();
        // The edges belong to the camera at plus and minus 2.35, half a room's width, so they move
        // with it: Box adds the offset to the camera's current position.
        foreach (var side in new[] { -2.35f, 2.35f })
        {
            var edge = camera.AddComponent<BoxCollider2D>();
            edge.size = new Vector2(.1f, 4);
            edge.offset = new Vector2(side, 0);
        }
        // Centred at 2.35 and 9.4 wide, the ground spans -2.35 to 7.05 across both rooms, with its
        // top at -1. Layer 8 is the one picked by the player's mask 1 << 8 = 256.
        Box("Ground", 2.35f, -1.5f, 9.4f, 1).layer = 8;
        // This floor spans x 2.35 to 7.05, the second room only, with its top at 2.26, which is
        // 3.26 above the ground's top.
        Box("Floor2", 4.7f, 1.76f, 4.7f, 1).layer = 8;

        var wave = Box("Wave", 0, 0, .1f, .1f, true);
        wave.tag = "Wave";
        Look(wave, "Wave");
        // The WaveShot's sprite field points at its own object, so Instantiate redirects it to
        // each copy and turns the copy active. The template itself stays inactive.
        wave.AddComponent<WaveShot>().sprite = wave;
        wave.SetActive(false);

        var player = Box("Player", -1.5f, -1, .2f, .3f);
        player.tag = "Player";
        // Offsetting the .3-tall box by .15 puts its bottom at the player's position, so at y -1
        // the player stands on the ground's top.
        player.GetComponent<BoxCollider2D>().offset = new Vector2(0, .15f);
        Look(player, "Player");
        var ground = player.AddComponent<DetecGround>();
        ground.layers = 1 << 8;
        var control = player.AddComponent<charControl>();
        // charControl adds this number to its input names: Horizontal1, Jump1 and Fire1.
        control.player = 1;
        control.detecGround = ground;
        control.wave = wave;
        camera.AddComponent<CameraLogic>().player = player;

        var item = Box("Item1", -.5f, -.8f, .2f, .2f, true);
        item.tag = "Item1";
        Look(item, "Item");
        var door = Box("Door1", 1.5f, -.5f, .2f, 1);
        Look(door, "DoorClosed");
        // The .6-wide trigger reaches .2 past each side of the .2-wide door.
        var doorDisable = Box("Door1Trigger", 1.5f, -.5f, .6f, 1, true).AddComponent<DoorDisable>();
        doorDisable.pai = door;
        // The tests expect door 1 to open for Item1 and to stay shut for an item tagged Item2.
        doorDisable.doorNumber = 1;
        doorDisable.OpenDoorSprite = Blank("DoorOpen");

        var enemy = Box("Enemy", 4.7f, -.9f, .3f, .3f);
        var enemyScript = enemy.AddComponent<EnemyScript>();
        enemyScript.enemy = enemy;
        enemyScript.deathFrequency = 2;
        enemyScript.spriteRenderer = Look(enemy, "Enemy");
        enemyScript.qtdWaveShow = enemy.AddComponent<Text>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<HitEnemy>();
        Box("EnemyArea", 4.7f, -.5f, 2, 1, true).AddComponent<EnemyPatrolScript>().enemy = enemyScript;

        // The landing has only a Transform, so it is a destination for the stairs and not a
        // surface.
        var landing = new GameObject("StairsTop");
        landing.transform.position = new Vector3(6.5f, 2.51f);
        var stairs = Box("Stairs", 6.5f, -.5f, .4f, 1, true).AddComponent<Stairs>();
        stairs.destino = landing.transform;
        stairs.camera = camera;
        stairs.direction = "Up";

        // The .5-tall trigger spans y 2.25 to 2.75, so a player standing on the second floor at
        // 2.26 overlaps it.
        var victory = Box("Victory", 4, 2.5f, .4f, .5f, true);
        victory.AddComponent<AudioSource>();
        victory.AddComponent<VictoryScript>();
    }

    /// <summary>
    /// The box is centred on (x, y) with z 0 and is solid unless trigger is set.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y);
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return o;
    }

    // Blank placeholder art, named.
    static Sprite Blank(string name) => new Sprite { name = name, texture = new Texture2D(1, 1) };

    static SpriteRenderer Look(GameObject o, string sprite)
    {
        var look = o.AddComponent<SpriteRenderer>();
        look.sprite = Blank(sprite);
        return look;
    }
}
