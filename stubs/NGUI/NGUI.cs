// Stand-in for the NGUI interface kit: a small working replacement with the widgets, the
// helpers and the localization the game's screens call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    /// <summary>The widget this one sits in (its parent object).</summary>
    public Transform parent { get { return transform.parent; } }
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
    public int width = 100, height = 100;
    public Color color = Color.white;
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class TweenColor : MonoBehaviour { }

/// <summary>Lays its active children out in a column, one cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 40;

    public void Reposition()
    {
        int row = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf && child.gameObject != null) child.localPosition = new Vector3(0, -cellHeight * row++, 0);
        repositionNow = false;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    /// <summary>Makes a copy of the prefab under the parent, keeping its local place.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
}

/// <summary>Texts by key from Resources/Localization.csv, one column for each language.</summary>
public static class Localization
{
    public static string language = "English";
    static Dictionary<string, string[]> rows;
    static string[] header;

    public static string Get(string key)
    {
        if (rows == null) Load();
        int column = Array.IndexOf(header, language);
        return rows.TryGetValue(key, out var row) && column > 0 && column < row.Length && row[column] != "" ? row[column] : key;
    }

    static void Load()
    {
        rows = new Dictionary<string, string[]>();
        var asset = Resources.Load("Localization") as TextAsset;
        var lines = asset == null ? new List<string[]>() : asset.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").Select(l => l.Split(',')).ToList();
        header = lines.Count > 0 ? lines[0] : new[] { "KEY" };
        foreach (var line in lines.Skip(1)) rows[line[0]] = line;
    }
}
