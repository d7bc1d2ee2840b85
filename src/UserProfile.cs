/*
 * Holds the player's saved progress, currency, selections and one-time flags, each mirrored in a
 * PlayerPrefs key. Every property setter updates its backing field and writes the matching key at
 * once, so assigning a property is also how a value gets persisted. load rebuilds the object by
 * reading each key and assigning it through those setters. saveDefaultValue resets the fields to
 * starting values, writes the keys and flushes with PlayerPrefs.Save. Int keys read back as 0 when
 * absent, but the three enum keys are parsed from stored names that must match a member.
 */
using System;
using UnityEngine;

public class UserProfile : Profile
{
	/// <summary>
	/// These are the PlayerPrefs key names. Saves are looked up by the stored strings, not by the
	/// field names, so changing a value here makes data saved under the old key unreachable. The
	/// fields are static and writable, so every instance shares them.
	/// </summary>
	public static string Tips_Tag = "Tips";

	public static string Star_Tag = "Star";

	public static string Coins_Tag = "Coin";

	public static string LevelType_Tag = "LevelType";

	public static string EasyLevel_Tag = "EasyLevel";

	public static string NormalLevel_Tag = "NormalLevel";

	public static string HardLevel_Tag = "HardLevel";

	public static string ChallengeLevel_Tag = "ChallengeLevel";

	public static string SelectMap_Tag = "SelectMap";

	public static string GameType_Tag = "GameType";

	public static string UnlockGemstone_Tag = "UnlockGemstone";

	public static string UnlockCandy_Tag = "UnlockCandy";

	public static string UnlockSpar_Tag = "UnlockSpar";

	public static string UnlockEmotion1_Tag = "UnlockEmotion1";

	public static string UnlockEmotion2_Tag = "UnlockEmotion2";

	public static string SelectSpriteStyle_tag = "SelectSpriteStyle";

	public static string RandomCoin_Tag = "RandomCoin";

	public static string UnlockEasyLevel_Tag = "UnlockEasyLevel";

	public static string UnlockNormalLevel_Tag = "UnlockNormalLevel";

	public static string UnlockHardLevel_Tag = "UnlockHardLevel";

	public static string UnlockChallengeLevel_Tag = "UnlockChallengeLevel";

	public static string FirstGiveParise_Tag = "FirstGiveParise";

	public static string ShareFacebook_Tag = "ShareFacebook";

	public static string FirstGuide_Tag = "FirstGuide";

	/// <summary>
	/// The key string differs from the field and property names. Keep it as written so existing
	/// saves still load.
	/// </summary>
	public static string FirstTipGuide_Tag = "FirstTipGuid";

	/// <summary>
	/// These backing fields hold the in-memory copy. Assigning them directly, as saveDefaultValue
	/// does, skips the PlayerPrefs write that the properties perform.
	/// </summary>
	private int firstTipsGuide;

	private int firstGuide;

	private int shareFacebookCount;

	private int isFirstGiveParise;

	private int unlockEasyLevel;

	private int unlockNormalLevel;

	private int unlockHardLevel;

	private int unlockChallengeLevel;

	private int randomCoin;

	private int unlockGemstone;

	private int unlockCandy;

	private int unlockSpar;

	private int unlockEmotion1;

	private int unlockEmotion2;

	private int star;

	private LevelType selectLevelType;

	private GameType selectGameType;

	private SpriteStyle selectCellStyle;

	private int coins;

	private int tips;

	private int easyLevel;

	private int normalLevel;

	private int hardLevel;

	private int challengeLevel;

	private int selectMap;

	/// <summary>
	/// Each setter writes to PlayerPrefs without calling PlayerPrefs.Save. The value reaches disk
	/// only when Save runs, as at the end of saveDefaultValue, or when Unity flushes preferences
	/// itself.
	/// </summary>
	public int FirstTipGuide
	{
		get
		{
			return this.firstTipsGuide;
		}
		set
		{
			this.firstTipsGuide = value;
			PlayerPrefs.SetInt(UserProfile.FirstTipGuide_Tag, this.firstTipsGuide);
		}
	}

	public int FirstGuide
	{
		get
		{
			return this.firstGuide;
		}
		set
		{
			this.firstGuide = value;
			PlayerPrefs.SetInt(UserProfile.FirstGuide_Tag, this.firstGuide);
		}
	}

	/// <summary>
	/// This holds a count, and the setter stores whatever value is assigned. Incrementing means
	/// reading and assigning the sum: for example, 2 becomes 3 and the key is updated to 3.
	/// </summary>
	public int ShareFacebookCount
	{
		get
		{
			return this.shareFacebookCount;
		}
		set
		{
			this.shareFacebookCount = value;
			PlayerPrefs.SetInt(UserProfile.ShareFacebook_Tag, this.shareFacebookCount);
		}
	}

