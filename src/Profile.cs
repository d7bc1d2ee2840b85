/*
 * Base for saved profiles, with a shared first-run flag stored in PlayerPrefs as an int.
 * Subclasses supply the default values and the loading.
 */
using UnityEngine;


public abstract class Profile {
	

    public static string First_Time_Tag = "isFirstTime";
	public static bool isFirstTime() {
		// An absent key reads as 1, so every run counts as the first until saveFirstTime(false)
		// stores 0.
		int first= PlayerPrefs.GetInt (First_Time_Tag, 1);
		if (first == 1)
			return true;
		return false;
	}

	public static void saveFirstTime(bool isFirstTime) {
		if (isFirstTime) {
			PlayerPrefs.SetInt (First_Time_Tag, 1);
			PlayerPrefs.Save ();
		} else {
			PlayerPrefs.SetInt (First_Time_Tag, 0);
			PlayerPrefs.Save ();
		}
	}

	public abstract void saveDefaultValue ();
	public abstract void load ();

}
