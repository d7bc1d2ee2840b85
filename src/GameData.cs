/// <summary>One entry of a GameLevel*.xml file: the map and the piece set of a level.</summary>
public class GameLevel
{
    public int level;
    public int mapIndex;
    public int blockIndex;
}

/// <summary>One map of GameMap.xml. HidePosition is "row,col#row,col..." or "0".</summary>
public class GameMapInfo
{
    public int level;
    public int MapWidth;
    public int MapHeight;
    public string HidePosition;
}

/// <summary>One piece set of BlockInfo.xml: the cells and the colour status of each piece.</summary>
public class BlockInfo
{
    public int level;
    public string[] info;
    public string[] status;
}

/// <summary>The midpoint of a piece's cells.</summary>
public class BlockOffset
{
    public float xOffset;
    public float yoffset;
}
