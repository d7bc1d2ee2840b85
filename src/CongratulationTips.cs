using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notice panel of level select; text is shown in its label.
/// </summary>
public class CongratulationTips : MonoBehaviour
{
    public Text label;

    public string text
    {
        get
        {
            return label.text;
        }
        set
        {
            label.text = value;
        }
    }
}
