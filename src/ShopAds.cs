using UnityEngine;

public class ShopAds : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		Ads ();
	}

	/// <summary>
	/// The counter is saved on every open; an ad shows on opens 6, 12, 18 and so on.
	/// </summary>
	public void Ads() {
		int shopAds = PlayerPrefs.GetInt ("shopAds");
		shopAds++;

		if (shopAds % 6 == 0) {
			GBNHZshow.Instance.ShowNow ();
		}

		PlayerPrefs.SetInt ("shopAds", shopAds);
	}
}
