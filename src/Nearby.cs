/*
 * Serializable tree of places: Nearby lists cities, each city lists areas, and each area lists
 * landmarks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 附近的工会 省
/// </summary>
[Serializable]
public class Nearby
{
    /// <summary>
    /// Each list starts empty rather than null.
    /// </summary>
    public List<city> listcity = new List<city>();
}
/// <summary>
/// 市
/// </summary>
[Serializable]
public class city
{
    public string ID = string.Empty;
    public string Name = string.Empty;
    public List<Area> listArea = new List<Area>();
}

[Serializable]
public class Area
{
    /// <summary>
    /// Unlike the other classes, these strings start null.
    /// </summary>
    public string ID;
    public string Name;
    //获取区域下的景点
    public List<landmark> listlandmark = new List<landmark>();
}

[Serializable]
public class landmark
{
    public string ID = string.Empty;
    public string Name = string.Empty;
}
