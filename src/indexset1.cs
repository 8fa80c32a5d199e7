using System;

/// <summary>
/// One shown Set1 slot on the gift screen: the reward's id and its amount.
/// </summary>
[Serializable]
public struct indexset1
{
    public int index;
    public int data;
}
