using System;

/// <summary>
/// A gift award: three sections as JSON text and a title.
/// </summary>
[Serializable]
public class Award
{
    public string Set1;
    public string Set2;
    public string Set3;
    public string Tit;
}
