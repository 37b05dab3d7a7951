/*
 * Collects checks for a grid of imported cell texts and runs them row by row. Each registration
 * pairs a column index, an optional validator and an ImportInvalidHandle callback. Validate calls
 * the callback for each failing check with the row, column, value and the validator's message. A
 * check registered with column -1 receives the row number as its value, which lets row-level
 * validators compare whole rows. A check without a validator is custom: its callback is called for
 * every row.
 */
using System.Collections.Generic;

using cylerel.validation;

namespace cylerel.excel
{
    /// <summary>
    /// 用于导入时验证数据
    /// </summary>
    public class ImportValidate
    {
        /// <summary>
        /// One registered check; a null Validator marks it as custom.
        /// </summary>
        private class ValidateItem
        {
            public bool IsCustomValid
            {
                get { return Validator == null; }
            }
            public int ColIndex = -1;
            public ImportInvalidHandle InvalidHandle = null;
            public Validator Validator = null;
        }

        /// <summary>
        /// 验证列表
        /// </summary>
        private List<ValidateItem> _InvalidHandles = new List<ValidateItem>();

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="cellTexts">[行,列]</param>
        public void Validate(string[,] cellTexts)
        {
            // Rows come from the first dimension; a column index beyond the grid's width makes the
            // array access throw.
            int rowsCount = cellTexts.GetLength(0);
            for (int row = 0; row < rowsCount; row++)
            {
                string value;
                foreach (ValidateItem handle in _InvalidHandles)
                {
                    value = "";
                    // Column -1 passes the row number as text, e.g. "3", which row-level
                    // validators such as SameRowValidator parse back into a row index.
                    if (handle.ColIndex >= 0)
                        value = cellTexts[row, handle.ColIndex];
                    else
                        value = row.ToString();
                    // A custom check gets a null message and is called for every row, so the
                    // callback does its own test.
                    if(handle.IsCustomValid)
                    {
                        if(null != handle.InvalidHandle) handle.InvalidHandle(row, handle.ColIndex, value, null);
                        continue;
                    }
                    else
                        if (!handle.Validator.Validate(value).IsSuccessful)
                        {
                            // The message is read from the validator's ValidationResult after it
                            // has run; checks run in registration order for each row.
                            if (null != handle.InvalidHandle) handle.InvalidHandle(row, handle.ColIndex, value, handle.Validator.ValidationResult.Message);
                        }
                }
            }
        }
        
        #region 数据验证

        /// <summary>
        /// 添加自定义验证项目
        /// </summary>
        public void RegistRegistValidator(int col, ImportInvalidHandle invalidHandle, Validator validator)
        {
            // Registering the same column twice keeps both checks, and both run.
            ValidateItem item = new ValidateItem();
            item.ColIndex = col;
            item.InvalidHandle = invalidHandle;
            item.Validator = validator;
            _InvalidHandles.Add(item);
        }

        /// <summary>
        /// 验证不能为空
        /// </summary>
        public void RegistValidNotEmpty(int col, ImportInvalidHandle invalidHandle)
        {
            RegistRegistValidator(col, invalidHandle, ValidationFactory.EmptyStringValidator);
        }

        /// <summary>
        /// 验证不能超过最大长度
        /// </summary>
        public void RegistValidNotOutOfMaxLength(int col, ImportInvalidHandle invalidHandle, int maxLength)
        {
            RegistRegistValidator(col, invalidHandle, new MaxLengthStringValidator(maxLength));
        }

        /// <summary>
        /// 验证组合的数据不下存在重复值
        /// </summary>
        public void RegistValidIsSame(ImportInvalidHandle invalidHandle, string[,] datas, int[] cols)
        {
            // The validator reads rows from datas using the row index that Validate passes, so
            // datas is expected to be the grid later given to Validate.
            RegistRegistValidator(-1, invalidHandle, new SameRowValidator(datas, cols));
        }

        /// <summary>
        /// 验证是否等于和
        /// </summary>
        public void RegistValidIsEqualSum(ImportInvalidHandle invalidHandle, int sumCol, int startCol, int endCol, string[,] datas)
        {
            // Also a row-level check with column -1, so it receives the row number.
            RegistRegistValidator(-1, invalidHandle, new RowSumValidator(datas, sumCol, startCol, endCol));
        }

        /// <summary>
        /// 验证数据是否是数字
        /// </summary>
        public void RegistValidIsNumber(int col, ImportInvalidHandle invalidHandle)
        {
            RegistRegistValidator(col, invalidHandle, ValidationFactory.NumberStringValidator);
        }

        /// <summary>
        /// 验证日期是否正确
        /// </summary>
        public void RegistValidIsDate(int col, ImportInvalidHandle invalidHandle)
        {
            RegistRegistValidator(col, invalidHandle, ValidationFactory.DateStringValidator);
        }

        /// <summary>
        /// 验证数据是否相等
        /// </summary>
        public void RegistValidIsEqual(int col, ImportInvalidHandle invalidHandle, string strEqual)
        {
            RegistRegistValidator(col, invalidHandle, new EqualStringValidator(strEqual));
        }
        #endregion
        /// <summary>
        /// 自定义验证
        /// </summary>
        public void RegistCustomValid(int col, ImportInvalidHandle invalidHandle)
        {
            // A null validator makes this a custom check.
            RegistRegistValidator(col, invalidHandle, null);
        }

    }
}