	public int IsFirstGiveParise
	{
		get
		{
			return this.isFirstGiveParise;
		}
		set
		{
			this.isFirstGiveParise = value;
			PlayerPrefs.SetInt(UserProfile.FirstGiveParise_Tag, this.isFirstGiveParise);
		}
	}

	/// <summary>
	/// The unlock values are plain ints. saveDefaultValue starts UnlockEasyLevel at 1 and the other
	/// three at 0.
	/// </summary>
	public int UnlockEasyLevel
	{
		get
		{
			return this.unlockEasyLevel;
		}
		set
		{
			this.unlockEasyLevel = value;
			PlayerPrefs.SetInt(UserProfile.UnlockEasyLevel_Tag, this.unlockEasyLevel);
		}
	}

	public int UnlockNormalLevel
	{
		get
		{
			return this.unlockNormalLevel;
		}
		set
		{
			this.unlockNormalLevel = value;
			PlayerPrefs.SetInt(UserProfile.UnlockNormalLevel_Tag, this.unlockNormalLevel);
		}
	}

	public int UnlockHardLevel
	{
		get
		{
			return this.unlockHardLevel;
		}
		set
		{
			this.unlockHardLevel = value;
			PlayerPrefs.SetInt(UserProfile.UnlockHardLevel_Tag, this.unlockHardLevel);
		}
	}

	public int UnlockChallengeLevel
	{
		get
		{
			return this.unlockChallengeLevel;
		}
		set
		{
			this.unlockChallengeLevel = value;
			PlayerPrefs.SetInt(UserProfile.UnlockChallengeLevel_Tag, this.unlockChallengeLevel);
		}
	}

	public int RandomCoin
	{
		get
		{
			return this.randomCoin;
		}
		set
		{
			this.randomCoin = value;
			PlayerPrefs.SetInt(UserProfile.RandomCoin_Tag, this.randomCoin);
		}
	}

	public int UnlockGemstone
	{
		get
		{
			return this.unlockGemstone;
		}
		set
		{
			this.unlockGemstone = value;
			PlayerPrefs.SetInt(UserProfile.UnlockGemstone_Tag, this.unlockGemstone);
		}
	}

	public int UnlockCandy
	{
		get
		{
			return this.unlockCandy;
		}
		set
		{
			this.unlockCandy = value;
			PlayerPrefs.SetInt(UserProfile.UnlockCandy_Tag, this.unlockCandy);
		}
	}

	public int UnlockSpar
	{
		get
		{
			return this.unlockSpar;
		}
		set
		{
			this.unlockSpar = value;
			PlayerPrefs.SetInt(UserProfile.UnlockSpar_Tag, this.unlockSpar);
		}
	}

	public int UnlockEmotion1
	{
		get
		{
			return this.unlockEmotion1;
		}
		set
		{
			this.unlockEmotion1 = value;
			PlayerPrefs.SetInt(UserProfile.UnlockEmotion1_Tag, this.unlockEmotion1);
		}
	}

	public int UnlockEmotion2
	{
		get
		{
			return this.unlockEmotion2;
		}
		set
		{
			this.unlockEmotion2 = value;
			PlayerPrefs.SetInt(UserProfile.UnlockEmotion2_Tag, this.unlockEmotion2);
		}
	}

	public int Star
	{
		get
		{
			return this.star;
		}
		set
		{
			this.star = value;
			PlayerPrefs.SetInt(UserProfile.Star_Tag, this.star);
		}
	}

	/// <summary>
	/// Stored by enum member name through ToString. Renaming a LevelType member breaks load for
	/// saves holding the old name, but reordering members does not.
	/// </summary>
	public LevelType SelectLevelType
	{
		get
		{
			return this.selectLevelType;
		}
		set
		{
			this.selectLevelType = value;
			PlayerPrefs.SetString(UserProfile.LevelType_Tag, this.selectLevelType.ToString());
		}
	}

	public GameType SelectGameType
	{
		get
		{
			return this.selectGameType;
		}
		set
		{
			this.selectGameType = value;
			PlayerPrefs.SetString(UserProfile.GameType_Tag, this.selectGameType.ToString());
		}
	}

	/// <summary>
	/// Written under SelectSpriteStyle_tag and parsed back with Enum.Parse in load, so only member
	/// names of SpriteStyle round-trip.
	/// </summary>
	public SpriteStyle SelectCellStyle
	{
		get
		{
			return this.selectCellStyle;
		}
		set
		{
			this.selectCellStyle = value;
			PlayerPrefs.SetString(UserProfile.SelectSpriteStyle_tag, this.selectCellStyle.ToString());
		}
	}

