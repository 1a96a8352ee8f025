/*
 * Offers a rewarded Unity Ads video when the hour differs from the one last saved, and credits
 * crystals through Salvataggio.control. Start keeps the current hour in ora in 12-hour form.
 * ShowRewardedAd plays only a ready video. HandleShowResult adds 30 crystals and stores the hour
 * for a finished view, or adds 10 for a skipped one, and saves in both cases.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using UnityEngine.UI;

public class VideoAds : MonoBehaviour {

	public string ora;
	public GameObject adsVideo;

	public Text wait;

	public int partite;

	public Text dataEOra;

	// Use this for initialization
	void Start () {

		Salvataggio.control.Load();

		wait.text = string.Empty;

		ora = System.DateTime.Now.ToString("hh");

		partite = Salvataggio.control.numeroPartite;

		adsVideo.SetActive(false);

		dataEOra.text = System.DateTime.Now.ToString("MMM - dd"); 
	
	}

	public void ProntoAds() {

		// ora changes only in Start and after a finished view, so this compares that stored hour,
		// not the live clock; a view finished at 3:20 stores 3 and hides the button.
		if(Salvataggio.control.oraAds != int.Parse(ora)) {
			adsVideo.SetActive(true);
		}
		
		else {
			adsVideo.SetActive(false);
		}
	}

	
	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);

			Debug.Log("video ads inizia");

		}
	}
	
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("video ads finito");
			Debug.Log("The ad was successfully shown.");

			Salvataggio.control.cristalli += 30;

			ora = System.DateTime.Now.ToString("hh");

			Salvataggio.control.oraAds = int.Parse(ora);

			Debug.Log("Orario pubblicità: " + Salvataggio.control.oraAds);

			Salvataggio.control.Save();

			adsVideo.SetActive(false);

			wait.text = string.Empty;

			break;

		case ShowResult.Skipped:

			Salvataggio.control.cristalli += 10;
			
			Salvataggio.control.Save();

			break;

		case ShowResult.Failed:

			Debug.LogError("The ad failed to be shown.");


			break;
		}
	}

	public void DisattivaVideo() {


		adsVideo.SetActive(false);

		wait.text = "Loading...";


	}

	public void DisattivaWait() {

		wait.text = string.Empty;
		
	}
	
	
}
