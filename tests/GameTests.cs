/*
 * Plays the example's scenes through Engine.Load and hand-stepped frames, then checks positions,
 * active flags, sprites, sounds, logs and scene changes. Play resets held axes, installs
 * Program.Scenes, loads a scene and hands back its player, if any. Find looks objects up by name,
 * Steps and Press advance frames, and Place moves an object directly. Each Engine.Step is .02 s,
 * so the timings in the tests are frame counts times .02. The last two tests drive FadeScript on a
 * 3 by 3 texture and read which pixels have alpha 0.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in keeps its scene in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes, joined as the program joins them.
public class GameTests
{
    static GameObject Play(int scene = 1)
    {
        // Axes are cleared so that none leak in from an earlier test. Pressed names need no reset,
        // because every Step clears them.
        Input.axes.Clear();
        Engine.scenes = Program.Scenes;
        Engine.Load(scene);
        return Engine.objects.FirstOrDefault(o => o.name == "Player");
    }

    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    static void Steps(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    static void Press(string name)
    {
        Input.pressed.Add(name);
        // The name counts for this one step only, since Step clears Input.pressed at its end.
        Engine.Step();
    }

    static void Place(GameObject o, float x, float y) => o.transform.position = new Vector3(x, y);

    [Fact]
    public void MenuButtonsLoadTheirScenesAndQuitEnds()
    {
        var output = new StringWriter();
        // The first run prints the menu, the credits and the menu again. Quit then ends the run
        // before StartGame is read and without another print. Run only checks Engine.quit and
        // never resets it, so the test resets it by hand. The second run's Load(0) prints scene 0
        // before StartGame leads to scene 1.
        Program.Run(new StringReader("GoToCredits\nGoBack\nQuit\nStartGame\n"), output);
        Engine.quit = false;
        Program.Run(new StringReader("StartGame\n"), output);
        var scenes = output.ToString().Split('\n').Where(line => line.StartsWith("scene"));
        Assert.Equal(new[] { "scene 0", "scene 2", "scene 0", "scene 0", "scene 1" }, scenes);
    }

    [Fact]
    public void TouchingARoomEdgePansTheCameraOnce()
    {
        var player = Play();
        var camera = Find("Main Camera").transform;
        // At x 2.25 the player's box, plus or minus .1, reaches 2.35 and touches the camera's
        // right edge, which spans 2.30 to 2.40. One step pans the camera a room's width, to 4.7,
        // and the player is expected .4 further right, at 2.65.
        Place(player, 2.25f, -1);
        Engine.Step();
        Assert.Equal(4.7f, camera.position.x);
        Assert.Equal(2.65f, player.transform.position.x, 3);
        Engine.Step();
        // At x 7 the player overlaps the new right edge at 4.7 + 2.35 = 7.05, yet the camera is
        // expected to stay at 4.7 and the player not to move.
        Place(player, 7, -1);
        Engine.Step();
        Assert.Equal(4.7f, camera.position.x);
        Assert.Equal(7f, player.transform.position.x, 3);
        // Spanning 2.35 to 2.55, the player touches the left edge at 4.7 - 2.35. The camera goes
        // back to 0 and the player .4 the other way, to 2.05.
        Place(player, 2.45f, -1);
        Engine.Step();
        Assert.Equal(0f, camera.position.x);
        Assert.Equal(2.05f, player.transform.position.x, 3);
    }

    [Fact]
    public void TheLevelRestartsTwoSecondsAfterThePlayerIsGone()
    {
        var player = Play();
        var camera = Find("Main Camera");
        var log = new StringWriter();
        System.Console.SetError(log);
        Object.Destroy(player);
        // 100 steps make two seconds. The old scene is still loaded, with one "reload" logged. The
        // next step loads the level again, and Load marks the old camera destroyed, so it converts
        // to false.
        Steps(100);
        Assert.True(camera);
        Assert.Single(log.ToString().Split('\n'), line => line == "reload");
        Engine.Step();
        Assert.False(camera);
        Assert.True(Find("Player"));
    }

    [Fact]
    public void TheAxisWalksAndJumpLiftsFromTheGround()
    {
        var player = Play();
        // At speed .03 a step, ten steps move the player from -1.5 to -1.2.
        Input.axes["Horizontal1"] = 1;
        Steps(10);
        Input.axes.Clear();
        Assert.Equal(-1.2f, player.transform.position.x, 3);
        // The jump sets the vertical velocity to .1, and gravity takes .005 a step, so over five
        // steps the player rises .095 + .09 + .085 + .08 + .075 = .425.
        Press("Jump1");
        Steps(5);
        Assert.True(player.transform.position.y > -.9f);
    }

    [Fact]
    public void NoJumpInMidAir()
    {
        var player = Play();
        // Placed 1 above the ground's top, the player is in the air, so Jump1 has no effect and
        // the player only falls.
        Place(player, -1.5f, 0);
        Press("Jump1");
        Steps(5);
        Assert.True(player.transform.position.y < 0);
    }

    [Fact]
    public void FireSendsAGrowingWaveTheWayThePlayerFaces()
    {
        Play();
        Input.axes["Horizontal1"] = -1;
        // One step with the axis at -1 turns the player left, so the next wave should head left
        // and be flipped.
        Engine.Step();
        Input.axes.Clear();
        Press("Fire1");
        Engine.Step();
        // The template stays inactive, so the fired copy is the only active object tagged Wave.
        var wave = Engine.objects.Single(o => o.tag == "Wave" && o.activeSelf);
        var (x, width) = (wave.transform.position.x, wave.transform.localScale.x);
        Engine.Step();
        // Between two steps the wave moves 1/80 = .0125 to the left, and its width grows.
        Assert.Equal(x - 1 / 80f, wave.transform.position.x, 4);
        Assert.True(wave.transform.localScale.x > width);
        Assert.True(wave.GetComponent<SpriteRenderer>().flipX);
        // After 500 more steps, 10 s, the wave is destroyed, so it converts to false.
        Steps(500);
        Assert.False(wave);
    }

    [Fact]
    public void TheItemOpensItsDoor()
    {
        var player = Play();
        var (item, door) = (Find("Item1"), Find("Door1"));
        Input.axes["Horizontal1"] = 1;
        // Walking right from -1.5, the player's box meets the item's once x reaches -.7, after 27
        // steps.
        Steps(30);
        Assert.Contains(item, player.GetComponent<charControl>().array);
        Assert.False(item.activeSelf);
        // 70 more steps carry the player to x 1.5, through the door trigger that spans 1.2 to 1.8.
        Steps(70);
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("DoorOpen", door.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AnotherItemLeavesTheDoorShut()
    {
        Play();
        // charControl still collects the item, since its tag starts with "Item", but the door is
        // expected to stay shut.
        Find("Item1").tag = "Item2";
        Input.axes["Horizontal1"] = 1;
        Steps(100);
        var door = Find("Door1");
        Assert.True(door.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("DoorClosed", door.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheEnemyPatrolsAndChasesThePlayerInItsArea()
    {
        var player = Play();
        var enemy = Find("Enemy");
        var script = enemy.GetComponent<EnemyScript>();
        int frames = 0;
        // The loop steps until the patrol turns back, at most 500 times. The turn is expected
        // between 3 and 9.1 seconds.
        for (; script.velocityX > 0 && frames < 500; frames++) Engine.Step();
        Assert.Equal(-.001f, script.velocityX);
        Assert.InRange(frames * .02f, 3f, 9.1f);
        Engine.Step();
        Assert.True(script.spriteRenderer.flipX);
        Place(player, enemy.transform.position.x - .5f, -1);
        Steps(55);
        Assert.Equal(-.005f, script.velocityX);
        // At x 3 the player is outside EnemyArea, which spans 3.7 to 5.7, so the enemy returns to
        // patrolling right at .001.
        Place(player, 3, -1);
        Engine.Step();
        Assert.Equal(.001f, script.velocityX);
    }

    [Fact]
    public void ExactlyDeathFrequencyWavesKillTheEnemy()
    {
        var player = Play();
        var enemy = Find("Enemy");
        var counter = enemy.GetComponent<Text>();
        // The player starts facing right, so from 3.5 both waves head toward the enemy.
        Place(player, 3.5f, -1);
        Press("Fire1");
        Press("Fire1");
        var shown = new HashSet<string>();
        // Stepping stops as soon as the enemy is gone. The set keeps each counter text once, so
        // sorting it checks which values appeared and not how often.
        for (int i = 0; i < 300 && enemy; i++)
        {
            Engine.Step();
            shown.Add(counter.text);
        }
        Assert.Equal(new[] { "2", "1", "0" }, shown.OrderByDescending(text => text));
        Assert.False(enemy);
    }

    [Fact]
    public void TooManyWavesMakeTheEnemyImmuneUntilAllLeave()
    {
        var player = Play();
        var enemy = Find("Enemy");
        Place(player, 3.5f, -1);
        // Three waves are one more than deathFrequency 2.
        Press("Fire1");
        Press("Fire1");
        Press("Fire1");
        Steps(300);
        Assert.True(enemy);
        Press("Fire1");
        Press("Fire1");
        Steps(300);
        Assert.False(enemy);
    }

    [Fact]
    public void TheEnemyRoarsAtStartAndEveryTwoToTwentySeconds()
    {
        Play();
        var roar = Find("Enemy").GetComponent<AudioSource>();
        // The roar must stay silent for 1 + 98 = 99 steps, 1.98 s, and sound again by step 1002,
        // just past 20 s.
        Engine.Step();
        Assert.True(roar.isPlaying);
        roar.Pause();
        Steps(98);
        Assert.False(roar.isPlaying);
        Steps(903);
        Assert.True(roar.isPlaying);
    }

    [Fact]
    public void TouchingTheEnemyDestroysThePlayer()
    {
        var player = Play();
        // The boxes overlap, with the player at y -1 to -.7 and the enemy at -1.05 to -.75, so one
        // step is expected to destroy the player.
        Place(player, Find("Enemy").transform.position.x, -1);
        Engine.Step();
        Assert.False(player);
    }

    [Fact]
    public void PushingDownInTheStairsTakesThePlayerAndCameraUp()
    {
        var player = Play();
        var camera = Find("Main Camera").transform;
        // At 6.5 the player is inside the stairs trigger. After 30 steps of pushing down it is
        // still on the ground. The 31st step puts it on the second floor's top, 2.26, with the
        // camera 3.26 up.
        Place(player, 6.5f, -1);
        Input.axes["Vertical1"] = -1;
        Steps(30);
        Assert.Equal(-1f, player.transform.position.y);
        Engine.Step();
        Assert.Equal(2.26f, player.transform.position.y, 3);
        Assert.Equal(3.26f, camera.position.y, 3);
    }

    [Fact]
    public void ALighterPushTakesNoStairs()
    {
        var player = Play();
        Place(player, 6.5f, -1);
        Input.axes["Vertical1"] = -.4f;
        Steps(40);
        Assert.Equal(-1f, player.transform.position.y);
    }

    [Fact]
    public void TheVictorySpotPlaysItsMusicAndQRemovesThePlayer()
    {
        var player = Play();
        // At (4, 2.26) the player stands on the second floor and overlaps the victory trigger.
        Place(player, 4, 2.26f);
        Engine.Step();
        Assert.False(Find("Main Camera").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("Victory").GetComponent<AudioSource>().isPlaying);
        // GetKeyDown(KeyCode.Q) looks for "Q" among the pressed names.
        Press("Q");
        Assert.False(player);
    }

    static (FadeScript, Texture2D) Fade(int size)
    {
        // The menu scene has no player. One step lets FadeScript start before the test calls it.
        Play(0);
        var texture = new Texture2D(size, size);
        var fade = new GameObject("Fade");
        fade.AddComponent<SpriteRenderer>().sprite = new Sprite { texture = texture };
        var script = fade.AddComponent<FadeScript>();
        Engine.Step();
        return (script, texture);
    }

    static List<(int, int)> Cleared(Texture2D texture) =>
        (from x in Enumerable.Range(0, texture.width) from y in Enumerable.Range(0, texture.height)
         where texture.GetPixel(x, y).a == 0 select (x, y)).ToList();

    [Fact]
    public void RandomFadeClearsOneRemainingPixelACall()
    {
        var (fade, texture) = Fade(3);
        // A 3 by 3 texture has 9 pixels, and each call must clear exactly one that wasn't cleared
        // yet.
        for (int i = 1; i <= 9; i++)
        {
            fade.RandomFade();
            Assert.Equal(i, Cleared(texture).Count);
        }
    }

    [Fact]
    public void FadeFromCornerClearsDiagonalsOnePixelAFrame()
    {
        var (fade, texture) = Fade(3);
        var order = new List<(int, int)>();
        for (int frame = 0; frame < 30 && !fade.fadeEnd; frame++)
        {
            // Two calls come in each frame, yet at most one new pixel may clear per frame. The
            // expected order walks the diagonals x + y = 0 to 4 from the corner, with x falling
            // within each diagonal.
            fade.FadefromCorner();
            fade.FadefromCorner();
            // Except keeps only pixels not seen before, so order records each pixel in the frame
            // it first cleared.
            order.AddRange(Cleared(texture).Except(order));
            Assert.True(order.Count <= frame + 1);
            Engine.Step();
        }
        Assert.True(fade.fadeEnd);
        Assert.Equal(new[] { (0, 0), (1, 0), (0, 1), (2, 0), (1, 1), (0, 2), (2, 1), (1, 2), (2, 2) }, order);
    }
}
