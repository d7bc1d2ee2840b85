// Plain stand-in for the maker's cross-promotion service: it serves two promoted games (names and
// store URLs), none installed, and writes their blank pictures as <AdPicSavePath><name>.bin at
// launch. One instance is kept across scenes.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class HSJsonManager : MonoBehaviour
{
    public static HSJsonManager instance;
    public List<string> adNameList;
    public List<string> targetUrlList;
    public List<int> NotInstalledIDs;
    public int AdNowIndex;
    public string AdPicSavePath;

    void Awake()
    {
        if (instance != null && instance != this) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
        adNameList = new List<string> { "PromoGameOne", "PromoGameTwo" };
        targetUrlList = new List<string>();
        foreach (string n in adNameList) targetUrlList.Add("https://play.google.com/store/apps/details?id=com.example." + n.ToLowerInvariant());
        NotInstalledIDs = new List<int> { 0, 1 };
        AdPicSavePath = Application.persistentDataPath + "/";
        Directory.CreateDirectory(AdPicSavePath);
        // A blank 640x360 picture: the PNG signature and header chunk.
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 2, 128, 0, 0, 1, 104, 8, 6, 0, 0, 0 };
        foreach (string n in adNameList) File.WriteAllBytes(AdPicSavePath + n + ".bin", png);
    }

    public bool IsAdPicExist()
    {
        return NotInstalledIDs.Count > 0 && File.Exists(AdPicSavePath + adNameList[NotInstalledIDs[AdNowIndex % NotInstalledIDs.Count]] + ".bin");
    }
}
