/// <summary>
/// A monthly package's next receive time, counted on the real-time clock from when the city info
/// came.
/// </summary>
public class MonthlyItemRemainInfo
{
    public int ShopID;
    public float RemainNextRecvTime;
}
