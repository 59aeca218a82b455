// The host's part that the Unity engine would play: the project's layers and build settings, and
// each scene laid out in code with just what the scripts use. The player starts at (0, 4, 0)
// facing +Z, its pivot 4 units above the ground, and walks one unit a frame.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Setup()
    {
        Engine.LayerNames[11] = "Harvestable";
        Engine.LayerNames[12] = "DropLocation";
        Engine.BuildSettings.Clear();
        Engine.BuildSettings.AddRange(new Action[] { Menu, Gathering, Campfire });
    }

    // Start pad ahead (W), quit pad behind (S), the start sign (layer 8) right (D), the quit sign
    // (layer 10) left (A) and the options sign (layer 9) ahead and right (W, then D).
    static void Menu()
    {
        Begin();
        Player("Player").gameObject.AddComponent<MainMenuScript>();

        var start = Pad("StartPad", 8);
        start.AddComponent<StartGame>().loader = start.transform.GetChild(0).gameObject;
        var quit = Pad("QuitPad", -8);
        quit.AddComponent<QuitGame>().loader = quit.transform.GetChild(0).gameObject;

        Sign("StartSign", 8, 6, 0);
        Sign("OptionsSign", 9, 6, 5);
        Sign("QuitSign", 10, -6, 0);
    }

    // Two crates ahead (W), the drop spot behind (S), the bucket right of the drop spot (D) and
    // the water left of it (A).
    static void Gathering()
    {
        var prefabs = Begin();
        var player = Player("PlayerModel");

        var camera = Make("Camera", null, 0, 15, -10).AddComponent<CameraScript>();
        camera.PlayerObject = player.gameObject;
        camera.FollowSpeed = 5;
        camera.Zoffset = -10;

        var crate = Make("Crate", prefabs, 0, 0, 0);
        var bucket = Make("Bucket", prefabs, 0, 0, 0);
        Box(bucket, 1, 1, 1, false);
        var filler = bucket.AddComponent<BucketFiller>();
        filler.Water = Make("Water", bucket.transform, 0, 0.3f, 0);
        filler.DropSpotText = player.DropspotText;
        filler.FillWaterText = player.GetWaterText;

        var firstCrate = Item("Crate", 0, 3, crate);
        Item("Crate", 0, 5, crate);
        var bucketItem = Item("Bucket", 6, -3, bucket);
        bucketItem.gameObject.AddComponent<BucketController>();
        player.NeededItems.Add(new PlayerScript.HarvestableNeeded { HarvestableItem = firstCrate, Amount = 2 });
        player.NeededItems.Add(new PlayerScript.HarvestableNeeded { HarvestableItem = bucketItem, Amount = 1 });

        var water = Make("WaterPool", null, -8, 0, -3);
        water.layer = 15;
        Box(water, 4, 10, 4, true);

        var dropSpot = Make("DropSpot", null, 0, 0, -5);
        dropSpot.layer = 12;
        Box(dropSpot, 6, 0.2f, 6, false);
        dropSpot.AddComponent<DropLocation>().dropItem = firstCrate;
    }

    // Three logs in a row ahead (W) and the campfire behind (S).
    static void Campfire()
    {
        var prefabs = Begin();
        Player("PlayerModel");

        var log = Make("Log", prefabs, 0, 0, 0);
        for (var z = 2; z <= 6; z += 2)
            Item("Wood", 0, z, log);

        var campfire = Make("Campfire", null, 0, 0, -6);
        Box(campfire, 4, 10, 4, true);
        var controller = campfire.AddComponent<CampfireController>();
        controller.Wood = Make("Wood", campfire.transform, 0, 0, 0);
        for (var slot = 1; slot <= 3; slot++)
            Make("LogSlot" + slot, controller.Wood.transform, 0, 0, 0);
        controller.Fire = Make("Fire", campfire.transform, 0, 0.5f, 0);
        controller.EndParticles = Make("EndParticles", campfire.transform, 0, 2, 0);
    }

    // The prefabs' inactive root, with the GameManager prefab, and the scene's Loader.
    static Transform Begin()
    {
        var prefabs = Make("Prefabs", null, 0, 0, 0);
        prefabs.SetActive(false);
        var gameManager = Make("GameManager", prefabs.transform, 0, 0, 0);
        gameManager.AddComponent<GameManager>();
        Make("Loader", null, 0, 0, 0).AddComponent<Loader>().gameManager = gameManager;
        return prefabs.transform;
    }

    static PlayerScript Player(string name)
    {
        var player = Make(name, null, 0, 4, 0);
        Box(player, 1, 8, 1, false);
        var script = player.AddComponent<PlayerScript>();
        script.MovementSpeed = 10;
        script.RotationSpeed = 1;
        script.animator = player.AddComponent<Animator>();
        script.HoldingSpot = Make("HoldingSpot", player.transform, 0, 0, 1.5f);
        script.HarvestText = Make("HarvestText", null, 0, 0, 0);
        script.DropspotText = Make("DropspotText", null, 0, 0, 0);
        script.GetWaterText = Make("GetWaterText", null, 0, 0, 0);
        script.DropSlot = Make("DropSlot", null, 0, 0, 0);
        script.particles = Make("Particles", null, 0, 0, 0);
        script.particles.SetActive(false);
        return script;
    }

    // A pad on the ground with a trigger and a loader bar of no width.
    static GameObject Pad(string name, float z)
    {
        var pad = Make(name, null, 0, 0, z);
        Box(pad, 3, 2, 3, true);
        Make("LoaderBar", pad.transform, 0, 1, 0).transform.localScale = new Vector3(0, 1, 0.2f);
        return pad;
    }

    static void Sign(string name, int layer, float x, float z)
    {
        var sign = Make(name, null, x, 4, z);
        sign.layer = layer;
        Box(sign, 2, 8, 2, true);
    }

    // A harvestable on the ground, its collider on a child on the Harvestable layer.
    static HarvestableItem Item(string name, float x, float z, GameObject holdable)
    {
        var item = Make(name, null, x, 0, z).AddComponent<HarvestableItem>();
        item.Name = name;
        item.Holdable = holdable;
        item.HarvestableState = Make("HarvestableState", item.transform, 0, 0, 0);
        item.HarvestableActive = Make("HarvestableActive", item.transform, 0, 0, 0);
        item.HarvestableActive.SetActive(false);
        item.HarvestedState = Make("HarvestedState", item.transform, 0, 0, 0);
        item.HarvestedState.SetActive(false);
        item.MainCollider = Make("MainCollider", item.transform, 0, 0, 0);
        item.MainCollider.layer = 11;
        Box(item.MainCollider, 2, 2, 1, false);
        return item;
    }

    // A new object at an offset from its parent, or at that point when it has none.
    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.position = (parent == null ? new Vector3() : parent.position) + new Vector3(x, y, z);
        return made;
    }

    static void Box(GameObject target, float x, float y, float z, bool trigger)
    {
        var box = target.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
    }
}
