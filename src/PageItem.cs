/*
 * Builds the items of one page. Init clones prefabItem once for each entry in datas, and each
 * clone is activated, placed under the prefab's own parent at local zero with unit scale, and kept
 * in listItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class PageItem : MonoBehaviour
{
    public LevelItem prefabItem;
    private readonly List<LevelItem> listItem = new List<LevelItem>();
	
	public void Init(List<int> datas)
    {
        int count = datas.Count;
        for (var i = 0; i < count; i++)
        {
            listItem.Add(CreateItem(datas[i]));
        }
    }

    private LevelItem CreateItem(int data)
    {
        var itemObj = Instantiate(prefabItem);
        itemObj.gameObject.SetActive(true);
        itemObj.transform.SetParent(prefabItem.transform.parent);
        itemObj.transform.localScale = Vector3.one;
        itemObj.transform.localPosition = Vector3.zero;
        return itemObj;
    }
}
