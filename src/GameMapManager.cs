/*
 * Loads the level definitions from the XML resource named GameMap on the first access to Instance.
 * It keeps them in GameMapList in document order, reading a level attribute and MapWidth,
 * MapHeight and HidePosition texts from each child element.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

public class GameMapManager
{
    private static GameMapManager _instance;
    public List<GameMapInfo> GameMapList = new List<GameMapInfo>();
    private GameMapManager()
    {
        ParseGameMapInfo();
    }

    public static GameMapManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameMapManager();
            }
            return _instance;
        }
    }

    private void ParseGameMapInfo()
    {
        SecurityParser p = new SecurityParser();
        p.LoadXml(Resources.Load("GameMap").ToString());
        SecurityElement el = p.ToXml();

        foreach (SecurityElement e in el.Children)
        {
            GameMapInfo temp = new GameMapInfo();
            // A missing or non-numeric value makes Int32.Parse throw, so the constructor fails,
            // _instance stays null, and the next Instance access tries again.
            temp.level = Int32.Parse(e.Attribute("level"));
            temp.MapWidth = Int32.Parse(e.SearchForTextOfTag("MapWidth"));
            temp.MapHeight = Int32.Parse(e.SearchForTextOfTag("MapHeight"));
            temp.HidePosition = e.SearchForTextOfTag("HidePosition");
            GameMapList.Add(temp);
        }
    }
}
