using System;

/// <summary>
/// A gift kept with the save; HomeScene shows each one whose isSend is "true" once, then sets it to
/// "false".
/// </summary>
[Serializable]
public class DeliveriesData
{
    public string isSend;
    public string titleText;
    /// <summary>
    /// CANDY, COOKIE, ITEM_1..6 or MEMU_1..17.
    /// </summary>
    public string itemId;
    public int quantity;
    public string detailText;
}
