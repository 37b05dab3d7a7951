/*
 * Adds extension methods to TextBox that run one string validator on its text. On failure they
 * show the validator's message in an information box, move focus and return false. A null text box
 * returns false without a message. The comparison methods build their validator from the second
 * box's text at call time, and on failure they select and focus that second box rather than the
 * one being checked.
 */
using System.Windows.Forms;
using cylerel.common;

namespace cylerel.validation.winform
{
    /// <summary>
    /// TextBox控件验证辅助类
    /// </summary>
    public static class TextBoxValidator
    {
        /// <summary>
        /// 验证是否输入了值
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="tag">备注</param>
        /// <returns>true 通过,false 失败</returns>
        public static bool ValidateEmpty(this TextBox txt, string tag)
        {
            // No message is shown for a null box, so callers see only the false result.
            if (null == txt) return false;

            Validator validator = new EmptyStringValidator(tag);
            if (!validator.Validate(txt.Text).IsSuccessful)
            {
                Msg.Show(validator.ValidationResult.Message);
                // Focus moves to the box without selecting its text.
                txt.Focus();
                return false;

            }
            return true;

        }



        /// <summary>
        /// 验证输入是否只有大小写字母和数字
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="tag">备注</param>
        /// <returns>true 通过,false 失败</returns>
        public static bool ValidateWordChar(this TextBox txt, string tag)
        {
            if (null == txt) return false;
            Validator validator = new WordCharStringValidator(tag);
            if (!validator.Validate(txt.Text).IsSuccessful)
            {
                Msg.Show(validator.ValidationResult.Message);
                // The whole text is selected so the user can type over it.
                txt.SelectAll();
                txt.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证是否与目标相等
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="destTxt">目标TextBox</param>
        /// <param name="tag">备注</param>
        /// <returns>true 通过,false 失败</returns>
        public static bool ValidateEqual(this TextBox txt, TextBox destTxt, string tag)
        {
            if (null == txt) return false;
            if (null == destTxt) return false;
            // destTxt's text is read once here, and txt's text is the value checked against it.
            Validator validator = new EqualStringValidator(destTxt.Text, tag);
            if (!validator.Validate(txt.Text).IsSuccessful)
            {
                Msg.Show(validator.ValidationResult.Message);
                // The second box, not txt, is selected and focused on failure.
                destTxt.SelectAll();
                destTxt.Focus();
                return false;
            }
            return true;
        }


        /// <summary>
        /// 验证是否与目标不相等
        /// </summary>
        /// <param name="txt">TextBox</param>
        /// <param name="destTxt">目标TextBox</param>
        /// <param name="tag">备注</param>
        /// <returns>true 通过,false 失败</returns>
        public static bool ValidateNotEqual(this TextBox txt, TextBox destTxt, string tag)
        {
            if (null == txt) return false;
            if (null == destTxt) return false;
            // Same flow as ValidateEqual, but it fails when the two texts match ordinally.
            Validator validator = new NotEqualStringValidator(destTxt.Text, tag);
            if (!validator.Validate(txt.Text).IsSuccessful)
            {
                Msg.Show(validator.ValidationResult.Message);
                destTxt.SelectAll();
                destTxt.Focus();
                return false;
            }
            return true;
        }

    }
}
