// Part of the Unity stand-in (see UnityEngine.cs).
namespace UnityEngine.UI;

public class Image : Behaviour { public float fillAmount = 1; }
