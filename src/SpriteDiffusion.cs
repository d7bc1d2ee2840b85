using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Breaks a board cell apart when the board is full: the cell flies off and fades.
/// </summary>
public class SpriteDiffusion : MonoBehaviour
{
    public float distance = 300f;
    public float duration = 0.6f;

    public void Breakd()
    {
        Vector3 pos = transform.localPosition;
        Vector3 target = new Vector3(pos.x + Random.Range(-distance, distance), pos.y + Random.Range(-distance, distance), pos.z);
        transform.DOLocalMove(target, duration).SetEase(Ease.InCubic);
        GetComponent<Image>().DOFade(0, duration);
    }
}
