using System;

/// <summary>
/// An award's third section: the 1-based id of the picture shown on the gift screen, 0 for none.
/// </summary>
[Serializable]
public class Set3
{
    public int Data;
}
