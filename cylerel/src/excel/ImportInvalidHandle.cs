/*
 * Reports one failed imported cell by row, column, text and message.
 */
namespace cylerel.excel
{
    public delegate void ImportInvalidHandle(int row, int col, string text, string failMessage);
}
