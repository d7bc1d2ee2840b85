/*
 * Plays the "Sha" clip on the first three Animation entries in order: the first after 0.1 s, the
 * second after a further 0.2 s, and the third when that delay ends. The child array needs at least
 * three entries.
 */
using UnityEngine;
using DG.Tweening;

public class StarAniam : MonoBehaviour {
    public Animation[] child;
	// Use this for initialization
	void Start () {
        DOVirtual.DelayedCall(0.1f, delegate() {
            child[0].Play("Sha");
        }).OnComplete(delegate () {
            DOVirtual.DelayedCall(0.2f, delegate () {
                child[1].Play("Sha");
            }).OnComplete(delegate () {
                child[2].Play("Sha");
            });
        });
	}
}
