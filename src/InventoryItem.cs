using System.Collections.Generic;
using System;

[Serializable]
public class InventoryItem : IComparable
{
    public int itemID;
    public List<int> getDayTime;

    public int CompareTo(object obj)
    {
        try
        {
            InventoryItem tItem = obj as InventoryItem;
            // Orders by item id, highest first: a lower id sorts after a higher one. A null
            // argument or a different type throws, and the rethrow keeps only the message.
            return tItem.itemID.CompareTo(this.itemID);
        }
        catch (Exception exc)
        {
            throw new Exception(exc.Message);
        }
    }
}
