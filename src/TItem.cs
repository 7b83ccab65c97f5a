/*
 * Serializable pair of an item name and an integer price, with no behavior.
 */
using System;

[Serializable]
public class TItem
{
    public string itemName;

    public int itemPrice;
}
