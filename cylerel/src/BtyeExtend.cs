/// <summary>
/// byte类型的扩展类
/// </summary>
public static class BtyeExtend
{
    /// <summary>
    /// 以bool类型显示
    /// </summary>
    /// <param name="b">传入的byte</param>
    /// <returns>true,false</returns>
    public static string ToBoolString(this byte b)
    {
        // Any non-zero byte reads as yes.
        if (0 == b) return "否"; else return "是";
    }
}
