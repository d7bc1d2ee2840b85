using UnityEngine;
using I2.Loc;

public class LanaguageSet : MonoBehaviour 
{
    private void Awake()
    {
    }
	// Use this for initialization
	void Start () 
    {
        Debug.Log("systemLanguage:" + Application.systemLanguage);
 
        // Forces English whatever the system language logged above is.
        LocalizationManager.CurrentLanguage = MyLanaguage.English.ToString();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
