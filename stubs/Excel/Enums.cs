// Stand-in for Microsoft Excel (COM host program): the Excel constants and enumerations used by ExcelApp.cs.
namespace Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    /// <summary>
    /// Holds only the one format used here; Excel's own enumeration has many more members.
    /// </summary>
    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108
    }

    public enum Constants
    {
        xlNone = -4142
    }

    public enum XlBordersIndex
    {
        xlDiagonalDown = 5,
        xlDiagonalUp = 6,
        xlEdgeLeft = 7,
        xlEdgeTop = 8,
        xlEdgeBottom = 9,
        xlEdgeRight = 10,
        xlInsideVertical = 11,
        xlInsideHorizontal = 12
    }

    public enum XlLineStyle
    {
        xlContinuous = 1
    }

    public enum XlBorderWeight
    {
        xlThin = 2
    }
}
