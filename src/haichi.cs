using UnityEngine;

/// <summary>
/// Food placing, on the "Main Camera": counts the pieces waiting to be eaten and shows the feed
/// button and the tutorial message again.
/// </summary>
public class haichi : MonoBehaviour {
	// Pieces of food dropped and not eaten yet; k_ai1 chases while it is above 0.
	public int bust_on_h;
	public GameObject esa_button;
	public GameObject tuto10;

	// k_ai1 calls this after each piece it eats.
	public void esaon(){
		esa_button.SetActive(true);
	}
	// Tutorial step 6: shown when eating moves the tutorial on from step 5.
	public void tuto10m(){
		tuto10.SetActive(true);
	}
}
