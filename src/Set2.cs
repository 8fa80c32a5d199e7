using System;

/// <summary>
/// An award's second section: the 1-based id of the framed item shown on the gift screen, 0 for none.
/// </summary>
[Serializable]
public class Set2
{
    public int Data;
}
