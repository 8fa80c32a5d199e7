using System;
using UnityEngine;

/// <summary>
/// The icon of one Set1 reward, at index id - 1 on the gift screen.
/// </summary>
[Serializable]
public class InforSet1
{
    public Sprite _sprite;
}
