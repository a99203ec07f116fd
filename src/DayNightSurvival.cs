/*
 * Each frame, spins this object about its z axis at speed degrees per second and uses that angle
 * to blend the sun's intensity and color, the ambient light and the skybox exposure between day
 * and night values.
 */
using UnityEngine;

public class DayNightSurvival : MonoBehaviour {

	public Light sun;

	public Color colorDay=Color.white;
	public Color colorNight=Color.black;
	
	private Color sunColor;

	public Color colorAmbDay=Color.white;
	public Color colorAmbNight=Color.black;

	public float speed = 10.0f;

	public float time = 1.0f;

	private float stime;
	private float rx;
	private float ry;

	private Color ambColor;

	public Material skybox;

	// Use this for initialization
	void Awake ()
	{
		// Keeps the starting x and y angles so only z changes.
		rx = transform.rotation.eulerAngles.x;
		ry = transform.rotation.eulerAngles.y;
	}

	// Update is called once per frame
	void Update ()
	{
		stime += Time.deltaTime * speed;

		if (stime > 360.0f)
		{
			stime = 0.0f;
		}

		transform.rotation = Quaternion.Euler(rx, ry, stime);

		// Angle 0 or 360 gives 1 (full day), 90 gives 0.5, 180 gives 0 (full night).
		time=Mathf.Abs((stime-180.0f)/180.0f);

		sun.intensity = time;

		sunColor=colorDay*time+colorNight*(1.0f-time);
		sun.color=sunColor;

		ambColor=colorAmbDay*time+colorAmbNight*(1.0f-time);
		RenderSettings.ambientLight=ambColor;

		// Exposure runs from 0.15 at night to 1.0 by day.
		skybox.SetFloat("_Exposure",0.15f+0.85f*time);
	}
}
