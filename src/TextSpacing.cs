/*
 * Spreads UI text characters apart by moving each glyph right by its character index times
 * _textSpacing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1f;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> list = new List<UIVertex>();
        vh.GetUIVertexStream(list);
        int currentVertCount = vh.currentIndexCount;
        // The stream holds six vertices per glyph, so i/6 is the glyph index and glyph 0 never
        // moves.
        for (int i = 6; i < currentVertCount; i++)
        {

            UIVertex vt = list[i];
            vt.position += new Vector3(_textSpacing * ((i) / 6), 0, 0);
            list[i] = vt;
            //Modify vertex location
            if (i % 6 <= 2)
            {
                // Stream slots 0-2 map to quad vertices 0-2 and slot 4 to vertex 3; for example,
                // i=10 sets vertex 7.
                vh.SetUIVertex(vt, i / 6 * 4 + i % 6);
            }
            if (i % 6 == 4)
            {
                vh.SetUIVertex(vt, i / 6 * 4 + i % 6 - 1);
            }

        }
    }
}
