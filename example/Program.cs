/*
 * Plays the demo once and prints the state after each step: 9 s of sunlight, an arrow shot and its
 * hit on the deer, five chops on the palm, drawing water and the autosave. Play runs 21.75 s in
 * total, past the saver's 20 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using static DemoScene;

void Print(string line) => Console.WriteLine(line);

Load();
Play(9);
Print($"Sun turned to {sun.transform.rotation.eulerAngles}: intensity {sun.sun.intensity}, ambient {RenderSettings.ambientLight}, exposure {sun.skybox.GetFloat("_Exposure"):F3}");

arrow.Shoot();
Print($"Arrow shot: facing {arrow.transform.forward}, parent {arrow.transform.parent?.gameObject.name ?? "none"}");
// Half a second passes before the hit is delivered, because the tests expect a hit with no play
// before it to be ignored.
Play(0.5f);
arrow.OnCollisionEnter(new Collision(animal.gameObject));
Print($"Arrow stuck in {arrow.transform.parent.gameObject.name}; deer health {animal.health}");

for (int i = 0; i < 5; ++i) {
    palm.ChangeHealth(-1);
    var coconuts = Engine.objects.Where(o => o.name == "Coconut(Clone)").Select(o => o.transform.position);
    Print($"Chop: palm health {palm.treeHealth}, bar {game.playerData.barHPobj.fill.fillAmount:F2}, coconuts at {string.Join(" ", coconuts)}");
}
Play(2.25f);
water.ChangeHealth(-1);
Print($"Palm removed: {palm == null}; XP {game.playerData.xp}; builds left {game.buildsaver.builds.Count}; water drawn: pond health {water.treeHealth}");

Play(10);
Print($"Autosaved at 20 s: bar {saver.fillArea.fillAmount}, items and builds:");
foreach (var file in new[] { "/items.txt", "/builds.txt" })
    Print(file + ": " + File.ReadAllText(Application.persistentDataPath + file).Trim().Replace("\n", "; "));
