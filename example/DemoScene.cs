/*
 * Builds the demo scene in code and keeps its main components in static fields for the example and
 * the tests. Load clears the engine and creates each object with Make, then wires references and
 * sets starting values. Play advances time in frames of 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;

// The scene that Unity would load, set up as its inspector would.
public static class DemoScene {
    public static GameController game;
    public static Saver saver;
    public static DayNightSurvival sun;
    public static AnimalBotController animal;
    public static Arrow arrow;
    public static TreeController palm, water;

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged") {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    public static void Play(float seconds) {
        // Runs one frame per started quarter second: Play(9) runs 36 frames, and Play(0.3f) runs
        // 2, so 0.5 s pass.
        for (float t = 0; t < seconds; t += 0.25f) Engine.Frame(0.25f);
    }

    public static void Load() {
        // Clearing first lets each test call Load again and start from an empty scene.
        Engine.Clear();
        var ui = Make("Canvas");
        game = Make("GameController").AddComponent<GameController>();
        game.playerData = new PlayerData { barHPobj = ui.AddComponent<HealthBar>() };
        game.playerData.barHPobj.fill = ui.AddComponent<Image>();
        game.buildsaver = game.gameObject.AddComponent<BuildSaver>();

        saver = game.gameObject.AddComponent<Saver>();
        saver.fillArea = Make("SaveBar").AddComponent<Image>();
        saver.indicator = Make("SaveIndicator");
        saver.indicator.SetActive(false);
        saver.isSaving = true;
        saver.timeToSave = 20;

        var light = Make("Sun", 0, 50);
        light.transform.rotation = Quaternion.Euler(50, 330, 0);
        sun = light.AddComponent<DayNightSurvival>();
        sun.sun = light.AddComponent<Light>();
        sun.skybox = new Material();

        var deer = Make("Deer", 0, 1, 10, "Animal");
        deer.AddComponent<Collider>();
        animal = deer.AddComponent<AnimalBotController>();
        animal.spine = Make("Spine", 0, 1.3f, 10).transform;
        // The parent setter keeps world positions, so the spine stays at (0, 1.3, 10) under the
        // deer.
        animal.spine.parent = deer.transform;

        // The camera sits at eye height and looks at the deer's centre, so a ray along its forward
        // passes through the deer's collider.
        Make("Camera", 0, 1.6f, 0, "MainCamera").AddComponent<Camera>().transform.LookAt(deer.transform.position);
        var shaft = Make("Arrow", 0.3f, 1.4f, 0.9f);
        // The arrow becomes the bow's child at its own world position, 0.4 ahead of the bow along
        // z.
        shaft.transform.parent = Make("Bow", 0.3f, 1.4f, 0.5f).transform;
        shaft.AddComponent<Collider>().enabled = false;
        shaft.AddComponent<Rigidbody>().isKinematic = true;
        shaft.AddComponent<ConstantForce>().enabled = false;
        arrow = shaft.AddComponent<Arrow>();

        var tree = Make("Palm", 6, 0, 4);
        // Turned 90 degrees about y, the palm's forward is (1, 0, 0).
        tree.transform.rotation = Quaternion.Euler(0, 90, 0);
        tree.AddComponent<Rigidbody>();
        palm = tree.AddComponent<TreeController>();
        palm.destroyImmediately = false;
        palm.timeToLive = 2;
        palm.coconut = Make("Coconut");
        palm.chopSound = tree.AddComponent<AudioSource>();
        palm.loot = new CraftingRecipe { ingredients = { new CraftingIngredient { type = "Wood", count = 30 } } };
        game.buildsaver.builds.Add(tree);
        game.buildsaver.builds.Add(Make("Campfire", 2, 0, 3));

        water = Make("Pond", -6, 0, 4).AddComponent<TreeController>();
        water.isWater = true;
        water.loot = new CraftingRecipe { ingredients = { new CraftingIngredient { type = "Water", count = 30 } } };
    }
}
