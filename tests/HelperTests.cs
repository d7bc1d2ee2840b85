/*
 * Exercises single UI and helper components in isolation. Each test builds a bare object, attaches
 * the component and calls its methods or steps the runtime. It then checks vertex positions,
 * materials, drag positions, saved arrays or page callbacks. Tests that touch preferences first
 * point persistentDataPath at a fresh temporary folder and reload, so no saved state carries over
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shared collection keeps these tests from running in parallel with others in it, since they
/// touch the same static engine state such as PlayerPrefs and ProfileManager.
/// </summary>
[Collection("engine")]
public class HelperTests
{
    [Fact]
    public void TextSpacingMovesEachCharacterByItsIndex()
    {
        GameObject g = GameObject.CreateUI("label");
        Text text = g.AddComponent<Text>();
        text.text = "abcd";
        text.fontSize = 10;
        g.AddComponent<TextSpacing>()._textSpacing = 3;
        VertexHelper mesh = text.BuildMesh();
        // With font size 10 each glyph quad is 10 wide and has four vertices, so vertex c*4 is the
        // left edge of character c, pushed right by c times the spacing of 3: for c=2 that is
        // 20+6=26.
        for (int c = 0; c < 4; c++)
            Assert.Equal(c * 10 + c * 3, mesh.Vertices[c * 4].position.x, 3);
        // Vertex 13 is the second vertex of the fourth quad, its right edge: left edge 30+9=39
        // plus width 10 gives 49, so the whole quad moves, not only its first vertex.
        Assert.Equal(3 * 10 + 10 + 9, mesh.Vertices[13].position.x, 3);
    }

    [Fact]
    public void PostEffectBaseMakesAMaterialOnlyFromASupportedShader()
    {
        GameObject g = new GameObject("camera");
        g.AddComponent<Camera>();
        PostEffectBase effect = g.AddComponent<PostEffectBase>();
        // With no shader assigned no material is made.
        Assert.Null(effect._Material);
        effect.shader = new Shader("Unsupported", false);
        Assert.Null(effect._Material);
        effect.shader = new Shader("Blur", true);
        // Only a shader marked supported yields a material, and it takes the shader's name.
        Assert.Equal("Blur", effect._Material.name);
        Assert.Equal(HideFlags.HideAndDontSave, effect._Material.hideFlags);
    }

    [Fact]
    public void DragTestKeepsTheGrabOffset()
    {
        GameObject g = GameObject.CreateUI("element");
        g.transform.position = new Vector3(100, 200, 0);
        DragTest drag = g.AddComponent<DragTest>();
        // The grab offset is element minus pointer: (100,200) minus (110,190) gives (-10,+10).
        drag.OnBeginDrag(new PointerEventData { position = new Vector2(110, 190) });
        drag.OnDrag(new PointerEventData { position = new Vector2(160, 250) });
        // The new pointer (160,250) plus the offset (-10,+10) gives (150,260).
        Assert.Equal(new Vector3(150, 260, 0), g.transform.position);
        drag.OnEndDrag(new PointerEventData { position = new Vector2(170, 250) });
        // OnEndDrag applies the same offset once more, so the final pointer (170,250) places the
        // element at (160,260).
        Assert.Equal(new Vector3(160, 260, 0), g.transform.position);
    }

    [Fact]
    public void PlayerPrefsXSavesAndReadsBoolArrays()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "prefsx-" + Guid.NewGuid());
        PlayerPrefs.Reload();
        Assert.True(PlayerPrefsX.SetBoolArray("flags", true, false, true));
        Assert.Equal(new[] { true, false, true }, PlayerPrefsX.GetBoolArray("flags"));
        // An empty array is refused and no key is written.
        Assert.False(PlayerPrefsX.SetBoolArray("empty"));
        Assert.False(PlayerPrefs.HasKey("empty"));
        Assert.Empty(PlayerPrefsX.GetBoolArray("missing"));
        // For a missing key the given default is repeated to the requested length, here two trues.
        Assert.Equal(new[] { true, true }, PlayerPrefsX.GetBoolArray("missing", true, 2));
    }

    [Fact]
    public void ScrollPagePagesByButtonsAndDragsAndOpensTheSavedLevelsPage()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "scroll-" + Guid.NewGuid());
        PlayerPrefs.Reload();
        ProfileManager.userProfile = null;
        // Clearing userProfile first makes Initialize build a fresh profile, whose EasyLevel of 20
        // decides which page ShowLastPage opens.
        ProfileManager.Initialize();
        ProfileManager.userProfile.EasyLevel = 20;
        var changes = new List<(int, int)>();
        ScrollPage page = null;
        ScrollRect rect = null;
        Runtime.Build(() =>
        {
            GameObject panel = GameObject.CreateUI("Easy");
            panel.AddComponent<ShowLevelSelect>().LevelSelectType = LevelType.Easy;
            GameObject view = GameObject.CreateUI("view");
            view.transform.SetParent(panel.transform, false);
            ((RectTransform)view.transform).sizeDelta = new Vector2(600, 800);
            rect = view.AddComponent<ScrollRect>();
            rect.content = (RectTransform)GameObject.CreateUI("content").transform;
            rect.content.SetParent(view.transform, false);
            rect.content.sizeDelta = new Vector2(600 * 14, 800);
            // Fourteen pages in content fourteen views wide, so the normalized scroll position
            // moves in 13 steps of 1/13.
            for (int i = 0; i < 14; i++) GameObject.CreateUI("page" + i).transform.SetParent(rect.content, false);
            page = view.AddComponent<ScrollPage>();
            page.leftBtn = GameObject.CreateUI("left").AddComponent<Button>();
            page.rightBtn = GameObject.CreateUI("right").AddComponent<Button>();
            page.OnPageChanged = (count, index) => changes.Add((count, index));
        });
        page.OnBeginDrag(new PointerEventData());
        // A leftward drag delta of -30 is enough to advance one page.
        page.OnEndDrag(new PointerEventData { delta = new Vector2(-30, 0) });
        page.BtnRightGo();
        page.BtnLeftGo();
        // Stepping 200 frames lets the snap settle, and page 1 of 13 steps lands at 1/13.
        for (int i = 0; i < 200; i++) Runtime.Step();
        Assert.Equal(1f / 13, rect.horizontalNormalizedPosition, 2);
        page.OnBeginDrag(new PointerEventData());
        page.OnEndDrag(new PointerEventData { delta = new Vector2(-30, 0) });
        page.ShowLastPage();
        // Every callback reports 14 pages: the drag goes to 1, right to 2, left to 1, the second
        // drag to 2, and ShowLastPage returns to 1, the page holding level 21 once 20 are cleared.
        Assert.Equal(new[] { (14, 1), (14, 2), (14, 1), (14, 2), (14, 1) }, changes);
    }

    [Fact]
    public void PageItemMakesOneItemPerEntryBesideThePrefab()
    {
        GameObject parent = GameObject.CreateUI("page");
        GameObject prefab = GameObject.CreateUI("item");
        prefab.transform.SetParent(parent.transform, false);
        prefab.SetActive(false);
        LevelItem item = prefab.AddComponent<LevelItem>();
        PageItem pages = parent.AddComponent<PageItem>();
        pages.prefabItem = item;
        pages.Init(new List<int> { 4, 5, 6 });
        // Three entries give three clones beside the prefab, four children in all.
        Assert.Equal(4, parent.transform.childCount);
        // Skip(1) passes over the inactive prefab, and every clone is active even though the
        // prefab is not.
        Assert.All(parent.transform.Cast<Transform>().Skip(1), t => Assert.True(t.gameObject.activeSelf));
    }
}
