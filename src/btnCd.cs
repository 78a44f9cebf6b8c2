/*
 * Cooldown overlay for its parent Button. SetTimer starts a countdown of xTime times CD_multiplier
 * seconds. While it runs, the button cannot be clicked and the image fill shrinks from 1 toward 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour {
	public float timer;

	public float startTimer;

	public int  water;

	public int  energy;

	public float CD_multiplier = 1;



	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (timer > 0) {
				GetComponent<Image> ().enabled = true;
				timer -= Time.deltaTime;
				transform.parent.GetComponent<Button> ().interactable = false;
		} else {

				transform.parent.GetComponent<Button> ().interactable = true;
		}

		GetComponent<Image> ().fillAmount = timer / startTimer;
	}



	public void SetTimer (int xTime) {

		startTimer  = xTime * CD_multiplier;

		timer = startTimer;

	} 

}
