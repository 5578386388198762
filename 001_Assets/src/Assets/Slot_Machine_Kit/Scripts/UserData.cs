/*
 * Keeps the player's coins, level and experience in PlayerPrefs and shows them on text meshes and
 * a scaled experience bar. The object survives scene loads, reads saved values in Awake, and
 * writes PlayerPrefs whenever AddCoins or AddExperience runs. A separate displayed coin value,
 * fluxCoins, trails the real total, and Update counts it upward while playing the first configured
 * clip. GetCoinUpdate and GetExpUpdate reload values from PlayerPrefs, and levelcheck hands out a
 * one-shot level-up flag.
 */
using UnityEngine;

[System.Serializable]
public class UserData : MonoBehaviour
{
	public TextMesh coinText;
	public TextMesh levelText;
	public TextMesh expText;
	public SpriteRenderer expBar;
	public AudioInfo[] audioInfo;

	[HideInInspector]
	public float coins;
	[HideInInspector]
	public bool levelup;
	/// <summary>
	/// Displayed coin total. Update only raises it toward coins, and clamps it down at once if it
	/// is ever above coins.
	/// </summary>
	[HideInInspector]
	public float fluxCoins;
	[HideInInspector]
	public int level;
	[HideInInspector]
	public float experience;
	[HideInInspector]
	public float lastLevelExperience;
	[HideInInspector]
	public float experienceToLevel;
	/// <summary>
	/// AddCoins sets this to speed × 10, and it serves as the counting rate in coins per second;
	/// for example, speed 5 counts 50 coins per second.
	/// </summary>
	[HideInInspector]
	public int incrementMuliplier;
	
	public void Awake()
	{
		// Keeps this object alive across scene loads, so the same totals carry between levels.
		DontDestroyOnLoad(transform.gameObject);
		
		coins = PlayerPrefs.GetFloat("Coins");
		level = PlayerPrefs.GetInt("Level");
		experience = PlayerPrefs.GetFloat("Experience");
		lastLevelExperience = PlayerPrefs.GetFloat("LastLevelExperience");
		experienceToLevel = PlayerPrefs.GetFloat("ExperienceToLevel");
		fluxCoins = coins;
		float tempExp = experience - lastLevelExperience;
		float tempExpPerLevel = experienceToLevel - lastLevelExperience;
		// Bar width is the share of the current level's span already earned, times 148.5; for
		// example, experience 150 between 100 and 400 gives 50/300 × 148.5 = 24.75.
		float tempScale =  (tempExp/tempExpPerLevel)*148.5f;
		expBar.transform.localScale = new Vector3(tempScale,expBar.transform.localScale.y, expBar.transform.localScale.z);
		
		coinText.color = Color.white;
		expText.color = Color.white;
		levelText.color = Color.white;
		coinText.characterSize = 0.2f;
		levelText.characterSize = 0.3f;
		
		UpdateUserInfo();
	}
	
	public void Start ()
	{
		// Hides these scene objects by name; if one is missing, Find returns null and the
		// SetActive call throws.
		GameObject.Find("Experience").SetActive(false);
		GameObject.Find("LevelText").SetActive(false);
		GameObject.Find("Coin").SetActive(false);
	}

	public void GetCoinUpdate()
	{
		coins = PlayerPrefs.GetFloat("Coins");
		fluxCoins = coins;
		coinText.text = coins.ToString("n2");
	}

	public void GetExpUpdate()
	{
		level = PlayerPrefs.GetInt("Level");
		experience = PlayerPrefs.GetFloat("Experience");
		lastLevelExperience = PlayerPrefs.GetFloat("LastLevelExperience");
		experienceToLevel = PlayerPrefs.GetFloat("ExperienceToLevel");
		float tempExp = experience - lastLevelExperience;
		float tempExpPerLevel = experienceToLevel - lastLevelExperience;
		float tempScale =  (tempExp/tempExpPerLevel)*148.5f;
		expBar.transform.localScale = new Vector3(tempScale,expBar.transform.localScale.y, expBar.transform.localScale.z);
		
		UpdateUserInfo();
	}
	
	public void Update ()
	{
		if(fluxCoins < coins)
		{
			fluxCoins = Mathf.MoveTowards(fluxCoins, coins, incrementMuliplier * Time.deltaTime);
			coinText.text = fluxCoins.ToString("n2");
			
			// Starts the sound only when nothing is playing, switching to the first audio entry if
			// needed and converting its 0–100 volume to the 0–1 range.
			if(!audio.isPlaying)
			{
				if(audioInfo.Length > 0 && audio.clip != audioInfo[0].audioClip)
				{
					audio.clip = audioInfo[0].audioClip;
					audio.volume = audioInfo[0].audioVolume / 100;
				}
				audio.Play();
			}
		}

		// If coins fell below the displayed value, the display drops straight down with no
		// animation.
		if(fluxCoins > coins)
		{
			fluxCoins = coins;
		}

		// Once the display has caught up, looping is turned off so the current clip finishes and
		// stops.
		if(fluxCoins == coins && audio.loop)
		{
			audio.loop = false;
		}
	}

	public void AddCoins(float amount, bool increment, int speed)
	{
		coins += amount;
		incrementMuliplier = speed * 10;
		PlayerPrefs.SetFloat("Coins", coins);
		
		// With increment false the display jumps to the new total; otherwise Update counts up to
		// it.
		if(!increment)
			fluxCoins = coins;
		
		UpdateUserInfo();
	}
	public void AddExperience(float amount)
	{
		experience += amount;
		
		PlayerPrefs.SetFloat("Experience", experience);
		
		// Each call gains at most one level, even when amount clears several thresholds. The next
		// threshold is four times the old one; for example, 100 becomes 400, with 100 as the new
		// floor.
		if(experience >= experienceToLevel)
		{
			level++;
			levelup = true;
			lastLevelExperience = experienceToLevel;
			experienceToLevel *= 4;
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetFloat("LastLevelExperience", lastLevelExperience);
			PlayerPrefs.SetFloat("ExperienceToLevel", experienceToLevel);	
		}
		
		UpdateUserInfo();
		float tempExp = experience - lastLevelExperience;
		float tempExpPerLevel = experienceToLevel - lastLevelExperience;
		float tempScale =  (tempExp/tempExpPerLevel)*148.5f;
		expBar.transform.localScale = new Vector3(tempScale,expBar.transform.localScale.y, expBar.transform.localScale.z);
	}

	/// <summary>
	/// Returns true once per level-up and clears the flag, so a caller sees each level-up only
	/// once.
	/// </summary>
	public bool levelcheck()
	{
		if(levelup == true)
		{
			levelup = false;
			return true;
		}
		else
			return false;
	}
	
	public void UpdateUserInfo()
	{
		// Shows the animated coin value, not the saved total, so the text stays in step with
		// Update's count.
		coinText.text = fluxCoins.ToString("n2");
		levelText.text = level.ToString();
		expText.text = experience.ToString("n0") + " / " + experienceToLevel.ToString("n0");
	}
}
