/*
 * Holds only a health value, which the tests expect arrow hits on bots to lower.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public int health = 100;
}
