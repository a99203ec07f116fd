/*
 * Handles a choppable object. For water it gives loot right away. Otherwise it lowers health and
 * drives the shared HP bar held in GameController's player data. Each hit shows the bar for five
 * seconds, and Update hides it again when the timer runs out. When health reaches half, three
 * fruits drop once. When health reaches zero, DestroyTree starts once: it waits timeToLive, gives
 * loot and 10 XP, hides the bar, clears the build record and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class TreeController : MonoBehaviour {
    public int treeHealthMax = 5;
    public bool isWater = false;
    public int treeHealth;
    int buffhealth;
    public int speed = 8;
    public float timeToLive = 10f;
    public bool destroyImmediately = true;
    bool isAlive = true;
    public Object log;
    public Object coconut;
    bool hit = false;
	Rigidbody rbody;
    bool hasFruits = false;
	float timer;
	Vector3 position;
    public CraftingRecipe loot;
    public AudioSource chopSound;

    void Start() {
        rbody = transform.GetComponent<Rigidbody>();
        if (rbody != null)
        {
            rbody.isKinematic = true;
        }
        if (destroyImmediately)
        {
            // With no delay, DestroyTree runs without the timeToLive wait and no fall force is
            // applied.
            timeToLive = 0f;
        }
        treeHealth = treeHealthMax;
        hasFruits = coconut != null;
        gameObject.tag = "Tree";
    }

    public void ChangeHealth(int amount) {
        if (isWater)
        {
            TakeLoot();
        }
        else
        {
            // The amount is added, so a chop must pass a negative value.
            treeHealth += amount;
            UpdateHealth();
            if(chopSound != null)
            {
                chopSound.Play();
            }
        }
    }

    void Update() {
        if (hit)
        {
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                GameController.Instance.playerData.barHPobj.gameObject.SetActive(false);
                hit = false;
            }
        }
    }

    void UpdateHealth() {
        GameController.Instance.playerData.barHPobj.gameObject.SetActive(true);
        GameController.Instance.playerData.barHPobj.SetCurrent(treeHealth);
        GameController.Instance.playerData.barHPobj.SetMax(treeHealthMax);
		timer = 5f;
		hit = true;
		// Integer division: with treeHealthMax 5 the threshold is 2. Because hasFruits is cleared
		// first, the fruit drops only once.
		if (treeHealth <= treeHealthMax/2 && hasFruits == true)
        {
            hasFruits = false;
            DropFruits();
        }

        // isAlive stops hits that land during the timeToLive wait from starting another coroutine.
        if (treeHealth <= 0 && isAlive == true)
        {
            if (destroyImmediately)
            {

            }
            else if (rbody != null)
            {
                // The body becomes dynamic and gets a push along its forward direction, scaled by
                // speed, so the tree topples.
                rbody.isKinematic = false;
                rbody.AddForce(transform.forward * speed);
            }
            isAlive = false;
           StartCoroutine( DestroyTree());
        }
    }

    void DropFruits() {
        if (coconut != null)
        {
			// Each fruit spawns at a random offset of up to one unit on X and Z, at the tree's own
			// height.
			position = new Vector3(Random.Range( -1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f));
			Instantiate(coconut, transform.position + position, Quaternion.identity);
			position = new Vector3(Random.Range(-1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f));
			Instantiate(coconut, transform.position + position, Quaternion.identity);
			position = new Vector3(Random.Range(-1.0f, 1.0f), 0f, Random.Range(-1.0f, 1.0f));
			Instantiate(coconut, transform.position + position, Quaternion.identity);
        }
    }

    private IEnumerator DestroyTree() {
        yield return new WaitForSeconds(timeToLive);
        TakeLoot();
        GameController.Instance.playerData.barHPobj.gameObject.SetActive(false);
        GameController.Instance.PlayerXPAdd(10);
        // ClearBuild gets the object while it still exists. If ClearBuild throws, the object is
        // destroyed anyway.
        try {
            GameController.Instance.buildsaver.ClearBuild(gameObject);
        }
        catch {
            Destroy(gameObject);
        }
        Destroy(gameObject);
    }

    void TakeLoot() {
        foreach (CraftingIngredient ing in loot.ingredients)
        {
            for (int i = 0; i < ing.count; ++i)
            {
                // Random.Range(0, 10) gives 0 to 9, so each unit of an ingredient has a 4 in 10
                // chance. With a count of 5, the player gets 2 on average.
                if (Random.Range(0, 10) < 4)
                {
                    GameController.Instance.LootTheItem(ing.type);
                }
            }
        }
    }
}
