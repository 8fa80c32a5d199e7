using System;
using UnityEngine;

/// <summary>
/// One Set2 item on the gift screen: its frame, its picture, its name, and the pref (nameindex) set to index
/// when it is given.
/// </summary>
[Serializable]
public class InforSet2
{
    public Sprite _sprite_boder;
    public Sprite _sprite_Ìnor;
    public string name;
    public string nameindex;
    public int index;
}
