/*
 * Groups the root, small-dot and big-dot objects of one dot element.
 */
using UnityEngine;

public class DotElem {
    public GameObject mDotElemRoot;
    public GameObject mDotSmall;
    public GameObject mDotBig;
}
