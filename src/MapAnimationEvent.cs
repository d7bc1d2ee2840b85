using UnityEngine;

public class MapAnimationEvent : MonoBehaviour
{
    private Transform map;
    // Use this for initialization
    void Start()
    {
        map = transform.Find("Map");
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Breaks apart only the map's children tagged "Sprite"; each must have a SpriteDiffusion
    /// component.
    /// </summary>
    public void MapShakeOver()
    {
        foreach (Transform item in map)
        {
            if (item.gameObject.tag == "Sprite")
            {
                item.GetComponent<SpriteDiffusion>().Breakd();
            }
        }
    }
}
