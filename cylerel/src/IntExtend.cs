/// <summary>
/// Ceiling-divides rows by rowsPerPage to count pages, e.g. 21 rows at 10 give 3; rowsPerPage 0
/// gives 0.
/// </summary>
public static class IntExtend
{
    /// <summary>
    /// 计算总页数
    /// </summary>
    public static int CalcPages(this int rows, int rowsPerPage)
    {
        if (rowsPerPage == 0) return 0;
        if ((rows % rowsPerPage) == 0) return (rows / rowsPerPage);
        return (rows / rowsPerPage) + 1;
    }
}
