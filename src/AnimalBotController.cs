/*
 * Holds an animal's spine and health; GetHit subtracts damage with no floor.
 */
using UnityEngine;

public class AnimalBotController : MonoBehaviour {
    public Transform spine;
    public int health = 100;

    public void GetHit(int damage) {
        health -= damage;
    }
}
