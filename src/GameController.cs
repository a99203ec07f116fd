/*
 * Holds the player's data and the build saver, counts looted items by type, adds XP, and writes
 * the counts to items.txt as "type count" lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour {
    private static GameController _instance;
    public PlayerData playerData;
    public BuildSaver buildsaver;

    public static GameController Instance => _instance == null ? _instance = FindObjectOfType<GameController>() : _instance;

    public void LootTheItem(string type) {
        // A new type leaves count at 0, so its first loot stores 1.
        playerData.items.TryGetValue(type, out int count);
        playerData.items[type] = count + 1;
    }

    public void PlayerXPAdd(int xp) {
        playerData.xp += xp;
    }

    public void SaveAllItems() {
        File.WriteAllLines(Application.persistentDataPath + "/items.txt", playerData.items.Select(i => i.Key + " " + i.Value));
    }
}
