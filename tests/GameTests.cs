using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Gathers console output, and so every Debug.Log line, for the Contains checks; xUnit makes a
    /// new instance, and so an empty log, for each test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        // Setup clears the build settings before refilling them, so running it again for every
        // test still leaves the same three scenes.
        Scenes.Setup();
    }

    // Starts the scene afresh, with nothing kept from an earlier test, and plays its first frame.
    static void Load(int scene)
    {
        // Destroys every root, DontDestroyOnLoad ones included, which a scene change in
        // Engine.Frame would spare; the requested scene is then built at the start of the single
        // frame played.
        foreach (var root in Engine.Roots.ToArray())
            Object.Destroy(root);
        Engine.QuitAsked = false;
        SceneManager.LoadScene(scene);
        Play(1);
    }

    // Each frame is 0.1 s, and the player walks one unit a frame.
    static void Play(int frames, params KeyCode[] keys)
    {
        for (var frame = 0; frame < frames; frame++)
            Engine.Frame(0.1f, keys);
    }

    static GameObject Root(string name, int index = 0)
    {
        // Roots are listed in creation order, so index 0 is the first root of that name the scene
        // made; prefabs sit under the Prefabs root and never match. Asking past the last match
        // throws.
        return Engine.Roots.FindAll(root => root.name == name)[index];
    }

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void StartPadLoadsTheGatheringLevelAfterFiveSecondsAndResetsWhenLeftEarly()
    {
        Load(0);
        // Seven W frames leave the player at z 7, inside the start pad's trigger, since |7 − 8| <
        // (1 + 3) / 2 and |4 − 0| < (8 + 2) / 2; the bar then takes 50 frames, 5 s, to reach full
        // width.
        Play(7, KeyCode.W);
        Play(50);
        Assert.Equal(1f, Root("StartPad").transform.GetChild(0).localScale.x, 4);
        Assert.Equal(0, Scene);
        // The load that was asked for is carried out only at the start of a later frame, so the
        // scene changes within these two.
        Play(2);
        Assert.Equal(1, Scene);

        Load(0);
        Play(7, KeyCode.W);
        Play(20);
        // Walking back out before the 5 s are up must put the bar back to no width and keep the
        // menu.
        Play(3, KeyCode.W);
        Play(50);
        var bar = Root("StartPad").transform.GetChild(0).localScale;
        Assert.Equal((0f, 1f, 0.2f), (bar.x, bar.y, bar.z));
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void QuitPadAsksToQuitAfterFiveSecondsAndNotWhenLeftEarly()
    {
        Load(0);
        // Nine S frames bring the player into the quit pad at z −8; the quit is asked on the 51st
        // frame after that, not before.
        Play(9, KeyCode.S);
        Play(50);
        Assert.False(Engine.QuitAsked);
        Play(1);
        Assert.True(Engine.QuitAsked);

        Load(0);
        Play(9, KeyCode.S);
        Play(20);
        Play(3, KeyCode.W);
        Play(50);
        Assert.False(Engine.QuitAsked);
        Assert.Equal(0f, Root("QuitPad").transform.GetChild(0).localScale.x);
    }

    [Fact]
    public void MenuSignsStartQuitOrDoNothing()
    {
        Load(0);
        // Six D frames put the start sign at x 6 ahead of the player; the scene it asks for loads
        // within the next two frames.
        Play(6, KeyCode.D);
        Play(2);
        Assert.Equal(1, Scene);

        Load(0);
        Play(6, KeyCode.A);
        Play(1);
        Assert.True(Engine.QuitAsked);

        Load(0);
        // These frames leave the options sign, on layer 9, ahead; it must neither start nor quit,
        // and the player ends at z 5.
        Play(4, KeyCode.W);
        Play(6, KeyCode.D);
        Play(2);
        Assert.Equal(5f, Root("Player").transform.position.z);
        Assert.Equal(0, Scene);
        Assert.False(Engine.QuitAsked);
    }

    [Fact]
    public void OneGameManagerLivesAcrossScenesAndTheLastLevelEndsTheGame()
    {
        Load(0);
        var first = GameManager.instance;
        // The static instance must be the same object after the change to scene 1.
        SceneManager.LoadScene(1);
        Play(1);
        Assert.True(first != null && GameManager.instance == first);

        // The copy takes the prefab's own active flag and has no parent, so it is active in the
        // hierarchy and wakes on the next frame, when it must be destroyed; a destroyed object
        // compares equal to null.
        var second = Object.Instantiate(Root("Prefabs").transform.Find("GameManager").gameObject);
        Play(1);
        Assert.True(second == null && GameManager.instance == first);

        SceneManager.LoadScene(2);
        Play(1);
        // Called in the last build index, NextLevel logs Game Ended and the scene stays 2.
        GameManager.instance.NextLevel();
        Play(1);
        Assert.Contains("Game Ended", log.ToString());
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void WalkingTurnsAndMovesThePlayerAndTheCameraFollows()
    {
        Load(1);
        var player = Root("PlayerModel").transform;
        var animator = player.gameObject.GetComponent<Animator>();
        // Three D frames turn the player to face +X (forward.x 1) while moving it to x 2, z 1.
        Play(3, KeyCode.D);
        Assert.Equal(1f, player.forward.x, 4);
        Assert.Equal(2f, player.position.x, 4);
        Assert.Equal(1f, player.position.z, 4);
        Assert.True(animator.GetBool("IsWalking"));
        var camera = Root("Camera").transform;
        Assert.Equal(1.25f, camera.position.x, 4);
        Assert.Equal(15f, camera.position.y, 4);
        // One frame with no key stops the walk animation.
        Play(1);
        Assert.False(animator.GetBool("IsWalking"));
        // Thirty idle frames let the camera settle at the player's x and at its z plus Zoffset, 1
        // + (−10) = −9, with its height kept at 15.
        Play(30);
        Assert.Equal(2f, camera.position.x, 4);
        Assert.Equal(15f, camera.position.y, 4);
        Assert.Equal(-9f, camera.position.z, 4);
    }

    [Fact]
    public void SpacePicksUpTheHighlightedItemAndReusesItsCopy()
    {
        Load(1);
        var player = Root("PlayerModel").GetComponent<PlayerScript>();
        var crate = Root("Crate").GetComponent<HarvestableItem>();
        // Already on the first frame the crate at z 3 is highlighted and the harvest prompt shows.
        Assert.True(crate.HarvestableActive.activeSelf && player.HarvestText.activeSelf);
        Play(1, KeyCode.Space);
        // Picking up puts a copy named Crate(Clone) under the holding spot and turns the source
        // crate to its harvested state.
        var held = player.HoldingSpot.transform.Find("Crate(Clone)");
        Assert.True(held.gameObject.activeSelf && crate.HarvestedState.activeSelf);
        Assert.False(crate.HarvestableActive.activeSelf || player.HarvestText.activeSelf);

        Play(4, KeyCode.S);
        Play(1, KeyCode.Space);
        Play(1, KeyCode.W);
        Play(1, KeyCode.Space);
        // Root index 1 is the second crate, at z 5; carrying it must reuse the same held copy
        // rather than make another.
        Assert.Same(Root("Crate", 1).GetComponent<HarvestableItem>(), player.currentHarvestable);
        Assert.Same(held, player.HoldingSpot.transform.GetChild(0));
        Assert.True(held.gameObject.activeSelf);

        Load(1);
        player = Root("PlayerModel").GetComponent<PlayerScript>();
        // One D frame turns away from the crates, so Space finds nothing to pick up and the drop
        // slot stays hidden.
        Play(1, KeyCode.D);
        Play(1, KeyCode.Space);
        Assert.Null(player.currentHarvestable);
        Assert.False(player.DropSlot.activeSelf);
    }

    [Fact]
    public void DropsOverTheDropSpotCountUntilTheQuotaIsMetThenTheNextLevelLoads()
    {
        Load(1);
        var player = Root("PlayerModel").GetComponent<PlayerScript>();
        // Removing the bucket entry leaves two crates as the whole quota.
        player.NeededItems.RemoveAt(1);
        Play(1, KeyCode.Space);
        Play(1);
        Play(1, KeyCode.Space);
        Assert.NotNull(player.currentHarvestable);

        Play(4, KeyCode.S);
        // Space over the drop spot drops the crate and logs the running total; with one crate of
        // two, no particles yet.
        Play(1, KeyCode.Space);
        Assert.Null(player.currentHarvestable);
        Assert.Contains("Adding: Crate Total:1", log.ToString());
        Assert.False(player.particles.activeSelf);

        Play(1, KeyCode.W);
        Play(1, KeyCode.Space);
        Play(1, KeyCode.S);
        Play(1, KeyCode.Space);
        // The second crate meets the quota: its log line gains the ++ prefix and the particles
        // show.
        Assert.Contains("++Adding: Crate Total:2", log.ToString());
        Assert.True(player.particles.activeSelf);
        // The next level is asked for 50 frames later and loads on the frame after.
        Play(50);
        Assert.Equal(1, Scene);
        Play(1);
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void TheBucketDropsOnlyOnceFilledAtTheWater()
    {
        Load(1);
        var player = Root("PlayerModel").GetComponent<PlayerScript>();
        Play(4, KeyCode.S);
        Play(1, KeyCode.D);
        Play(1, KeyCode.Space);
        Play(1);
        Play(1, KeyCode.Space);
        var bucket = player.HoldingSpot.transform.Find("Bucket(Clone)").gameObject.GetComponent<BucketFiller>();
        Assert.Same(Root("Bucket").GetComponent<HarvestableItem>(), player.currentHarvestable);
        // Carried empty, the bucket shows no water and the get-water prompt is up.
        Assert.False(bucket.Water.activeSelf);
        Assert.True(player.GetWaterText.activeSelf);

        // Seven A frames reach the water pool at x −8, a trigger on layer 15, which fills the
        // bucket and swaps the prompts.
        Play(7, KeyCode.A);
        Assert.True(bucket.IsFilled && bucket.Water.activeSelf && player.DropspotText.activeSelf);
        Assert.False(player.GetWaterText.activeSelf);

        // Back over the drop spot the filled bucket is counted, but the particles stay off while
        // the crates are still needed.
        Play(3, KeyCode.D);
        Play(1, KeyCode.Space);
        Assert.Null(player.currentHarvestable);
        Assert.Contains("Adding: Bucket Total:1", log.ToString());
        Assert.False(player.particles.activeSelf);
    }

    [Fact]
    public void LogsCarriedIntoTheCampfireFillItsSlotsAndTheLastLightsIt()
    {
        Load(2);
        var player = Root("PlayerModel").GetComponent<PlayerScript>();
        var campfire = Root("Campfire").GetComponent<CampfireController>();
        var slots = campfire.Wood.transform;
        // Space takes a log; six S frames walk into the campfire's trigger, and the idle frame
        // after fills the first slot.
        Play(1, KeyCode.Space);
        Play(6, KeyCode.S);
        Play(1);
        Assert.True(slots.GetChild(0).gameObject.activeSelf);
        Assert.Null(player.currentHarvestable);
        Assert.False(player.HoldingSpot.transform.Find("Log(Clone)").gameObject.activeSelf);

        // A trip without a log fills no slot.
        Play(3, KeyCode.W);
        Play(1);
        Play(3, KeyCode.S);
        Play(1);
        Assert.False(slots.GetChild(1).gameObject.activeSelf);

        // Each further log fills the next slot, and the third lights the fire.
        for (var slot = 1; slot <= 2; slot++)
        {
            Play(3, KeyCode.W);
            Play(1);
            Play(1, KeyCode.Space);
            Play(3, KeyCode.S);
            Play(1);
            Assert.True(slots.GetChild(slot).gameObject.activeSelf);
            Assert.Null(player.currentHarvestable);
        }
        Assert.True(campfire.Fire.activeSelf && campfire.EndParticles.activeSelf);
        // Game Ended is logged on the fiftieth frame after the last log, 5 s at 0.1 s a frame, and
        // not before.
        Play(49);
        Assert.DoesNotContain("Game Ended", log.ToString());
        Play(1);
        Assert.Contains("Game Ended", log.ToString());
    }
}
