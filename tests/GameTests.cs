/*
 * xUnit tests of the DemoScene scene. The constructor calls Load, so each test starts from a fresh
 * scene, and parallel runs are turned off because the scene lives in static fields. Time passes
 * only through Play, and collisions are delivered by calling OnCollisionEnter directly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static DemoScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    public GameTests() => Load();
    static PlayerData player => game.playerData;
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f);

    [Fact]
    public void ShootAimsWhereTheCameraLooksAndReleasesTheArrow() {
        var bow = arrow.parentObject;
        var eye = Camera.main.transform;
        // A rock of radius 0.5 placed 5 along the camera's forward has its near surface at 4.5,
        // nearer than the deer at about 10, so the arrow is expected to aim at that point.
        new GameObject("Rock").AddComponent<Collider>().transform.position = eye.position + eye.forward * 5;
        var point = eye.position + eye.forward * 4.5f;
        arrow.Shoot();
        Near((point - arrow.transform.position).normalized, arrow.transform.forward);
        Assert.True(arrow.transform.parent == null && bow == null && arrow.coll.enabled && arrow.force.enabled && !arrow.rbody.isKinematic);
    }

    [Fact]
    public void ShootPastOnlyTheShooterKeepsTheBowsFacing() {
        // With the deer tagged Player, the ray meets only that object, and the arrow is expected
        // to keep the bow's unrotated forward, (0, 0, 1).
        animal.gameObject.tag = "Player";
        animal.gameObject.AddComponent<Rigidbody>();
        arrow.Shoot();
        Near(Vector3.forward, arrow.transform.forward);
    }

    [Fact]
    public void ArrowWaitsOutItsGraceThenHurtsAnimalsAndBotsSticksAndExpires() {
        // A hit right after Load is ignored; after 0.5 s the same hit is expected to take 10 to 19
        // health.
        arrow.OnCollisionEnter(new Collision(animal.gameObject));
        Assert.False(arrow.hasHit);
        Play(0.5f);
        arrow.OnCollisionEnter(new Collision(animal.gameObject));
        Assert.InRange(animal.health, 81, 90);
        Assert.Same(animal.spine, arrow.transform.parent);
        Assert.True(!arrow.coll.enabled && !arrow.force.enabled && arrow.rbody.isKinematic);
        var bot = new GameObject("Bot") { tag = "bot" };
        var target = bot.AddComponent<Player>();
        arrow.OnCollisionEnter(new Collision(bot));
        Assert.InRange(target.health, 81, 90);
        var rock = new GameObject("Rock");
        arrow.OnCollisionEnter(new Collision(rock));
        Assert.Same(rock.transform, arrow.transform.parent);
        // With destroyTimer at 1, the arrow is expected to be alive after 3 frames (0.75 s) and
        // gone after 5 (1.25 s).
        arrow.destroyTimer = 1;
        Play(0.75f);
        Assert.False(arrow == null);
        Play(0.5f);
        Assert.True(arrow == null);
    }

    [Fact]
    public void SunTurnsAQuarterDayToHalfLight() {
        // After 36 frames the sun is expected at z 90 degrees with half intensity, a grey light
        // that also sets the ambient colour, and an exposure of 0.575.
        Play(9);
        Assert.Equal(90, sun.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(0.5f, sun.sun.intensity);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), sun.sun.color);
        Assert.Equal(sun.sun.color, RenderSettings.ambientLight);
        Assert.Equal(0.575f, sun.skybox.GetFloat("_Exposure"), 3);
    }

    [Fact]
    public void AutosaveFillsItsBarAndWritesTheGame() {
        // Reading persistentDataPath recreates the folder, so the saves below can still write.
        Directory.Delete(Application.persistentDataPath, true);
        saver.timeToSave = 2;
        game.LootTheItem("Stone");
        // After 2 s the indicator shows; at 2.5 s the bar is half full, and at 3 s the indicator
        // is hidden and the bar full.
        Play(2);
        Assert.True(saver.indicator.activeSelf);
        Play(0.5f);
        Assert.Equal(0.5f, saver.fillArea.fillAmount);
        Play(0.5f);
        Assert.False(saver.indicator.activeSelf);
        Assert.Equal(1, saver.fillArea.fillAmount);
        Assert.Equal("Stone 1\n", File.ReadAllText(Application.persistentDataPath + "/items.txt"));
        Assert.StartsWith("Palm (6.00, 0.00, 4.00)", File.ReadAllText(Application.persistentDataPath + "/builds.txt"));
    }

    [Fact]
    public void SaverSurvivesSaveErrorsAndIsFoundOrMade() {
        // A null playerData makes writing the items throw; the saver is still expected to fill its
        // bar within 1.5 s.
        game.playerData = null;
        saver.timeToSave = 1;
        saver.timeNeedToLoad = 0.5f;
        Play(1.5f);
        Assert.Equal(1, saver.fillArea.fillAmount);
        Assert.Same(saver, Saver.Instance);
        // With the scene cleared, Instance finds no saver and is expected to make an object named
        // AutoSaver.
        Engine.Clear();
        Assert.Equal("AutoSaver", Saver.Instance.gameObject.name);
    }

    [Fact]
    public void ChoppingDropsCoconutsOnceAndFellsTheTreeForLootAndXP() {
        var coconuts = Engine.objects.Where(o => o.name == "Coconut(Clone)");
        // One frame runs first so that every component's Start has run before chopping.
        Play(0.25f);
        for (int health = 4; health >= 0; --health) {
            palm.chopSound.isPlaying = false;
            palm.ChangeHealth(-1);
            // Health runs from 4 to 0 over the chops, so the bar shows 0.8 down to 0. Coconuts
            // drop once, three of them, when health reaches 2.
            Assert.Equal(health / 5f, player.barHPobj.fill.fillAmount);
            Assert.True(player.barHPobj.gameObject.activeSelf && palm.chopSound.isPlaying);
            Assert.Equal(health > 2 ? 0 : 3, coconuts.Count());
        }
        Assert.All(coconuts, c => Assert.True(Vector3.Distance(palm.transform.position, c.transform.position) < 1.5f));
        var body = palm.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Near(palm.transform.forward, body.velocity.normalized);
        // The palm is still there after 7 frames (1.75 s) and gone after 9 (2.25 s), leaving 10
        // XP, only the campfire among the builds, and 1 to 30 wood.
        Play(1.75f);
        Assert.False(palm == null);
        Play(0.5f);
        Assert.True(palm == null);
        Assert.Equal(10, player.xp);
        Assert.Equal("Campfire", Assert.Single(game.buildsaver.builds).name);
        Assert.InRange(player.items["Wood"], 1, 30);
    }

    [Fact]
    public void HealthBarHidesFiveSecondsAfterTheLastHit() {
        Play(0.25f);
        palm.ChangeHealth(-1);
        // Hits land at 0.25 s and 3.25 s; the bar is expected to still show 4.75 s after the last
        // hit and to be hidden by 5.25 s.
        Play(3);
        palm.ChangeHealth(-1);
        Play(4.75f);
        Assert.True(player.barHPobj.gameObject.activeSelf);
        Play(0.5f);
        Assert.False(player.barHPobj.gameObject.activeSelf);
    }

    [Fact]
    public void WaterSourceKeepsItsHealthAndOnlyLoots() {
        Play(0.25f);
        // The pond keeps its health of 5 and gives 1 to 30 water.
        water.ChangeHealth(-1);
        Assert.Equal(5, water.treeHealth);
        Assert.InRange(player.items["Water"], 1, 30);
    }
}
