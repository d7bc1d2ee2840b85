/*
 * Loads block layout data from the "BlockInfo" XML text resource once, in the constructor of a
 * lazily created singleton, and keeps it in two public lists. Each top-level element becomes one
 * BlockInfo holding its level attribute and, for each of its children, the text and status
 * attribute of the child tagged "BlockNumber" plus that child's index. InfoCount stores each
 * element's child count, and its order matches blockListInfo.
 */
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

public class BlockSplitManager  {
    //定义一个单例对象
    private static BlockSplitManager _instance;
    private int count;
    public List<int> InfoCount = new List<int>();
    public List<BlockInfo> blockListInfo = new List<BlockInfo>();
    private BlockSplitManager()
    {
        // Parsing runs inside the constructor, so the lists are already filled by the time
        // Instance returns the object.
        ParseBlockTypeInfo();
    }

    /// <summary>
    /// 单例公有对象
    /// </summary>
    public static BlockSplitManager Instance
    {
        get {
            if (_instance == null)
            {
                _instance = new BlockSplitManager();
            }
            return _instance;
        }
    }

    private void ParseBlockTypeInfo() {
        SecurityParser parser = new SecurityParser();
        parser.LoadXml(Resources.Load("BlockInfo").ToString());
        SecurityElement xml = parser.ToXml();
        foreach (SecurityElement child in xml.Children)
        {
            // InfoCount gets one entry per element, so index k here matches blockListInfo[k].
            InfoCount.Add(child.Children.Count);
            count = child.Children.Count;
            BlockInfo info = new BlockInfo();
            // int.Parse throws if the level attribute is missing or not a whole number, which
            // stops the load.
            info.level = int.Parse(child.Attribute("level"));
            info.info = new string[count];
            info.status = new string[count];
            // The children must be tagged BlockNumber0 to BlockNumber(count-1). For example, an
            // element with 3 children reads BlockNumber0, BlockNumber1 and BlockNumber2.
            for (int i = 0; i < count; i++) {                
                info.info[i] = child.SearchForTextOfTag("BlockNumber" + i);
                info.status[i] = child.SearchForChildByTag("BlockNumber" + i).Attribute("status");
            }
            this.blockListInfo.Add(info);
        }
    }


}
