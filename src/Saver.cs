/*
 * Runs a periodic autosave while isSaving is set: Update adds scaled frame time to a timer, and
 * when it reaches timeToSave it resets it, shows the indicator and starts a fill animation. It
 * then saves items and, if present, builds in the same frame, while the animation continues over
 * later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Saver : MonoBehaviour
{
    private static Saver _instance;
    public bool isSaving;
    public Image fillArea;
    public GameObject indicator;
    private float timer;
    private float load;
    public float timeToSave = 180f;
    public float timeNeedToLoad = 1f;

    public static Saver Instance
    {
        get
        {
            if (_instance == null)
            {
                // Reuses a Saver already in the scene, creating one only if none is found.
                _instance = FindObjectOfType<Saver>();

                if (_instance == null)
                {
                    GameObject obj = new GameObject("AutoSaver");
                    _instance = obj.AddComponent<Saver>();
                }
            }

            return _instance;
        }
    }


    private IEnumerator Save()
    {
        while (load < timeNeedToLoad)
        {
            fillArea.fillAmount = load / timeNeedToLoad;
            // Unscaled time keeps the fill advancing even when Time.timeScale is zero.
            load += Time.unscaledDeltaTime;
            yield return null;
        }

        fillArea.fillAmount = 1;
        indicator.SetActive(false);
        // Reset so the next autosave's fill starts from empty.
        load = 0;
    }

    private void Update()
    {
        if (isSaving)
        {
            // Scaled time, so with timeScale at zero no progress toward the 180-second default
            // accrues.
            timer += Time.deltaTime;

            if (timer >= timeToSave)
            {
                timer = 0;
                fillArea.fillAmount = 0;
                indicator.SetActive(true);
                StartCoroutine(Save());

                // An exception from either save is logged; the indicator coroutine already
                // started still finishes.
                try
                {
                    GameController.Instance.SaveAllItems();

                    if (BuildSaver.Instance != null)
                        BuildSaver.Instance.SaveAllBuilds();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}
