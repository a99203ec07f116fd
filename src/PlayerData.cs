/*
 * Plain data: the player's health bar, XP total and item counts by type.
 */
using System.Collections.Generic;

public class PlayerData {
    public HealthBar barHPobj;
    public int xp;
    public Dictionary<string, int> items = new Dictionary<string, int>();
}
