/*
 * Fills the Image to current over max, and both setters recompute it. Max starts at 1, so
 * SetMax(5) then SetCurrent(4) gives 0.8.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {
    public Image fill;
    int current, max = 1;

    public void SetCurrent(int value) {
        current = value;
        fill.fillAmount = (float)current / max;
    }

    public void SetMax(int value) {
        max = value;
        fill.fillAmount = (float)current / max;
    }
}
