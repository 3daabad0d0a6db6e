/*
 * Runs a shop of three coin-bought upgrades whose whole state (coin total, prices, level counts,
 * displayed ranges and two physics values) lives in PlayerPrefs. Every frame, Update calls one
 * status method per upgrade; each seeds default keys on the first run, reads the current price and
 * `CoinCount`, makes its button and help arrow active only when the coins cover the price, and
 * refreshes the labels. The three public Reward methods run a purchase. Each re-reads its keys,
 * subtracts the price, advances the count, price and range by fixed ladders, updates the labels
 * and writes everything back. The Reward methods expect the keys that the status methods create,
 * so at least one Update should run before any purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUps : MonoBehaviour
{
    //for showing help arrow -------
    public GameObject spin_btn_arrow;
    public GameObject greese_btn_arrow;
    public GameObject time_btn_arrow;
    //-------------------------------
    //offline coin tex
    public Text min_coin_status_text;
    public Text coin_count_text;
    public Text greese_the_wheel_text;

    public Text spinner_speeder_text;
    public Text restless_earner_text;

    public Text spinner_speeder_status_text;
    public Text spinner_speeder_count_text;
	public Text greese_wheel_status_text;
	public Text greese_wheel_count_text;
    public Text restLessearner_status_text;
    public Text restLessearner_count_text;
	public Button spinner_speeder_status_btn;
	public Button greesed_wheels_status_btn;
    public Button restless_earner_status_btn;

	/// <summary>
	/// These fields, `total_coins` included, are overwritten from PlayerPrefs every frame and in
	/// each Reward method, so values set in the Inspector have no lasting effect.
	/// </summary>
	public int coins_needed_for_spin_speeder;
	public int coins_needed_for_greesed_wheel;
    public int coins_needed_for_restlessEarner;
	public int total_coins;

	/// <summary>
	/// Each lower/upper pair is shown as "lower - upper" on its status text and climbs on every
	/// purchase.
	/// </summary>
	public int lower_bound_spin_speeder;
	public int upper_bound_spin_speeder;

	public int lower_bound_greesed_wheel;
	public int upper_bound_greesed_wheel;

    public int lower_bound_restlessearner;
    public int upper_bound_restlessearner;

	/// <summary>
	/// Each count starts at 1 when its key is missing, and a purchase adds one before the title is
	/// drawn, so the first purchase shows "(2)".
	/// </summary>
	private int spinner_count;
	private int greesed_count;
    private int restless_earner_count;


    /// <summary>
    /// Each Awake overwrites this, so if more than one PowerUps exists, the last one awakened is
    /// the one reached through `instance`.
    /// </summary>
    public static PowerUps instance;

    void Awake()
    {
        instance = this;
    }

	/// <summary>
	/// Because the status is rebuilt from PlayerPrefs each frame, a change to `CoinCount` made
	/// elsewhere reaches the buttons and labels by the next frame.
	/// </summary>
	void Update ()
    {
        UpdateSpinnerSpeederStatus();
		UpdateGreesedWheelStatus();
        UpdateRestLessEarnerStatus();
	}

    void UpdateSpinnerSpeederStatus()
    {
		// The price and both bound keys are written together in the else branch, so the price key
		// stands as the marker for all three.
		if(PlayerPrefs.HasKey("CoinsNeededForSpinnerSpeeder"))
        {
			coins_needed_for_spin_speeder = PlayerPrefs.GetInt("CoinsNeededForSpinnerSpeeder");
			lower_bound_spin_speeder = PlayerPrefs.GetInt("LowerBoundSpinSpeder");
			upper_bound_spin_speeder = PlayerPrefs.GetInt("UpperBoundSpinSpeder");
		}
        else
        {
			coins_needed_for_spin_speeder = 10;
			lower_bound_spin_speeder = 1;
			upper_bound_spin_speeder = 2;

			PlayerPrefs.SetInt("LowerBoundSpinSpeder",lower_bound_spin_speeder);
			PlayerPrefs.SetInt("UpperBoundSpinSpeder",upper_bound_spin_speeder);
			PlayerPrefs.SetInt("CoinsNeededForSpinnerSpeeder",coins_needed_for_spin_speeder);
			spinner_speeder_status_text.text = lower_bound_spin_speeder + " - " + upper_bound_spin_speeder;
		}

		if(PlayerPrefs.HasKey("SpinnerCount")) {
		    spinner_count = PlayerPrefs.GetInt("SpinnerCount");
		}
		else {
            spinner_count = 1;
            PlayerPrefs.SetInt("SpinnerCount",spinner_count);
		}

		// `CoinCount` is only read here; spending happens in the Reward methods.
		total_coins = PlayerPrefs.GetInt("CoinCount");
		// The price itself is enough, so coins never go below zero through this button.
		if(total_coins >= coins_needed_for_spin_speeder) {
			spinner_speeder_status_btn.GetComponent<Button>().interactable = true;
            spin_btn_arrow.SetActive(true);

        }
        else {
            spinner_speeder_status_btn.GetComponent<Button>().interactable = false;
            spin_btn_arrow.SetActive(false);
        }

        spinner_speeder_count_text.text = Test.SetNum(coins_needed_for_spin_speeder);
        spinner_speeder_status_text.text = lower_bound_spin_speeder + " - " + upper_bound_spin_speeder;
    }

    /// <summary>
    /// Works from PlayerPrefs rather than from the fields. It does not compare coins to price
    /// itself; the button's `interactable` state from UpdateSpinnerSpeederStatus is what stands in
    /// front of it.
    /// </summary>
    public void RewardSpinnerSpeeder()
    {
        coins_needed_for_spin_speeder = PlayerPrefs.GetInt("CoinsNeededForSpinnerSpeeder");
        total_coins = PlayerPrefs.GetInt("CoinCount");
        lower_bound_spin_speeder = PlayerPrefs.GetInt("LowerBoundSpinSpeder");
        upper_bound_spin_speeder = PlayerPrefs.GetInt("UpperBoundSpinSpeder");
        // `SwipMultiplier` is raised by one per purchase and written back below; this file never
        // reads it for anything else.
        int swip_multiplier = PlayerPrefs.GetInt("SwipMultiplier");
        if (PlayerPrefs.HasKey("SpinnerCount")) {
            spinner_count = PlayerPrefs.GetInt("SpinnerCount");
        }
        else
        {
            spinner_count = 1;
            PlayerPrefs.SetInt("SpinnerCount", spinner_count);
        }
        spinner_count ++;
        swip_multiplier ++;
        // The old price is subtracted before the price is raised, so the buyer pays the price that
        // was shown.
        total_coins = total_coins - coins_needed_for_spin_speeder;
        float current_angular_drag = PlayerPrefs.GetFloat("CurrentAngularDrag");
        print("current angular drag  " + current_angular_drag);
        // Drag shrinks by 0.03 while above 0.2, then by 0.01, e.g. 0.26 → 0.23 → 0.20 → 0.19.
        if (current_angular_drag > 0.2f) {
            current_angular_drag -= 0.03f;
        }
        else
        {
            current_angular_drag -= 0.01f;
        }

        // Price ladder: 10 → 90, then ×2.1 rounded down to a multiple of ten (90 → 180 → 370 …).
        // Above 10000 the factor drops to ×1.3, with no rounding to tens.
        if (coins_needed_for_spin_speeder == 10) {
            coins_needed_for_spin_speeder = 90;
        } else if (coins_needed_for_spin_speeder > 10000) {
            coins_needed_for_spin_speeder = (int)(coins_needed_for_spin_speeder * 1.3f);
        } else {
            coins_needed_for_spin_speeder = (int)(coins_needed_for_spin_speeder*2.1f);
            int temp = coins_needed_for_spin_speeder / 10;
            coins_needed_for_spin_speeder = temp * 10;
        }

        // The range steps 1-2 → 2-4 → 4-7 → 7-12. From then on the lower bound is no longer 1, 2
        // or 4, so both ends grow by 5: 12-17, 17-22, and so on.
        if (lower_bound_spin_speeder == 1 || lower_bound_spin_speeder == 2 || lower_bound_spin_speeder == 4) {
            if (lower_bound_spin_speeder == 1) {
                lower_bound_spin_speeder = 2;
                upper_bound_spin_speeder = 4;
            } else if (lower_bound_spin_speeder == 2) {
                lower_bound_spin_speeder = 4;
                upper_bound_spin_speeder = 7;
            } else if (lower_bound_spin_speeder == 4) {
                lower_bound_spin_speeder = 7;
                upper_bound_spin_speeder = 12;
            }
        } else {
            lower_bound_spin_speeder = lower_bound_spin_speeder + 5;
            upper_bound_spin_speeder = upper_bound_spin_speeder + 5;
        }

        spinner_speeder_text.text = "SPINNER SPEEDER(" + spinner_count + ")";

        spinner_speeder_status_text.text = lower_bound_spin_speeder + " - " + upper_bound_spin_speeder;
        spinner_speeder_count_text.text = Test.SetNum(coins_needed_for_spin_speeder);
        coin_count_text.text = Test.SetNum(total_coins);

        // All writes come at the end, after the labels, so the next Update reads the new price and
        // coin total and re-evaluates the button.
        PlayerPrefs.SetFloat("CurrentAngularDrag",current_angular_drag);
        PlayerPrefs.SetInt("CoinCount",total_coins);
        PlayerPrefs.SetInt("CoinsNeededForSpinnerSpeeder", coins_needed_for_spin_speeder);
        PlayerPrefs.SetInt("LowerBoundSpinSpeder",lower_bound_spin_speeder);
        PlayerPrefs.SetInt("UpperBoundSpinSpeder",upper_bound_spin_speeder);
        PlayerPrefs.SetInt("SpinnerCount",spinner_count);
        PlayerPrefs.SetInt("SwipMultiplier",swip_multiplier);
    }

    /// <summary>
    /// Defaults on first run: price 80 and range 0-5. Unlike the other two upgrades, this range has
    /// no special first steps.
    /// </summary>
    void UpdateGreesedWheelStatus()
    {
        if (PlayerPrefs.HasKey("CoinsNeededForGreesedWheel"))
        {
			coins_needed_for_greesed_wheel = PlayerPrefs.GetInt("CoinsNeededForGreesedWheel");
			lower_bound_greesed_wheel = PlayerPrefs.GetInt("LowerBoundGreesedWheel");
			upper_bound_greesed_wheel = PlayerPrefs.GetInt("UpperBoundGreesedWheel");
		} 
        else
        {
			coins_needed_for_greesed_wheel = 80;

			lower_bound_greesed_wheel = 0;
			upper_bound_greesed_wheel = 5;

			PlayerPrefs.SetInt("LowerBoundGreesedWheel",lower_bound_greesed_wheel);
			PlayerPrefs.SetInt("UpperBoundGreesedWheel",upper_bound_greesed_wheel);

			PlayerPrefs.SetInt("CoinsNeededForGreesedWheel",coins_needed_for_greesed_wheel);
			greese_wheel_status_text.text = lower_bound_greesed_wheel + " - " + upper_bound_greesed_wheel;
		}

		if(PlayerPrefs.HasKey("GreesedCount")) {
		    greesed_count = PlayerPrefs.GetInt("GreesedCount");
		}
		else {
            greesed_count = 1;
            PlayerPrefs.SetInt("GreesedCount",greesed_count);
		}
		total_coins = PlayerPrefs.GetInt("CoinCount");

		// Same comparison as the spinner button: the price itself is enough.
		if(total_coins >= coins_needed_for_greesed_wheel) {
            greesed_wheels_status_btn.GetComponent<Button>().interactable = true;
            greese_btn_arrow.SetActive(true);
        }
        else {
            greesed_wheels_status_btn.GetComponent<Button>().interactable = false;
            greese_btn_arrow.SetActive(false);
        }

		greese_wheel_count_text.text = Test.SetNum(coins_needed_for_greesed_wheel);
		greese_wheel_status_text.text = lower_bound_greesed_wheel + " - " + upper_bound_greesed_wheel;
    }

    /// <summary>
    /// Gated only by its button, like RewardSpinnerSpeeder. The count is loaded before the other
    /// keys, but the order makes no difference because each key is read separately.
    /// </summary>
    public void RewardGreesedWheel()
    {
        if (PlayerPrefs.HasKey("GreesedCount"))
        {
            greesed_count = PlayerPrefs.GetInt("GreesedCount");
        }
        else
        {
            greesed_count = 1;
            PlayerPrefs.SetInt("GreesedCount", greesed_count);
        }
        greesed_count ++;

        coins_needed_for_greesed_wheel = PlayerPrefs.GetInt("CoinsNeededForGreesedWheel");
        total_coins = PlayerPrefs.GetInt("CoinCount");
        lower_bound_greesed_wheel = PlayerPrefs.GetInt("LowerBoundGreesedWheel");
        upper_bound_greesed_wheel = PlayerPrefs.GetInt("UpperBoundGreesedWheel");

        total_coins = total_coins - coins_needed_for_greesed_wheel;
		// `CurrentAngularVelocity` rises by a flat 10 per purchase, with no ladder.
		float current_angular_velocity = PlayerPrefs.GetFloat("CurrentAngularVelocity");
		current_angular_velocity += 10.0f;
        // Up to 10000 the price is multiplied by 2.2 and cut down to tens (80 → 176 → 170 → 374 →
        // 370); above that it is multiplied by 1.36 without rounding.
        if(coins_needed_for_greesed_wheel > 10000){
            coins_needed_for_greesed_wheel = (int)(coins_needed_for_greesed_wheel * 1.36f);
        }
        else{
            coins_needed_for_greesed_wheel = (int)(coins_needed_for_greesed_wheel*2.2f);
            int temp = coins_needed_for_greesed_wheel / 10;
            coins_needed_for_greesed_wheel = temp * 10;
        }
		
		// The range moves by 5 at both ends every time: 0-5 → 5-10 → 10-15.
		lower_bound_greesed_wheel = lower_bound_greesed_wheel + 5;
		upper_bound_greesed_wheel = upper_bound_greesed_wheel + 5;

        greese_the_wheel_text.text = "GREES THE WHEELS(" + greesed_count+")";
		greese_wheel_status_text.text = lower_bound_greesed_wheel + " - " + upper_bound_greesed_wheel;
		greese_wheel_count_text.text = Test.SetNum(coins_needed_for_greesed_wheel);
		coin_count_text.text = Test.SetNum(total_coins);

        PlayerPrefs.SetFloat("CurrentAngularVelocity",current_angular_velocity);
		PlayerPrefs.SetInt("CoinCount",total_coins);
		PlayerPrefs.SetInt("CoinsNeededForGreesedWheel",coins_needed_for_greesed_wheel);
		PlayerPrefs.SetInt("LowerBoundGreesedWheel",lower_bound_greesed_wheel);
		PlayerPrefs.SetInt("UpperBoundGreesedWheel",upper_bound_greesed_wheel);
        PlayerPrefs.SetInt("GreesedCount",greesed_count);
    }

    /// <summary>
    /// Defaults: price 40 and range 1-2. This method also writes the offline-earnings sentence.
    /// </summary>
    void UpdateRestLessEarnerStatus()
	{
        if (PlayerPrefs.HasKey("CoinsNeededForRestLessEarner"))
		{
            coins_needed_for_restlessEarner = PlayerPrefs.GetInt("CoinsNeededForRestLessEarner");
            lower_bound_restlessearner = PlayerPrefs.GetInt("LowerBoundRestLessEarner");
            upper_bound_restlessearner = PlayerPrefs.GetInt("UpperBoundRestLessEarner");
		}
		else
		{
            coins_needed_for_restlessEarner = 40;
			
            lower_bound_restlessearner = 1;
            upper_bound_restlessearner = 2;
			
            PlayerPrefs.SetInt("LowerBoundRestLessEarner", lower_bound_restlessearner);
            PlayerPrefs.SetInt("UpperBoundRestLessEarner", upper_bound_restlessearner);
			
            PlayerPrefs.SetInt("CoinsNeededForRestLessEarner", coins_needed_for_restlessEarner);
            restLessearner_status_text.text = lower_bound_restlessearner + " - " + upper_bound_restlessearner;
		}
		
        if (PlayerPrefs.HasKey("RestLessEarnerCount"))
		{
            restless_earner_count = PlayerPrefs.GetInt("RestLessEarnerCount");
		}
		else {
            restless_earner_count = 1;
            PlayerPrefs.SetInt("RestLessEarnerCount", restless_earner_count);
		}
		
		total_coins = PlayerPrefs.GetInt("CoinCount");
		// Same comparison as the other two buttons: holding exactly the price is enough.
		if(total_coins >= coins_needed_for_restlessEarner) {
            restless_earner_status_btn.GetComponent<Button>().interactable = true;
            time_btn_arrow.SetActive(true);
        }
        else {
            restless_earner_status_btn.GetComponent<Button>().interactable = false;
            time_btn_arrow.SetActive(false);
        }

		restLessearner_count_text.text = Test.SetNum(coins_needed_for_restlessEarner);
        restLessearner_status_text.text = lower_bound_restlessearner + " - " + upper_bound_restlessearner;

        // Only the lower bound appears here, so with range 2-4 the text reads "EARN 2 COIN/MIN.
        // WHEN OFFLINE".
        min_coin_status_text.text = "EARN "+lower_bound_restlessearner + " COIN/MIN. WHEN OFFLINE";
    }

    /// <summary>
    /// Follows the same read, deduct, advance, display and write order as the other Reward methods.
    /// </summary>
    public void RewardRestLessEarner()
    {
		coins_needed_for_restlessEarner = PlayerPrefs.GetInt("CoinsNeededForRestLessEarner");
		total_coins = PlayerPrefs.GetInt("CoinCount");

		lower_bound_restlessearner = PlayerPrefs.GetInt("LowerBoundRestLessEarner");
		upper_bound_restlessearner = PlayerPrefs.GetInt("UpperBoundRestLessEarner");

        if (PlayerPrefs.HasKey("RestLessEarnerCount"))
		{
			restless_earner_count = PlayerPrefs.GetInt("RestLessEarnerCount");
		}
		else {
			restless_earner_count = 1;
			PlayerPrefs.SetInt("RestLessEarnerCount",restless_earner_count);
		}

		restless_earner_count = restless_earner_count + 1;
		total_coins = total_coins - coins_needed_for_restlessEarner;

		// The first three steps are fixed (40 → 320 → 960 → 2150). After that the price is
		// multiplied by 2.2 and truncated to an int without rounding to tens, e.g. 2150 → 4730.
		if(coins_needed_for_restlessEarner == 40){
			coins_needed_for_restlessEarner = 320;
		} else if (coins_needed_for_restlessEarner == 320) {
			coins_needed_for_restlessEarner = 960;
		} else if (coins_needed_for_restlessEarner == 960) {
			coins_needed_for_restlessEarner = 2150;
		} else {
			coins_needed_for_restlessEarner = (int)(coins_needed_for_restlessEarner * 2.2f);
		}

		// The range doubles through 1-2 → 2-4 → 4-8 → 8-16 → 16-28. Once the lower bound leaves
		// that set, the else branch runs.
		if (lower_bound_restlessearner == 1 || lower_bound_restlessearner == 2 || lower_bound_restlessearner == 4 || lower_bound_restlessearner == 8) {
			if (lower_bound_restlessearner == 1) {
				lower_bound_restlessearner = 2;
				upper_bound_restlessearner = 4;
			} else if (lower_bound_restlessearner == 2) {
				lower_bound_restlessearner = 4;
				upper_bound_restlessearner = 8;
			} else if (lower_bound_restlessearner == 4) {
				lower_bound_restlessearner = 8;
				upper_bound_restlessearner = 16;
			} else if (lower_bound_restlessearner == 8) {
				lower_bound_restlessearner = 16;
				upper_bound_restlessearner = 28;
			}
		} else {
            print("hhhhhhhhhhhhhhhhhhhhhhhhhhh");
            // The upper end grows by 12 and the lower by 10, so the gap widens by 2 per purchase:
            // 16-28 → 26-40 → 36-52.
            lower_bound_restlessearner = lower_bound_restlessearner + 10;
            upper_bound_restlessearner = upper_bound_restlessearner + 12;
		}

        restless_earner_text.text = "RESTLESS EARNER(" + restless_earner_count + ")";
		restLessearner_status_text.text = lower_bound_restlessearner.ToString() + " - " + upper_bound_restlessearner.ToString();
		restLessearner_count_text.text = Test.SetNum(coins_needed_for_restlessEarner);
		coin_count_text.text = Test.SetNum(total_coins);

		// Written last. The next UpdateRestLessEarnerStatus picks up the new lower bound for the
		// offline-earnings text.
		PlayerPrefs.SetInt("CoinCount",total_coins);
        PlayerPrefs.SetInt("CoinsNeededForRestLessEarner", coins_needed_for_restlessEarner);
        PlayerPrefs.SetInt("LowerBoundRestLessEarner", lower_bound_restlessearner);
        PlayerPrefs.SetInt("UpperBoundRestLessEarner", upper_bound_restlessearner);
        PlayerPrefs.SetInt("RestLessEarnerCount", restless_earner_count);

    }
}
