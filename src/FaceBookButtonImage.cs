using UnityEngine;

public class FaceBookButtonImage : MonoBehaviour {

    public GameObject coin;

    public GameObject tips;

    // Use this for initialization
    void Start () {
        // A share count of zero shows the hint; one or more shows the coin instead. A negative
        // count changes neither object.
        if (ProfileManager.userProfile.ShareFacebookCount == 0) {
            tips.SetActive (true);
            coin.SetActive (false);
        } else if (ProfileManager.userProfile.ShareFacebookCount >= 1) {
            tips.SetActive (false);
            coin.SetActive (true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
