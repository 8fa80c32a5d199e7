using System;
using UnityEngine;

/// <summary>
/// One Set3 item on the gift screen: its picture, its name, and the pref (nameindex) set to 1 when it is given.
/// </summary>
[Serializable]
public class InforSet3
{
    public Sprite _sprite;
    public string name;
    public string nameindex;
}
