using UnityEngine;

/// <summary>
/// Names the tier of a level page; ScrollPage reads it from its parent.
/// </summary>
public class ShowLevelSelect : MonoBehaviour
{
    public LevelType LevelSelectType;
}
