using System;

/// <summary>
/// Index is the item's position in its category's list.
/// </summary>
[Serializable]
public class CustomizeItem
{
    public string Name;
    public int Index;
    public bool Unlocked;
    public int HardPrice;
    public int SoftPrice;
}
