/*
 * Creates the UserProfile once, writing defaults and clearing the first-run flag on the first run,
 * and otherwise loading the saved values.
 */
using UnityEngine;


public class ProfileManager {

	public static UserProfile userProfile;
	

	public static void Initialize(){

		if (userProfile == null) {
			userProfile = new UserProfile ();
			if (Profile.isFirstTime ()) {
				userProfile.saveDefaultValue ();
				Profile.saveFirstTime (false);

			} else {
			
				userProfile.load ();

			}

		}


	}


}
