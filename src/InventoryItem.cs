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
            // This never returns a negative value, so sort order is not a true ordering. A null
            // argument or a different type throws, and the rethrow keeps only the message.
            return (this.itemID > tItem.itemID) ? 0 : 1;
        }
        catch (Exception exc)
        {
            throw new Exception(exc.Message);
        }
    }
}
