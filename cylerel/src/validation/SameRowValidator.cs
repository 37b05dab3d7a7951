/*
 * Fails a row when its chosen column values, each trimmed and joined, equal those of any earlier
 * row in the same grid. The target is the row number as text, as ImportValidate passes for column
 * -1 checks. Only earlier rows are compared, so the first of a set of duplicates passes and each
 * later one fails.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    /// 检查行数据是否重复的验证
    /// </summary>
    public class SameRowValidator : Validator
    {
        /// <summary>
        /// 消息文本预定义
        /// </summary>
        private const string cMessage = "{0}第{1}行出现重复数据!";

        private int[] _Cols;

        public int[] Cols
        {
            get { return _Cols; }
            set { _Cols = value; }
        }

        private string[,] _Datas;

        public string[,] Datas
        {
            get { return _Datas; }
            set { _Datas = value; }
        }

        /// <summary>
        /// 构造Validator实例
        /// </summary>
        /// <param name="cols">要验证的Col 数组集合</param>
        /// <param name="datas">数据集合</param>
        public SameRowValidator(string[,] datas, int[] cols) : this(datas, cols, "") { }

        /// <summary>
        /// 构造Validator实例
        /// </summary>
        /// <param name="cols">要验证的Col 数组集合</param>
        /// <param name="datas">数据集合</param>
        /// <param name="tag">用于消息文本</param>
        public SameRowValidator(string[,] datas, int[] cols, string tag)
            : base(cMessage, tag)
        {
            // Empty grids or empty column lists are rejected at construction, so DoValidate has
            // data to read.
            if (datas == null || datas.Length == 0)
                throw new ArgumentNullException("string[,] datas, 不能未空！");
            if (cols == null || cols.Length == 0)
                throw new ArgumentNullException("int [] Cols, 不能未空！");
            _Datas = datas;
            _Cols = cols;
        }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                BuilderFailResult(validationResult);
            }
            else
            {
                Target = target;
                // The target text is parsed as a row index into Datas.
                int row = StringExtend.ToInt32(target.ToString());
                string val = "";
                // Values are joined without a separator, so e.g. "ab"+"c" and "a"+"bc" give the
                // same key and count as duplicates.
                for(int i = 0; i < _Cols.Length; i++)
                    val += _Datas[row, _Cols[i]].Trim();
                // Compares only against rows 0 to row-1, so a whole import costs on the order of
                // n² comparisons.
                for (int r = 0; r < row; r++)
                {
                    string rVal = "";
                    for (int i = 0; i < _Cols.Length; i++)
                        rVal += _Datas[r, _Cols[i]].Trim();
                    if (val == rVal)
                    {
                        BuilderFailResult(validationResult);
                        return;
                    }
                }
                this.ValidationResult.IsSuccessful = true;
            }
        }

        protected override object[] BuilderMessageParams()
        {
            // Target is the row number, filling the second placeholder of cMessage.
            return new object[] { Tag, Target };
        }
    }
}
