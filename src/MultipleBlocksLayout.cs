/*
 * Lays out the draggable pieces that share a tag across a strip 480 units wide, centred on x 0. Up
 * to six pieces go in one row at y 0; seven to twelve are split into two centred rows, and other
 * counts are left where they are.
 */
using UnityEngine;
public class MultipleBlocksLayout : MonoBehaviour
{
    private GameObject[] DragBlockComponents;
    public void SortDragBlocks(string tag)
    {
        DragBlockComponents = GameObject.FindGameObjectsWithTag(tag);
        int BlocksNums = DragBlockComponents.Length;
        if (BlocksNums <= 6 && BlocksNums > 0)
        {
            // Integer division: 3 pieces give 480 / 4 = 120.
            float offset = 480 / (BlocksNums + 1);
            int Y = 0;
            if (BlocksNums % 2 != 0)
            {
                int halfBlockCount = (BlocksNums + 1) / 2;
                // Odd count: 3 pieces start at -240 + 240 / 2 = -120, so x is -120, 0, 120; 5 give
                // 80-unit steps from -160.
                float point = -240 + 240 / halfBlockCount;
                SortBlocks(DragBlockComponents, offset, point, Y);
            }
            else
            {
                // Even count: 4 pieces give start 96-240 = -144, so x is -144, -48, 48, 144.
                float point = offset - 240;
                SortBlocks(DragBlockComponents, offset, point, Y);
            }
        }
        else if (BlocksNums >= 7 && BlocksNums <= 12)
        {
            float offsetY_Up = 38;
            float offsetY_Down = -38;
            if (BlocksNums % 2 != 0)
            {
                // The first floor(n/2) pieces found go at y 38 and the rest at y -38; 7 pieces put
                // 3 at x -120, 0, 120 and 4 at 96-unit steps from -144.
                int halfDownBlockCount = (BlocksNums - 1) / 2;
                int halfUpBlockCount = (BlocksNums - halfDownBlockCount);

                float offsetUp = 480 / (halfDownBlockCount + 1);
                float offsetDown = 480 / (halfUpBlockCount + 1);

                // Each row starts one offset in from -240, so it is centred like a single row.
                float pointUp = offsetUp - 240;
                float pointDown = offsetDown - 240;

                GameObject[] DragBlockComponentDown = new GameObject[halfDownBlockCount];
                GameObject[] DragBlockComponentUp = new GameObject[halfUpBlockCount];

                for (int i = 0; i < halfDownBlockCount; i++)
                {
                    DragBlockComponentDown[i] = DragBlockComponents[i];

                }
                for (int i = 0; i < halfUpBlockCount; i++)
                {
                    DragBlockComponentUp[i] = DragBlockComponents[i + halfDownBlockCount];
                }
                SortBlocks(DragBlockComponentDown, offsetUp, pointUp, offsetY_Up);
                SortBlocks(DragBlockComponentUp, offsetDown, pointDown, offsetY_Down);
            }
            else
            {
                int halfDownBlockCount = BlocksNums / 2;
                int halfUpBlockCount = BlocksNums - halfDownBlockCount;

                float offsetUp = 480 / (halfDownBlockCount + 1);
                float offsetDown = 480 / (halfUpBlockCount + 1);

                float pointUp = offsetUp - 240;
                float pointDown = offsetDown - 240;

                GameObject[] DragBlockComponentDown = new GameObject[halfDownBlockCount];
                GameObject[] DragBlockComponentUp = new GameObject[halfUpBlockCount];

                for (int i = 0; i < halfDownBlockCount; i++)
                {
                    DragBlockComponentDown[i] = DragBlockComponents[i];

                }
                for (int i = 0; i < halfUpBlockCount; i++)
                {
                    DragBlockComponentUp[i] = DragBlockComponents[i + halfDownBlockCount];
                }
                SortBlocks(DragBlockComponentDown, offsetUp, pointUp, offsetY_Up);
                SortBlocks(DragBlockComponentUp, offsetDown, pointDown, offsetY_Down);
            }
        }

    }
    private void SortBlocks(GameObject[] blocks, float offset, float point, float Y)
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            // Piece i sits at point + offset * i in local space, so the array order sets left to
            // right.
            blocks[i].transform.localPosition = new Vector3(point + offset * i, Y, 0);
        }
    }
}
