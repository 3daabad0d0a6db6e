/*
 * A single-instance controller for a swipe-to-spin game. Swipes add angular velocity to the
 * spinner's Rigidbody. Each frame, the turns are counted from the change in the spinner's
 * flattened forward direction, and that count drives the turn display, best score, coin-multiplier
 * tier and level progress. Nearly all state lives in PlayerPrefs, which the methods re-read and
 * rewrite every frame, so a value written by one step is seen by the next. Once the spinner stops
 * after a swipe, the game-over panel shows the session reward; HideGameOver then restores the
 * menu, plays the coin effect, banks the reward and resets the counters. Awake must publish
 * instance, and Start must seed the saved keys before Update relies on them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Other scripts can reach the component through the static instance field assigned in Awake.
/// </summary>
public class Spinner : MonoBehaviour
{
    public GameObject spinner;
    public GameObject end_btn;
    public GameObject selected_text;
    public AudioClip gift2_clip;
    public AudioClip bomb_sound;
    public AudioClip btn_click;
    public GameObject bottom_mask;
    public GameObject buttons_panel;
    public GameObject best_score_text_gameplay;
    public GameObject sparx;
   public Animator upgrade_animator;
    public AudioSource droppler;
    public AudioSource music;
    public AudioClip gift_collection;
    private const float force = 1000;
    private const float angular_vel = 25f;
    public GameObject upgrade_text;
    public Text rpm_text;
    /// <summary>
    /// Audio pitch runs linearly from min_pitch at rest up to max_pitch at an angular speed of
    /// max_speed radians per second; faster spins push the pitch past max_pitch.
    /// </summary>
    private const float min_pitch = 0.1f;
    private const float max_speed = 20.0f;
    /// <summary>
    /// Chosen by SetMaxPitch from the saved speed cap, so higher caps get a wider pitch range.
    /// </summary>
    private float max_pitch;
    private float pitch_modifier;
   public GameObject level_up_btn;
    public Text coin_count_text;
    public Text coin_count__game_over_text;
    public Text Reward_count_text;
    /// <summary>
    /// Mirrors the saved "SwipMultiplier" value; CalculateRPM seeds it with 5 when the key is
    /// missing.
    /// </summary>
    public int swipe_multiplier;
    public GameObject canvas;
    public GameObject coin_holder;
    public GameObject coin;
    public GameObject game_over_panel;
    private float touch_duration;
    public Text text;
    public Text reward_count_text;
    /// <summary>
    /// Current coin-multiplier tier, stored in PlayerPrefs by name under "StoredEnumUpgrade". The
    /// multiplier is 2 raised to (value - 1), not the numeric value itself: eight has value 4,
    /// which gives 2^3 = 8 coins per turn.
    /// </summary>
    public Upgrade upgradeStatus { get; set; }
    /// <summary>
    /// The tier as saved at the end of the last SetStatusText pass; a difference from upgradeStatus
    /// marks a fresh upgrade.
    /// </summary>
    public Upgrade PreviousStatus { get;  set; }

    /// <summary>
    /// The values run 1 to 20 in declaration order, so adding 1 moves to the next tier. Each name
    /// spells out that tier's multiplier.
    /// </summary>
    public enum Upgrade
    {
        one=1, two, four, eight, sixteen, thirtytwo, sixtyfour, onetwentyeight, twofiftysix, fivetwelve,
        onethousandtwentyfour, twothousandfourtyeight, fourzeroninesix, eightoneninetwo, sixteenthreeeightfour,
        thirtytwosevensixeight, sixtyfivefivethreesix, onethreeonezeroseventwo, twosixtwoonefourfour, fivetwofourtwoeighteight
    }

    float[] speed = new float[10];
    private int swipe_count;
    public Text swipes_status_text;
    /// <summary>
    /// Fifty slots are enough because SpawnCoins never fills more than maxcoins (40) of them.
    /// </summary>
    private GameObject[] spawned_coins = new GameObject[50];
    /// <summary>
    /// Also serves as the best-score threshold above which the progress slider range follows the
    /// saved best.
    /// </summary>
    public const int maxcoins = 40;

    private Touch touch;

    /// <summary>
    /// Total degrees turned this session, summed from unsigned per-frame angles.
    /// </summary>
    private float totalRotation;

    public Slider slider;
    public Slider total_spins_slider;
    public bool swipe_started;
    /// <summary>
    /// The getter casts to int first and then does integer division by 360, so 1000 degrees reads
    /// as 2 turns. The setter writes degrees, not turns: assigning 2 stores 2 degrees, which reads
    /// back as 0 turns. Only assigning 0 is a true reset.
    /// </summary>
    public int nrOfRotations
    {
        get
        {
            return (int)totalRotation / 360;
        }
        set
        {
            totalRotation = value;
        }
    }
    public static Spinner instance;
    private Vector3 currentEuler;
    private float yDegreesPerSecond;
    private float gearRPM;
    private Vector3 previousEuler;
    private int best_score;
    public Text best_score_text;
    public Text spin_count_text;
    public int coin_count;
    private int total_coins;
    private int current_num_of_coins;
    private int current_rotations;
    /// <summary>
    /// Awake runs before any Start, so instance is already set by the time other components start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// SetMaxPitch reads "CurrentAngularVelocity" before ManagePlayerPrefsData seeds it. On a first
    /// run, GetFloat returns 0, which lands in the 7 band. The starting reference direction comes
    /// from this component's own transform, not from the spinner's.
    /// </summary>
    void Start()
    {
        SetMaxPitch();
        is_enable_swipe = true;
        // Provisional only: ManagePlayerPrefsData sets the range again right after.
        slider.maxValue = 50;
        lastPoint = transform.TransformDirection(Vector3.forward);
        lastPoint.y = 0;

        ManagePlayerPrefsData();
        upgrade_text.SetActive(false);
    }

    /// <summary>
    /// Bands: below 40 gives 7, below 60 gives 10, below 100 gives 15, below 200 gives 20. A saved
    /// cap of 30 therefore gives 7. From 200 up no branch matches, and max_pitch keeps whatever
    /// value it held before.
    /// </summary>
    public void SetMaxPitch()
    {
        current_angular_velocity = PlayerPrefs.GetFloat("CurrentAngularVelocity");

        if (current_angular_velocity < 40)
        {
            max_pitch = 7f;
        }
        else if (current_angular_velocity < 60)
        {
            max_pitch = 10f;
        }
        else if (current_angular_velocity < 100)
        {
            max_pitch = 15f;
        }
        else if (current_angular_velocity < 200)
        {
            max_pitch = 20f;
        }
    }
    /// <summary>
    /// Loads each saved setting into its field and UI element, and writes a default for any missing
    /// key so later per-frame reads find a value. FidgetList.instance must already be set when this
    /// runs.
    /// </summary>
    void ManagePlayerPrefsData()
    {
        // The range extends 20 past a best score above 40: a best of 60 gives 80, and a best of 30
        // falls back to 50.
        if (PlayerPrefs.HasKey("BestScore") && PlayerPrefs.GetInt("BestScore") > maxcoins)
        {
            slider.maxValue = PlayerPrefs.GetInt("BestScore") + 20;
        }
        else
        {
            slider.maxValue = 50;
        }


        if (PlayerPrefs.HasKey("LevelNum"))
        {
            level_num_text.text = "Level " + PlayerPrefs.GetInt("LevelNum");
        }
        else
        {
            level_num = 1;
            PlayerPrefs.SetInt("LevelNum", level_num);
            level_num_text.text = "Level " + PlayerPrefs.GetInt("LevelNum");
        }

        // A first run needs 100 accumulated turns to clear level 1; OnLevelCLick raises the saved
        // target afterwards.
        if (PlayerPrefs.HasKey("TotalSpinsForLevelClear"))
        {
            total_spins_for_level_clear = PlayerPrefs.GetInt("TotalSpinsForLevelClear");
            total_spins_slider.maxValue = total_spins_for_level_clear;
        }
        else
        {
            total_spins_for_level_clear = 100;
            total_spins_slider.maxValue = total_spins_for_level_clear;
            PlayerPrefs.SetInt("TotalSpinsForLevelClear", total_spins_for_level_clear);
        }

        if (PlayerPrefs.HasKey("CoinCount"))
        {
            coin_count = PlayerPrefs.GetInt("CoinCount");
            coin_count_text.text = Test.SetNum(coin_count);
        }
        else
        {
            coin_count = 0;
            coin_count_text.text = Test.SetNum(coin_count);
            total_coins = 0;
        }

        // Enum.Parse throws if the saved text is not an Upgrade name, so this key must only ever
        // hold ToString() output of the enum.
        if (PlayerPrefs.HasKey("StoredEnumUpgrade"))
        {
            upgradeStatus = (Upgrade)Enum.Parse(typeof(Upgrade), PlayerPrefs.GetString("StoredEnumUpgrade"));

        }
        else
        {
            // Both keys start equal, so the first SetStatusText pass sees no change and plays no
            // upgrade animation.
            PlayerPrefs.SetString("StoredEnumUpgrade", Upgrade.one.ToString());
            PlayerPrefs.SetString("PreviousEnumUpgrade", Upgrade.one.ToString());
            upgradeStatus = Upgrade.one;
        }

        // Music is on unless a saved setting turns it off.
        ismusic = !PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1;
        // The speed cap and drag are seeded here so that upgrades bought before the first swipe
        // start from them.
        AngularVelocity();
        AngularDrag();

        // A stored 1 means the unlock loop below runs zero times on a first launch.
        if (!PlayerPrefs.HasKey("CurrentSpriteNum"))
        {
            PlayerPrefs.SetInt("CurrentSpriteNum", 1);
        }
        // Designs below the saved sprite number were unlocked by earlier level-ups.
        for (int i = 0; i < PlayerPrefs.GetInt("CurrentSpriteNum") - 1 && i < FidgetList.instance.question_img_list.Count; i++)
        {
            UnlockDesign(i);
        }
        // Restores the design list's scroll offset that OnLevelCLick saved.
        if (PlayerPrefs.HasKey("ValueForScroll"))
        {
            content.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(PlayerPrefs.GetFloat("ValueForScroll"), 0, 0);
        }
    }
    /// <summary>
    /// Set when the fireworks start and cleared in StartHiding, so SpawnParticles runs at most once
    /// per session even though the best is beaten on many frames.
    /// </summary>
    bool isBest;
    /// <summary>
    /// Per frame: set the pitch from the current speed, apply swipes, count turns, which may also
    /// raise the tier, then check for a stop. SetStatusText comes after CalculateTurns so that a
    /// tier written this frame is shown and animated on the same frame.
    /// </summary>
    void Update()
    {
        float rotationSpeed = spinner.GetComponent<Rigidbody>().angularVelocity.magnitude;

        // Example: at 10 rad/s with max_pitch 7, the pitch is 0.1 + (10 / 20) * 6.9 = 3.55.
        pitch_modifier = max_pitch - min_pitch;
        droppler.pitch = min_pitch + (rotationSpeed / max_speed) * pitch_modifier;

        // Below 0.2 rad/s the spin sound stops; the next swipe's Play restarts it.
        if (spinner.GetComponent<Rigidbody>().angularVelocity.magnitude < 0.2f)
        {

            droppler.Stop();
        }
        // A rightward swipe calls LeftTorque, which spins about negative Y; a leftward swipe calls
        // RightTorque.
        if (Swipemanager.Instance.IsSwiping(SwipeDirection.right))
        {
            swipe_started = true;
            // Both directions share one counter of five, which ResetGame clears. The fifth swipe
            // still adds torque, and because the count reaches 5 first, the limit message and end
            // button appear on that same swipe.
            if (swipe_count < 5)
            {
                LeftTorque();
                swipe_count++;
            }
            if (swipe_count >= 5)
            {
                swipes_status_text.text = "Swipe limit Reached!";
                end_btn.SetActive(true);
            }


           
        }
        if (Swipemanager.Instance.IsSwiping(SwipeDirection.left))
        {
            swipe_started = true;
            if (swipe_count < 5)
            {
                RightTorque();
                swipe_count++;
            }

            if (swipe_count >= 5)
            {
                swipes_status_text.text = "Swipe limit Reached!";
                end_btn.SetActive(true);
            }


           
        }
        // The menu panels stay hidden from the first swipe until HideGameOver shows them again.
        if (swipe_started)
        {
            buttons_panel.SetActive(false);
            bottom_mask.SetActive(false);
        }
        CalculateTurns();
        CheckForStopping();
        SetStatusText();
        CalculateRPM();
        LevelUpdate();
        // Shows the angular speed times 12, truncated: 5 rad/s displays as 60.
        rpm_text.text = Test.SetNum((int)(spinner.GetComponent<Rigidbody>().angularVelocity.magnitude*12));

        print("eeeeeeeeeeeeeee  "+max_pitch); 
    }

    /// <summary>
    /// The spinner's forward direction from the previous frame, flattened onto the XZ plane.
    /// </summary>
    Vector3 lastPoint = Vector3.zero;
    /// <summary>
    /// Measures the angle between this frame's and last frame's flattened forward vectors and adds
    /// it to totalRotation. Vector3.Angle returns 0 to 180 degrees, so the count stays right only
    /// while the spinner turns less than half a revolution between frames. Both spin directions add
    /// positive degrees.
    /// </summary>
    void CalculateTurns()
    {
        Vector3 newPoint = spinner.transform.TransformDirection(Vector3.forward);
        newPoint.y = 0;

        float delta = Vector3.Angle(lastPoint, newPoint);

        if (Vector3.Cross(lastPoint, newPoint).y < 0)
        {
            // normal is pointing in -Y direction 
            delta *= 1;
        }
        totalRotation += delta;

        lastPoint = newPoint;

        text.text = Test.SetNum(nrOfRotations);
        slider.value = nrOfRotations;

        // With no saved best, 25 acts as the bar; the first session to pass 25 turns writes a real
        // best.
        if (PlayerPrefs.HasKey("BestScore"))
        {
            best_score = PlayerPrefs.GetInt("BestScore");
        }
        else
        {
            best_score = 25;
        }

        // The saved best is rewritten on every frame the count stays above it, so it tracks the
        // live count upward.
        if (nrOfRotations > best_score)
        {
            PlayerPrefs.SetInt("BestScore", nrOfRotations);
           swipes_status_text.gameObject.SetActive(false);
            if (!isBest)
            {
                StartCoroutine(SpawnParticles());
            }

        }

        best_score_text.text="Best: "+PlayerPrefs.GetInt("BestScore").ToString();
        spin_count_text.text=Test.SetNum(nrOfRotations);
        // Passes the live turn count, so tier upgrades can happen mid-spin.
        SetCurrentMode(nrOfRotations);
    }
    /// <summary>
    /// Set at start from the "Music" key; every sound in this class checks it except the level-up
    /// and design-select clicks.
    /// </summary>
    [HideInInspector]
    public bool ismusic;
    /// <summary>
    /// Plays three one-second bursts at fixed positions, destroying each one before the next
    /// begins. A burst and its sound are skipped if the game-over panel is already up. isBest is
    /// set first, so the caller's guard blocks restarts while this runs. Afterwards the in-game
    /// best label appears only during an active session.
    /// </summary>
    IEnumerator SpawnParticles()
    {
        isBest = true;
        if (!game_over_panel.activeSelf)
        {
            if (ismusic == true)
                music.GetComponent<AudioSource>().PlayOneShot(bomb_sound);
            sparx1 = Instantiate(sparx, new Vector3(-2f, -8f, 1), Quaternion.identity);
        }
        yield return new WaitForSeconds(1.0f);

        Destroy(sparx1);
        if (!game_over_panel.activeSelf)
        {
            sparx2 = Instantiate(sparx, new Vector3(1, -8f, 4), Quaternion.identity);
            if (ismusic == true)
                music.GetComponent<AudioSource>().PlayOneShot(bomb_sound);
        }
        yield return new WaitForSeconds(1.0f);

        Destroy(sparx2);
        if (!game_over_panel.activeSelf)
        {
            if (ismusic == true)
                music.GetComponent<AudioSource>().PlayOneShot(bomb_sound);
            sparx3 = Instantiate(sparx, new Vector3(1, -8f, 0), Quaternion.identity);
        }
        yield return new WaitForSeconds(1.0f);

        Destroy(sparx3);
        if (!game_over_panel.activeSelf)
        {
            if (swipe_started==true)
            best_score_text_gameplay.SetActive(true);
        }
    }
    /// <summary>
    /// Kept as fields so ShowGameOver can destroy any burst still alive when the spinner stops.
    /// </summary>
    GameObject sparx1, sparx2, sparx3;
    /// <summary>
    /// VelocityChange adds the amount straight to angular velocity, with mass and inertia ignored.
    /// The amount is swipe length × 10 × frame time: a 50-unit swipe at 0.016 s adds 8 rad/s. The
    /// speed cap and drag are re-read from PlayerPrefs on every swipe, so saved upgrades take
    /// effect at the next swipe.
    /// </summary>
    private void RightTorque()
    {
        swipe_multiplier = PlayerPrefs.GetInt("SwipMultiplier");
        spinner.GetComponent<Rigidbody>().AddTorque((Vector3.up * Swipemanager.Instance.deltaSwipe.magnitude * 10.0f * Time.deltaTime), ForceMode.VelocityChange);
        spinner.GetComponent<Rigidbody>().maxAngularVelocity = AngularVelocity();
        spinner.GetComponent<Rigidbody>().angularDrag = AngularDrag();
        if (ismusic == true)
            droppler.Play();

        print(spinner.GetComponent<Rigidbody>().angularDrag);
    }
    /// <summary>
    /// Same as RightTorque with the torque negated, so the spinner turns the other way about Y.
    /// </summary>
    private void LeftTorque()
    {
        swipe_multiplier = PlayerPrefs.GetInt("SwipMultiplier");
        spinner.GetComponent<Rigidbody>().AddTorque((Vector3.up * -Swipemanager.Instance.deltaSwipe.magnitude * 10.0f * Time.deltaTime), ForceMode.VelocityChange);
        spinner.GetComponent<Rigidbody>().maxAngularVelocity = AngularVelocity();
        spinner.GetComponent<Rigidbody>().angularDrag = AngularDrag();
        if (ismusic == true)
            droppler.Play();

    }
    /// <summary>
    /// Only after a swipe, and only on an exact zero speed. It starts ShowGameOver on every frame
    /// the speed stays zero; ShowGameOver re-checks after its own delay.
    /// </summary>
    private void CheckForStopping()
    {
        if (swipe_started)
        {
            if (spinner.GetComponent<Rigidbody>().angularVelocity.magnitude==0)
            {

                StartCoroutine(ShowGameOver());

            }
        }

    }
  /// <summary>
  /// Waits 1.9 s so the coin effect plays first, then adds current_rotations × the tier multiplier
  /// to the saved coins. Example: 30 turns at four gives 120 extra coins. It uses current_rotations
  /// captured in HideGameOver, because ResetGame has already zeroed the live count by then. The
  /// products use unchecked int arithmetic, so at the top tier anything past 4095 turns exceeds
  /// int.MaxValue and wraps.
  /// </summary>
  public  IEnumerator CalculateCoins()
    {
        yield return new WaitForSeconds(1.9f);
        // Re-read from PlayerPrefs rather than taken from the field, so the sum starts from the
        // stored balance.
        coin_count = PlayerPrefs.GetInt("CoinCount");
        switch (upgradeStatus)
        {
         
            case Upgrade.one:
               
                current_num_of_coins = current_rotations;
                total_coins = coin_count+current_rotations;
                break;

            
            case Upgrade.two:
               
                current_num_of_coins = current_rotations * 2;
                total_coins = coin_count + current_rotations*2;
                break;

            
            case Upgrade.four:
              
                current_num_of_coins = current_rotations * 4;
                total_coins = coin_count + current_rotations*4;
                break;

            
            case Upgrade.eight:
               
                current_num_of_coins = current_rotations * 8;           
                total_coins = coin_count + current_rotations*8;
                break;

          
            case Upgrade.sixteen:
              
                current_num_of_coins = current_rotations * 16;            
                total_coins = coin_count + current_rotations*16;
                break;

            
            case Upgrade.thirtytwo:
               
                current_num_of_coins = current_rotations * 32;                 
                total_coins = coin_count + current_rotations*32;
                break;

           
            case Upgrade.sixtyfour:
               
                current_num_of_coins = current_rotations * 64;                 
                total_coins = coin_count + current_rotations*64;
                break;

            
            case Upgrade.onetwentyeight:
               
                current_num_of_coins = current_rotations * 128;                  
                total_coins = coin_count + current_rotations*128;
                break;

           
            case Upgrade.twofiftysix:
                
                current_num_of_coins = current_rotations * 256;               
                total_coins = coin_count + current_rotations*256;
                break;

           
            case Upgrade.fivetwelve:
               
                current_num_of_coins = current_rotations * 512;               
                total_coins = coin_count + current_rotations*512;
                break;

            
            case Upgrade.onethousandtwentyfour:
              
                current_num_of_coins = current_rotations * 1024;              
                total_coins = coin_count + current_rotations*1024;
                break;

            
            case Upgrade.twothousandfourtyeight:
               
                current_num_of_coins = current_rotations * 2048;               
                total_coins = coin_count + current_rotations*2048;
                break;

            
            case Upgrade.fourzeroninesix:
               
                current_num_of_coins = current_rotations * 4096;          
                total_coins = coin_count + current_rotations*4096;
                break;

           
            case Upgrade.eightoneninetwo:
               
                current_num_of_coins = current_rotations * 8192;            
                total_coins = coin_count + current_rotations*8192;
                break;

            
            case Upgrade.sixteenthreeeightfour:
               
                current_num_of_coins = current_rotations * 16384;               
                total_coins = coin_count + current_rotations*16384;
                break;

            
            case Upgrade.thirtytwosevensixeight:
               
                current_num_of_coins = current_rotations * 32768;              
                total_coins = coin_count + current_rotations*32768;
                break;

            
            case Upgrade.sixtyfivefivethreesix:
               
                current_num_of_coins = current_rotations * 65536;               
                total_coins = coin_count + current_rotations*65536;
                break;

            
            case Upgrade.onethreeonezeroseventwo:
               
                current_num_of_coins = current_rotations * 131072;              
                total_coins = coin_count + current_rotations*131072;
                break;

            
            case Upgrade.twosixtwoonefourfour:
              
                current_num_of_coins = current_rotations * 262144;          
                total_coins = coin_count + current_rotations*262144;
                break;

            
            case Upgrade.fivetwofourtwoeighteight:
               
                current_num_of_coins = current_rotations * 524288;              
                total_coins = coin_count + current_rotations*524288;
                break;
           
        }
        // The label and the saved balance both take the new total.
        coin_count_text.text=Test.SetNum(total_coins);
        PlayerPrefs.SetInt("CoinCount", total_coins);
    }
    /// <summary>
    /// Computes the session reward from the live turn count for the game-over panel, using the same
    /// multipliers as CalculateCoins; it leaves the saved coin balance untouched.
    /// </summary>
    private void CalcCurrentNumOfCoins()
    {
        current_rotations = nrOfRotations;
        switch (upgradeStatus)
        {
            case Upgrade.one:
                current_num_of_coins = current_rotations;
                break;
            case Upgrade.two:
                current_num_of_coins = current_rotations * 2;
                break;
            case Upgrade.four:
                current_num_of_coins = current_rotations * 4;
                break;
            case Upgrade.eight:
                current_num_of_coins = current_rotations * 8;
                break;
            case Upgrade.sixteen:
                current_num_of_coins = current_rotations * 16;
                break;
            case Upgrade.thirtytwo:
                current_num_of_coins = current_rotations * 32;
                break;
            case Upgrade.sixtyfour:
                current_num_of_coins = current_rotations * 64;
                break;
            case Upgrade.onetwentyeight:
                current_num_of_coins = current_rotations * 128;
                break;
            case Upgrade.twofiftysix:
                current_num_of_coins = current_rotations * 256;
                break;
            case Upgrade.fivetwelve:
                current_num_of_coins = current_rotations * 512;
                break;
            case Upgrade.onethousandtwentyfour:
                current_num_of_coins = current_rotations * 1024;
                break;
            case Upgrade.twothousandfourtyeight:
                current_num_of_coins = current_rotations * 2048;
                break;
            case Upgrade.fourzeroninesix:
                current_num_of_coins = current_rotations * 4096;
                break;
            case Upgrade.eightoneninetwo:
                current_num_of_coins = current_rotations * 8192;
                break;
            case Upgrade.sixteenthreeeightfour:
                current_num_of_coins = current_rotations * 16384;
                break;
            case Upgrade.thirtytwosevensixeight:
                current_num_of_coins = current_rotations * 32768;
                break;
            case Upgrade.sixtyfivefivethreesix:
                current_num_of_coins = current_rotations * 65536;
                break;
            case Upgrade.onethreeonezeroseventwo:
                current_num_of_coins = current_rotations * 131072;
                break;
            case Upgrade.twosixtwoonefourfour:
                current_num_of_coins = current_rotations * 262144;
                break;
            case Upgrade.fivetwofourtwoeighteight:
                current_num_of_coins = current_rotations * 524288;
                break;
      
        }
    }
    /// <summary>
    /// Re-parses both tiers from PlayerPrefs every frame, picking up any step SetCurrentMode made
    /// earlier in the frame. It sets the multiplier label and plays the upgrade animation when the
    /// stored tier differs from the previous one; tier one never animates. Writing both keys equal
    /// at the end makes each change fire only once.
    /// </summary>
    private void SetStatusText()
    {

        upgradeStatus = (Upgrade)Enum.Parse(typeof(Upgrade), PlayerPrefs.GetString("StoredEnumUpgrade"));
        PreviousStatus = (Upgrade)Enum.Parse(typeof(Upgrade), PlayerPrefs.GetString("PreviousEnumUpgrade"));
        switch (upgradeStatus)
        {
            case Upgrade.one:
               
               
                mode_text.text = "X1";
                break;

            case Upgrade.two:
               
              
                mode_text.text = "X2";
                if (PreviousStatus != upgradeStatus)
                {

                    StatusUpdated();
                 
                }
                break;

            case Upgrade.four:              
                mode_text.text = "X4";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                  
                }
                break;

            case Upgrade.eight:
                mode_text.text = "X8";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

            case Upgrade.sixteen:
                mode_text.text = "X16";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

            case Upgrade.thirtytwo:
                mode_text.text = "X32";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

            case Upgrade.sixtyfour:
                mode_text.text = "X64";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;
           
            case Upgrade.onetwentyeight:
                mode_text.text = "X128";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

            case Upgrade.twofiftysix:
                mode_text.text = "X256";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

           case Upgrade.fivetwelve:
                mode_text.text = "X512";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;

            case Upgrade.onethousandtwentyfour:
                mode_text.text = "X1k";
                if (PreviousStatus != upgradeStatus)
                {
                    print("-----------------------");
                    StatusUpdated();
                }
                break;
            
           case Upgrade.twothousandfourtyeight:
                mode_text.text = "X2k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                    print("-----------------------");
                }
                break;

           case Upgrade.fourzeroninesix:
                mode_text.text = "X4k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.eightoneninetwo:
                mode_text.text = "X8k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.sixteenthreeeightfour:
                mode_text.text = "X16k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;
           
           case Upgrade.thirtytwosevensixeight:
                mode_text.text = "X32k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.sixtyfivefivethreesix:
                mode_text.text = "X64k";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.onethreeonezeroseventwo:
                mode_text.text = "X1L";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.twosixtwoonefourfour:
                mode_text.text = "X2L";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;

           case Upgrade.fivetwofourtwoeighteight:
                mode_text.text = "X5L";
                if (PreviousStatus != upgradeStatus)
                {
                    StatusUpdated();
                }
                break;
           
        }
        // From here on the saved previous tier equals the current one until SetCurrentMode steps
        // it again.
        PlayerPrefs.SetString("StoredEnumUpgrade", upgradeStatus.ToString());
        PlayerPrefs.SetString("PreviousEnumUpgrade", upgradeStatus.ToString());
    }

    /// <summary>
    /// Shows the upgrade label and raises the animator flag; StopAnim lowers it one second later.
    /// </summary>
    private void StatusUpdated()
    {

        upgrade_text.SetActive(true);
        upgrade_animator.GetComponent<Animator>().SetBool("update_animation", true);
        StartCoroutine(StopAnim());
    }
    /// <summary>
    /// Clears the flag and forces the idle state, so the next upgrade can start the animation
    /// again.
    /// </summary>
    IEnumerator StopAnim()
    {
        yield return new WaitForSeconds(1.0f);
        upgrade_animator.GetComponent<Animator>().SetBool("update_animation", false);
        upgrade_animator.GetComponent<Animator>().Play("idle_upgrade");
    }
    bool update_animation;
    int num_of_turns_upgrading;
    int index_to_verify;
    /// <summary>
    /// Raises the tier by one when the live turn count passes the saved threshold, then raises the
    /// threshold: doubled below 200, times 1.5 from 200. From the default, the thresholds run 25,
    /// 50, 100, 200, 300, 450. It makes at most one step per frame but runs every frame, so a
    /// session reaching 60 turns passes 25 and then 50 and ends two tiers up. The threshold
    /// persists across sessions.
    /// </summary>
    private void SetCurrentMode(int num_of_turns)
    {
        if (PlayerPrefs.HasKey("NumOfTurnsForUpgrading"))
        {
            num_of_turns_upgrading = PlayerPrefs.GetInt("NumOfTurnsForUpgrading");
            index_to_verify = PlayerPrefs.GetInt("IndexToBeVerified");
        }
        else
        {
            num_of_turns_upgrading = 25;
            index_to_verify = 0;
            PlayerPrefs.SetInt("NumOfTurnsForUpgrading", num_of_turns_upgrading);
            PlayerPrefs.SetInt("IndexToBeVerified", index_to_verify);
        }

        // IsUpgradeble is checked after the turn test, so it only runs once the threshold is
        // passed.
        if (num_of_turns > num_of_turns_upgrading && IsUpgradeble(index_to_verify))
        {
            upgradeStatus = upgradeStatus + 1;
            if (num_of_turns_upgrading >= 200)
            {
                num_of_turns_upgrading = (int)(num_of_turns_upgrading * 1.5f);
            }
            else
            {
                num_of_turns_upgrading *= 2;
            }
        }

        PlayerPrefs.SetInt("NumOfTurnsForUpgrading", num_of_turns_upgrading);
        PlayerPrefs.SetString("StoredEnumUpgrade", upgradeStatus.ToString());
    }

    /// <summary>
    /// Returns true as soon as any enum name from current_index onward differs from the current
    /// tier's name. From index 0, "one" differs for every tier above one, and "two" differs when
    /// the tier is one.
    /// </summary>
    private bool IsUpgradeble(int current_index)
    {
        var enums = System.Enum.GetNames(typeof(Upgrade));
        for (int i = current_index; i < enums.Length; i++)
        {
            if (upgradeStatus.ToString() != enums[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Waits 0.1 s and checks the spinner is still stopped before ending the session. The end
    /// button hides whether or not the check passes.
    /// </summary>
    IEnumerator ShowGameOver()
    {
        yield return new WaitForSeconds(0.1f);
        end_btn.SetActive(false);
        if (swipe_started)
        {
            if (spinner.GetComponent<Rigidbody>().angularVelocity.magnitude ==0)
            {
                best_score_text_gameplay.SetActive(false);
                spinner.SetActive(false);
                if (sparx1 != null)
                {
                    Destroy(sparx1);
                }
                if (sparx2 != null)
                {
                    Destroy(sparx2);
                }
                if (sparx3 != null)
                {
                    Destroy(sparx3);
                }
                game_over_panel.SetActive(true);
                swipes_status_text.text =string.Empty;
              
               
                // Fills current_num_of_coins, which both reward labels here and the later
                // SpawnCoins call read.
                CalcCurrentNumOfCoins();
              

                Reward_count_text.text ="REWARDS : "+ Test.SetNum(current_num_of_coins);
                reward_count_text.text = Test.SetNum(current_num_of_coins);
            }
        }

    }
    /// <summary>
    /// Restores the pre-swipe menu and records the session. current_rotations is captured here,
    /// before StartHiding resets the count, and is added to the saved "CurrentSpinsCount" that
    /// LevelUpdate measures. Saving the previous tier as the current one stops an upgrade animation
    /// from replaying next session.
    /// </summary>
    public void HideGameOver()
    {

        if (ismusic == true)
            music.GetComponent<AudioSource>().PlayOneShot(btn_click);
        swipe_started = false;
        bottom_mask.SetActive(true);
        best_score_text_gameplay.SetActive(false);
        buttons_panel.SetActive(true);
        swipes_status_text.gameObject.SetActive(true);
        
        current_rotations = nrOfRotations;
        PlayerPrefs.SetString("PreviousEnumUpgrade", upgradeStatus.ToString());
        PlayerPrefs.SetInt("CurrentSpinsCount", PlayerPrefs.GetInt("CurrentSpinsCount") + current_rotations);
        upgrade_text.SetActive(false);
        StartCoroutine(StartHiding());
      
    }
    /// <summary>
    /// The coin effect and the delayed banking start before ResetGame zeroes the counters; both
    /// read values captured earlier, so the reset does not alter the reward.
    /// </summary>
    IEnumerator StartHiding()
    {
        yield return new WaitForSeconds(0.02f);
        isBest = false;
        game_over_panel.SetActive(false);
        spinner.SetActive(true);
        coin.SetActive(true);
        if (ismusic == true)
            music.GetComponent<AudioSource>().PlayOneShot(gift_collection);
        // Passes the reward that ShowGameOver computed; SpawnCoins caps the number of visible
        // coins at 40.
        StartCoroutine(SpawnCoins(current_num_of_coins));
        StartCoroutine(CalculateCoins());
        ResetGame();
    }
    /// <summary>
    /// Spawns one coin every 0.01 s, up to maxcoins, as children of the canvas at random anchored
    /// positions. Each coin is destroyed 1.5 s after it appears. Random.Range with ints excludes
    /// the upper bound, so x runs from -30 to 64.
    /// </summary>
    public IEnumerator SpawnCoins(int current_num_of_coins)
    {
        int count = current_num_of_coins;
        if (count > maxcoins)
        {
            count = maxcoins;
        }
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(0.01f);
            spawned_coins[i] = Instantiate(coin, transform.position, Quaternion.identity);
            spawned_coins[i].transform.parent = canvas.transform;
            spawned_coins[i].transform.localScale = new Vector3(2, 2, 2);
            spawned_coins[i].name = i.ToString();
            int rand1 = UnityEngine.Random.Range(-30, 65);
            int rand2 = UnityEngine.Random.Range(25,-25);
            spawned_coins[i].GetComponent<RectTransform>().anchoredPosition3D=new Vector3(rand1,rand2,0);
          
            StartCoroutine(DestroyCoin(spawned_coins[i]));
        }
    }

    /// <summary>
    /// Zeroes the degree total through the setter and re-opens all five swipes for the next
    /// session.
    /// </summary>
    void ResetGame()
    {
        nrOfRotations = 0;
        swipe_count = 0;
        // Sets the next session's slider range as at start: the saved best plus 20 above 40, else 50.
        slider.maxValue = PlayerPrefs.GetInt("BestScore") > maxcoins ? PlayerPrefs.GetInt("BestScore") + 20 : 50;
    }
    /// <summary>
    /// Removes one spawned coin after its 1.5 s display time.
    /// </summary>
    IEnumerator DestroyCoin(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(go);
    }

    /// <summary>
    /// Ensures the "SwipMultiplier" key exists, defaulting to 5, and loads it into swipe_multiplier
    /// each frame.
    /// </summary>
    void CalculateRPM()
    {
        if (PlayerPrefs.HasKey("SwipMultiplier"))
        {
            swipe_multiplier = PlayerPrefs.GetInt("SwipMultiplier");
        }
        else
        {
            swipe_multiplier = 5;
            PlayerPrefs.SetInt("SwipMultiplier", swipe_multiplier);
        }
    }

    public float current_angular_drag;
    public float current_angular_velocity;
    float multiplier;

    /// <summary>
    /// Returns the saved Rigidbody speed cap in rad/s and writes a default of 30 when the key is
    /// missing. "Multiplier" is loaded only when the cap key already exists.
    /// </summary>
    float AngularVelocity()
    {
       if (PlayerPrefs.HasKey("CurrentAngularVelocity"))
        {
            current_angular_velocity = PlayerPrefs.GetFloat("CurrentAngularVelocity");
            multiplier = PlayerPrefs.GetFloat("Multiplier");
        }
        else
        {
            current_angular_velocity = 30;
            PlayerPrefs.SetFloat("CurrentAngularVelocity", current_angular_velocity);
        }
        return current_angular_velocity;
    }

    /// <summary>
    /// Returns the saved angular drag, writing a default of 0.5 when the key is missing.
    /// </summary>
    float AngularDrag()
    {
       
        if (PlayerPrefs.HasKey("CurrentAngularDrag"))
        {
            current_angular_drag = PlayerPrefs.GetFloat("CurrentAngularDrag");
        }
        else
        {
            current_angular_drag = 0.5f;
            PlayerPrefs.SetFloat("CurrentAngularDrag", current_angular_drag);
        }

        return current_angular_drag;
    }

    public Text mode_text;
    public bool is_enable_swipe;
    public bool is_coins_called;
    private int current_spins_for_level_clear;
    private int total_spins_for_level_clear;
    private int level_num;
    public Text level_num_text;

    /// <summary>
    /// Keeps the level progress slider in step with the saved turn total and target. Once the total
    /// strictly exceeds the target (101 of 100, for instance), the slider gives way to the level-up
    /// button.
    /// </summary>
    private void LevelUpdate()
    {
        current_spins_for_level_clear = PlayerPrefs.GetInt("CurrentSpinsCount");
        total_spins_for_level_clear = PlayerPrefs.GetInt("TotalSpinsForLevelClear");
        total_spins_slider.value = current_spins_for_level_clear;
        total_spins_slider.maxValue = total_spins_for_level_clear;
        level_num_text.text = "Level " + PlayerPrefs.GetInt("LevelNum");

        if (current_spins_for_level_clear > total_spins_for_level_clear)
        {
            total_spins_slider.gameObject.SetActive(false);
            level_up_btn.SetActive(true);
        }
    }

    /// <summary>
    /// Advances the saved level and design number, unlocks the design at the old number minus one
    /// (a zero-based list index), and starts a new progress round with the target raised by 100.
    /// From design number 7 onward, each level-up also shifts the design list 300 units left and
    /// saves that offset for Start to restore.
    /// </summary>
    public void OnLevelCLick()
    {
        level_num = PlayerPrefs.GetInt("LevelNum");
       int current_image_sprite_num = PlayerPrefs.GetInt("CurrentSpriteNum");
        level_num++;
        PlayerPrefs.SetInt("LevelNum", level_num);
      
       current_sprite_num= PlayerPrefs.GetInt("CurrentSpriteNum");
        current_sprite_num = current_sprite_num + 1;
        PlayerPrefs.SetInt("CurrentSpriteNum", current_sprite_num);
        if (current_sprite_num > 6)
        {
            if (PlayerPrefs.HasKey("ValueForScroll"))
            {
                value_for_scroll = PlayerPrefs.GetFloat("ValueForScroll");
            }
            else
            {
                value_for_scroll = 0;
                PlayerPrefs.SetFloat("ValueForScroll", value_for_scroll);
               
            }
            value_for_scroll -= 300f;
            content.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(value_for_scroll, 0, 0);
            PlayerPrefs.SetFloat("ValueForScroll", value_for_scroll);
            print("coming in to value for scroll *********" + value_for_scroll);
        }
        music.GetComponent<AudioSource>().PlayOneShot(gift2_clip);
        // With an old design number of 1, index 0 is animated and unlocked here, and the saved
        // number becomes 2.
        FidgetList.instance.question_img_list[current_image_sprite_num - 1].GetComponent<Animator>().Play("question");
        UnlockDesign(current_image_sprite_num - 1);
        level_num_text.text = "Level " + PlayerPrefs.GetInt("LevelNum");
        current_spins_for_level_clear = 0;
        PlayerPrefs.SetInt("CurrentSpinsCount", current_spins_for_level_clear);
        // Builds on the target LevelUpdate loaded this frame: 100 becomes 200.
        PlayerPrefs.SetInt("TotalSpinsForLevelClear", total_spins_for_level_clear + 100);
        total_spins_slider.gameObject.SetActive(true);
        level_up_btn.SetActive(false);
    }
    /// <summary>
    /// Shows the design's image on its question button and makes the button choosable.
    /// </summary>
    void UnlockDesign(int index)
    {
        // The same index is used in both lists, so question_img_list and fidget_img_list must stay
        // in matching order.
        FidgetList.instance.question_img_list[index].GetComponent<Image>().sprite = FidgetList.instance.fidget_img_list[index].GetComponent<Image>().sprite;
        FidgetList.instance.question_img_list[index].GetComponent<Button>().interactable = true;
    }
    public GameObject content;
   private int current_sprite_num;
    private int rot_count;
  private  float value_for_scroll;
    /// <summary>
    /// The button's object name is read as a 1-based design number; int.Parse throws if it is not
    /// numeric. The current spinner is destroyed and the matching prefab is created inactive at a
    /// fixed position; StartHiding activates it. A number with no matching prefab leaves the
    /// spinner as it is.
    /// </summary>
    public void OnQueButtonClicked(GameObject go)
    {
        selected_text.SetActive(true);
       int index= int.Parse(go.name);
        music.GetComponent<AudioSource>().PlayOneShot(btn_click);
        index--;
       for (int i = 0; i < FidgetList.instance.fidget_obj_list.Count; i++)
        {
            if (index == i)
            {
                Destroy(spinner);
                spinner = Instantiate(FidgetList.instance.fidget_obj_list[i], new Vector3(0, -1.5f, -0.04f),Quaternion.identity);
                spinner.SetActive(false);
            }
        }
    }
    bool stop_spinning;
    /// <summary>
    /// Caps the speed at 2 rad/s and sets drag to 2 so the spinner winds down to the zero speed
    /// CheckForStopping waits for. These limits hold until the next swipe reloads the saved cap and
    /// drag. It also clears the mouse_down flag on HoldingDetection.instance.
    /// </summary>
    public void StopSpinning()
    {
        stop_spinning = true;
        spinner.GetComponent<Rigidbody>().maxAngularVelocity = 2;
        spinner.GetComponent<Rigidbody>().angularDrag =2;
        HoldingDetection.instance.mouse_down = false;
    }

}