	/// <summary>
	/// There is no clamp or range check: any int, negative included, is stored exactly as assigned.
	/// </summary>
	public int Coins
	{
		get
		{
			return this.coins;
		}
		set
		{
			this.coins = value;
			PlayerPrefs.SetInt(UserProfile.Coins_Tag, this.coins);
		}
	}

	public int Tips
	{
		get
		{
			return this.tips;
		}
		set
		{
			this.tips = value;
			PlayerPrefs.SetInt(UserProfile.Tips_Tag, this.tips);
		}
	}

	public int EasyLevel
	{
		get
		{
			return this.easyLevel;
		}
		set
		{
			this.easyLevel = value;
			PlayerPrefs.SetInt(UserProfile.EasyLevel_Tag, this.easyLevel);
		}
	}

	public int NormalLevel
	{
		get
		{
			return this.normalLevel;
		}
		set
		{
			this.normalLevel = value;
			PlayerPrefs.SetInt(UserProfile.NormalLevel_Tag, this.normalLevel);
		}
	}

	public int HardLevel
	{
		get
		{
			return this.hardLevel;
		}
		set
		{
			this.hardLevel = value;
			PlayerPrefs.SetInt(UserProfile.HardLevel_Tag, this.hardLevel);
		}
	}

	public int ChallengeLevel
	{
		get
		{
			return this.challengeLevel;
		}
		set
		{
			this.challengeLevel = value;
			PlayerPrefs.SetInt(UserProfile.ChallengeLevel_Tag, this.challengeLevel);
		}
	}

	/// <summary>
	/// SelectMap is a plain int with no bounds check here; saveDefaultValue sets it to 0.
	/// </summary>
	public int SelectMap
	{
		get
		{
			return this.selectMap;
		}
		set
		{
			this.selectMap = value;
			PlayerPrefs.SetInt(UserProfile.SelectMap_Tag, this.selectMap);
		}
	}

	public override void load()
	{
		// Assigning through the properties also writes each value back to its key. For any int key
		// that was missing, this creates the key with 0.
		this.Tips = PlayerPrefs.GetInt(UserProfile.Tips_Tag);
		this.Star = PlayerPrefs.GetInt(UserProfile.Star_Tag);
		this.Coins = PlayerPrefs.GetInt(UserProfile.Coins_Tag);
		// Enum.Parse throws if the stored string is not a LevelType member name. The exception
		// stops load here and leaves every later field at its previous value.
		this.SelectLevelType = (LevelType)Enum.Parse(typeof(LevelType), PlayerPrefs.GetString(UserProfile.LevelType_Tag));
		this.EasyLevel = PlayerPrefs.GetInt(UserProfile.EasyLevel_Tag);
		this.NormalLevel = PlayerPrefs.GetInt(UserProfile.NormalLevel_Tag);
		this.HardLevel = PlayerPrefs.GetInt(UserProfile.HardLevel_Tag);
		this.ChallengeLevel = PlayerPrefs.GetInt(UserProfile.ChallengeLevel_Tag);
		this.SelectMap = PlayerPrefs.GetInt(UserProfile.SelectMap_Tag);
		// A failed GameType parse leaves the fields set by the lines above already loaded and
		// everything below still holding old values.
		this.SelectGameType = (GameType)Enum.Parse(typeof(GameType), PlayerPrefs.GetString(UserProfile.GameType_Tag));
		this.UnlockGemstone = PlayerPrefs.GetInt(UserProfile.UnlockGemstone_Tag);
		this.UnlockCandy = PlayerPrefs.GetInt(UserProfile.UnlockCandy_Tag);
		this.UnlockSpar = PlayerPrefs.GetInt(UserProfile.UnlockSpar_Tag);
		this.UnlockEmotion1 = PlayerPrefs.GetInt(UserProfile.UnlockEmotion1_Tag);
		this.UnlockEmotion2 = PlayerPrefs.GetInt(UserProfile.UnlockEmotion2_Tag);
		// This is the last of the three name-based parses. A failure here leaves RandomCoin and
		// every field after it unloaded.
		this.SelectCellStyle = (SpriteStyle)Enum.Parse(typeof(SpriteStyle), PlayerPrefs.GetString(UserProfile.SelectSpriteStyle_tag));
		this.RandomCoin = PlayerPrefs.GetInt(UserProfile.RandomCoin_Tag);
		this.UnlockEasyLevel = PlayerPrefs.GetInt(UserProfile.UnlockEasyLevel_Tag);
		this.UnlockNormalLevel = PlayerPrefs.GetInt(UserProfile.UnlockNormalLevel_Tag);
		this.UnlockHardLevel = PlayerPrefs.GetInt(UserProfile.UnlockHardLevel_Tag);
		this.UnlockChallengeLevel = PlayerPrefs.GetInt(UserProfile.UnlockChallengeLevel_Tag);
		this.IsFirstGiveParise = PlayerPrefs.GetInt(UserProfile.FirstGiveParise_Tag);
		this.ShareFacebookCount = PlayerPrefs.GetInt(UserProfile.ShareFacebook_Tag);
		this.FirstGuide = PlayerPrefs.GetInt(UserProfile.FirstGuide_Tag);
		this.FirstTipGuide = PlayerPrefs.GetInt(UserProfile.FirstTipGuide_Tag);
	}

