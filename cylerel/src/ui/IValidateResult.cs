/*
 * Validation result located by row and column, with a message text.
 */
namespace cylerel.ui
{
    public interface IValidateResult
    {
        int Row { get; set; }
        int Col { get; set; }

        string Text { get;set; }
    }
}
