/*
 * Handles a rating prompt's buttons: each one hides the prompt, and rating or declining also saves
 * -1 under "Rate".
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingScript : MonoBehaviour {
	public void RateUs(){
		Application.OpenURL ("market://details?id=com.lorlenix.leftrightbrain");
		PlayerPrefs.SetInt ("Rate", -1);
		gameObject.SetActive(false);	
	}
	public void Never(){
		PlayerPrefs.SetInt ("Rate", -1);
		gameObject.SetActive(false);	
	}
	/// <summary>
	/// Keeps "Rate" unchanged.
	/// </summary>
	public void Later(){
		gameObject.SetActive(false);	
	}
}
