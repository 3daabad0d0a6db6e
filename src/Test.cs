/*
 * Pays a coin reward for the time the app spends paused. Pausing saves a timestamp, and resuming
 * turns the elapsed whole minutes into a reward count and shows the panel. CoinSpawning then plays
 * a sound, starts the coin spawn on Spinner, and after a delay adds the reward to the saved total.
 * rewarded_coin_count carries the amount between these steps, and SetNum shortens large counts for
 * display.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class Test : MonoBehaviour {

	DateTime leaveDateTime;
	public Text coin_count_text,total_coin_count_text;
	public AudioClip coins_audio;
	public GameObject reward_panel;
	/// <summary>
	/// This is set only after a timestamp has been saved, so a resume before any pause never parses
	/// the "sysString" key.
	/// </summary>
	bool start;
	public GameObject canvas,coin;
	int rewarded_coin_count;
	public static Test instance;
	int total_coins;

	void Awake () {
		instance=this;
	}
	void Start () {
	}

	void OnApplicationPause(bool val)
	{
		if (val) {
			// PlayerPrefs has no long setter, so the ToBinary value is stored as text and parsed
			// back with Convert.ToInt64.
			PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary ().ToString ());
			start = true;
		} else {
			if (start) {
				long leaveTime = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
				TimeSpan lastActive = System.DateTime.Now - System.DateTime.FromBinary (leaveTime);

				// The cast truncates, so 90 seconds away counts as 1 minute.
				int minutes = (int)lastActive.TotalMinutes;
				if (minutes > 0) {
					reward_panel.SetActive (true);
				}

				// This runs even when minutes is 0, which resets the reward to 0 without showing
				// the panel.
				ReawardWithCoins (minutes);
				print ("mins passed are    "+minutes);
			}
		}

	}

	void ReawardWithCoins(int num_of_mins)
	{
		// For example, an upper_bound_restlessearner of 5 and 10 minutes gives 50 coins.
		rewarded_coin_count = PowerUps.instance.upper_bound_restlessearner * num_of_mins;
		coin_count_text.text = SetNum (rewarded_coin_count);
		print ("mins passed are    "+num_of_mins);
	}

	public void CoinSpawning()
	{

		reward_panel.SetActive (false);
		if (Spinner.instance!=null) {
			if (Spinner.instance.ismusic) {

				Spinner.instance.music.GetComponent<AudioSource>().PlayOneShot(coins_audio);
			}
			StartCoroutine (Spinner.instance.SpawnCoins (rewarded_coin_count));
			StartCoroutine (CalculateCoins ());
		} else {
			// If Spinner.instance is not set, it is taken from a child named "GameManager" under
			// this object.
			Spinner.instance = transform.Find("GameManager").GetComponent<Spinner>();
			if (Spinner.instance.ismusic) {

				Spinner.instance.music.GetComponent<AudioSource>().PlayOneShot(coins_audio);
			}
			StartCoroutine (Spinner.instance.SpawnCoins (rewarded_coin_count));
			StartCoroutine (CalculateCoins ());
		}

	}

	public IEnumerator CalculateCoins()
	{
		// The saved total is unchanged until this 1.9 second wait ends.
		yield return new WaitForSeconds (1.9f);
		int coin_count = PlayerPrefs.GetInt (Tags.CoinCount);
		coin_count += rewarded_coin_count;
		total_coin_count_text.text = SetNum (coin_count);
		PlayerPrefs.SetInt (Tags.CoinCount, coin_count);
		print ("calculated---->");
	}

	IEnumerator DestroyCoin(GameObject go)
	{
		yield return new WaitForSeconds (2f);
		// Removes the given object 2 seconds after the coroutine starts.
		Destroy (go);


	}

	public static string SetNum(int num){

		// Branches by digit count. 1234567 becomes "1.234567" and "1.23M", 250000 becomes
		// "2.50000" and "2.50L", 1500 becomes "1.50K", and 999 stays "999".
		if (num.ToString ().Length > 6) {
			string a = (num / 1000000) + "." + (num % 1000000).ToString ("D6");
			double f=double.Parse(a, System.Globalization.CultureInfo.InvariantCulture);
			return f.ToString ("f2") + "M";
		} else if (num.ToString ().Length > 5) {
			string a = (num / 100000) + "." + (num % 100000).ToString ("D5");
			double f=double.Parse(a, System.Globalization.CultureInfo.InvariantCulture);
			return f.ToString ("f2") + "L";
		} else if (num.ToString ().Length > 3) {
			string a = (num / 1000) + "." + (num % 1000).ToString ("D3");
			double f=double.Parse(a, System.Globalization.CultureInfo.InvariantCulture);
			return f.ToString ("f2") + "K";
		} else {
			return num + "";
		}
	}

}