	/// <summary>
	/// Resets every field to its starting value: 5 tips, UnlockEasyLevel 1, Easy level type,
	/// NormalLevel game type, Classic style, and 0 for each other int.
	/// </summary>
	public override void saveDefaultValue()
	{
		// Direct field writes skip the property setters, so each key below is written only by the
		// explicit PlayerPrefs calls that follow.
		this.tips = 5;
		this.star = 0;
		this.coins = 0;
		this.selectLevelType = LevelType.Easy;
		this.selectGameType = GameType.NormalLevel;
		this.easyLevel = 0;
		this.normalLevel = 0;
		this.hardLevel = 0;
		this.challengeLevel = 0;
		this.selectMap = 0;
		this.unlockGemstone = 0;
		this.unlockCandy = 0;
		this.unlockSpar = 0;
		this.unlockEmotion1 = 0;
		this.unlockEmotion2 = 0;
		this.selectCellStyle = SpriteStyle.Classic;
		this.randomCoin = 0;
		this.unlockEasyLevel = 1;
		this.unlockNormalLevel = 0;
		this.unlockHardLevel = 0;
		this.unlockChallengeLevel = 0;
		this.isFirstGiveParise = 0;
		this.shareFacebookCount = 0;
		this.firstGuide = 0;
		this.firstTipsGuide = 0;
		// Writes each reset value to its key, including the three enum names as strings, so a
		// later load can parse those enums.
		PlayerPrefs.SetInt(UserProfile.FirstTipGuide_Tag, this.firstTipsGuide);
		PlayerPrefs.SetInt(UserProfile.FirstGuide_Tag, this.firstGuide);
		PlayerPrefs.SetInt(UserProfile.Tips_Tag, this.tips);
		PlayerPrefs.SetInt(UserProfile.Star_Tag, this.star);
		PlayerPrefs.SetInt(UserProfile.SelectMap_Tag, this.selectMap);
		PlayerPrefs.SetInt(UserProfile.Coins_Tag, this.coins);
		PlayerPrefs.SetString(UserProfile.LevelType_Tag, this.selectLevelType.ToString());
		PlayerPrefs.SetString(UserProfile.GameType_Tag, this.selectGameType.ToString());
		PlayerPrefs.SetInt(UserProfile.EasyLevel_Tag, this.easyLevel);
		PlayerPrefs.SetInt(UserProfile.NormalLevel_Tag, this.normalLevel);
		PlayerPrefs.SetInt(UserProfile.HardLevel_Tag, this.hardLevel);
		PlayerPrefs.SetInt(UserProfile.ChallengeLevel_Tag, this.challengeLevel);
		PlayerPrefs.SetInt(UserProfile.UnlockGemstone_Tag, this.unlockGemstone);
		PlayerPrefs.SetInt(UserProfile.UnlockCandy_Tag, this.unlockCandy);
		PlayerPrefs.SetInt(UserProfile.UnlockSpar_Tag, this.unlockSpar);
		PlayerPrefs.SetInt(UserProfile.UnlockEmotion1_Tag, this.unlockEmotion1);
		PlayerPrefs.SetInt(UserProfile.UnlockEmotion2_Tag, this.unlockEmotion2);
		PlayerPrefs.SetString(UserProfile.SelectSpriteStyle_tag, this.selectCellStyle.ToString());
		PlayerPrefs.SetInt(UserProfile.UnlockEasyLevel_Tag, this.unlockEasyLevel);
		PlayerPrefs.SetInt(UserProfile.UnlockNormalLevel_Tag, this.unlockNormalLevel);
		PlayerPrefs.SetInt(UserProfile.UnlockHardLevel_Tag, this.unlockHardLevel);
		PlayerPrefs.SetInt(UserProfile.UnlockChallengeLevel_Tag, this.unlockChallengeLevel);
		PlayerPrefs.SetInt(UserProfile.FirstGiveParise_Tag, this.isFirstGiveParise);
		PlayerPrefs.SetInt(UserProfile.ShareFacebook_Tag, this.shareFacebookCount);
		// Save flushes pending PlayerPrefs changes to disk, including any setter writes made
		// before this call.
		PlayerPrefs.Save();
	}
}
