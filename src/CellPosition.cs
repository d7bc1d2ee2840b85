/*
 * Holds a grid cell's integer column and row as a value type.
 */
using UnityEngine;

public struct CellPosition
{
    public int xPos, yPos;
    public CellPosition (int x,int y){
        this.xPos = x;
        this.yPos = y;
    }
}
