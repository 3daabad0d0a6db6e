/*
 * Holds the string keys the game uses to save and load values, such as Test reading and writing
 * the saved coin total through Tags.CoinCount with PlayerPrefs. Each constant's text matches its
 * own name, and the class has only constants and no instance state.
 */
using UnityEngine;

public class Tags : MonoBehaviour {

	//peristance
	public const string SwipMultiplier="SwipMultiplier";
	public const string Music="Music";
	public const string BestScore = "BestScore";//highscore keyword
	/// <summary>
	/// Test.CalculateCoins reads this key with PlayerPrefs.GetInt, adds the offline reward, and
	/// writes the sum back under the same key.
	/// </summary>
	public const string CoinCount="CoinCount";
	public const string TotalSpinsForLevelClear="TotalSpinsForLevelClear";
	public const string CurrentSpinsCount="CurrentSpinsCount";
	public const string LevelNum="LevelNum";
	public const string CurrentSpriteNum="CurrentSpriteNum";
	public const string ValueForScroll="ValueForScroll";

	public const string StoredEnumUpgrade="StoredEnumUpgrade";
	public const string PreviousEnumUpgrade="PreviousEnumUpgrade";
	public const string StoredEnumUpgradePower="StoredEnumUpgradePower";
	public const string CurrentAngularDrag="CurrentAngularDrag";
	public const string CurrentAngularVelocity="CurrentAngularVelocity";
	public const string CoinsNeededForSpinnerSpeeder="CoinsNeededForSpinnerSpeeder";
	public const string CoinsNeededForGreesedWheel="CoinsNeededForGreesedWheel";
	public const string CoinsNeededForRestLessEarner="CoinsNeededForRestLessEarner";
	/// <summary>
	/// The bound keys come in lower and upper pairs, one pair for each of the three names spelled
	/// as they stand.
	/// </summary>
	public const string LowerBoundSpinSpeder="LowerBoundSpinSpeder";
	public const string UpperBoundSpinSpeder="UpperBoundSpinSpeder";
	public const string LowerBoundGreesedWheel="LowerBoundGreesedWheel";
	public const string UpperBoundGreesedWheel="UpperBoundGreesedWheel";
	public const string LowerBoundRestLessEarner="LowerBoundRestLessEarner";
	public const string UpperBoundRestLessEarner="UpperBoundRestLessEarner";

	public const string SpinnerCount="SpinnerCount";
	public const string GreesedCount="GreesedCount";
	public const string RestLessEarnerCount="RestLessEarnerCount";

	//Multiplier
	public const string Multiplier="Multiplier";
	public const string NumOfTurnsForUpgrading="NumOfTurnsForUpgrading";
	public const string IndexToBeVerified="IndexToBeVerified";

	/// <summary>
	/// Use these constants rather than retyping the strings, because a key saved under one spelling
	/// reads back only under that exact spelling.
	/// </summary>
	public const string SpinMultiplier="SpinMultiplier";
	public const string TotalSpinsInGame="TotalSpinsInGame";
}
