/*
 * Flash effect on a UI Image. StartFade shows white and StartFadeGreen shows green, each at alpha
 * intensity. Update holds that color until t, counted down from intensity, drops below zero, then
 * makes the image transparent.
 */
using UnityEngine;

public class fader : MonoBehaviour {
	
	
	
	
	
	public bool on;

	public float intensity;

	public float speed;

	public Color coloroffade;



 	private float t;

	private Color cimg;

	void Awake () {
		
		t = 0.0f;
		
		cimg = GetComponent<UnityEngine.UI.Image>().color;
		
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0f);
		
	}
	
	public void StartFade() {
		
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, intensity);
		
		t = intensity;

		coloroffade = new Color (1, 1, 1, t); 

	    on = true;
		
	}

	public void StartFadeGreen() {
		
		GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, intensity);
		
		t = intensity;

		coloroffade = new Color (0, 0.85f, 0, t); 

	    on = true;
		
	}
	
	void Update () {
		if(on) {
			
			// With intensity 0.5 and speed 2, t falls below zero after about 0.25 seconds.
			t -= Time.deltaTime * speed;
			
			GetComponent<UnityEngine.UI.Image>().color = coloroffade;
			
			if (t < 0) {
				
				t = 0;
				
			    GetComponent<UnityEngine.UI.Image>().color = new Color(1f,1f,1f,0f);
                
                on = false;
				
			}
			
		}
	}
}
