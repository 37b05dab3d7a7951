/*
 * Checks one row of a string grid: the integers in columns StartCol through EndCol must add up to
 * the value in SumCol. The row index comes from the validation target, while the grid and the
 * column bounds are set at construction. On failure, the message is built from Tag, the target row
 * and SumCol.
 */
using System;

namespace cylerel.validation
{
    public class RowSumValidator : Validator
    {
        private const string cMessage = "{0}第{1}行第{2}列合计数与明细列汇总数不一致!";

        private int _SumCol;
        private int _StartCol;
        private int _EndCol;
        private string[,] _Datas;
        public int SumCol
        {
            get { return _SumCol; }
            set { _SumCol = value; }
        }
        public int StartCol
        {
            get { return _StartCol; }
            set { _StartCol = value; }
        }
        public int EndCol
        {
            get { return _EndCol; }
            set { _EndCol = value; }
        }
        public string[,] Datas
        {
            get { return _Datas; }
            set { _Datas = value; }
        }
        public RowSumValidator(string[,] datas, int sumCol,int startCol,int endCol)
            : this(datas, sumCol,startCol,endCol, "")
        { }

        public RowSumValidator(string[,] datas, int sumCol, int startCol, int endCol, string tag)
            : base(cMessage, tag)
        {
            // Rejects a null or empty grid up front; row and column bounds are not checked here.
            if (datas == null || datas.Length==0) 
                throw new ArgumentNullException("string[,] datas, 不能未空！");

            _Datas = datas;
            _SumCol = sumCol;
            _StartCol = startCol;
            _EndCol = endCol;
            
        }

        /// <summary>
        /// 执行验证。
        /// </summary>
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                BuilderFailResult(validationResult);
            }
            else
            {
                Target = target;
                // StringExtend.ToInt32 turns the target's text into the row index checked below.
                int row = StringExtend.ToInt32(target.ToString());
                int sum = 0;
                // Both bounds are inclusive: StartCol 1 and EndCol 3 add columns 1, 2 and 3.
                for (int i= _StartCol; i <= _EndCol;i++)
                {
                    string value = _Datas[row,i];
                    int iValue =0;
                    // Blank or null cells count as 0.
                    if (value == "" || value == null)
                        value = "0";
                    // Any cell that is not an integer fails the row at once, without comparing
                    // sums.
                    if (int.TryParse(value, out iValue))
                    {
                        iValue = int.Parse(value);
                        sum += iValue;

                    }
                    else
                    {
                        BuilderFailResult(validationResult);
                        return;
                    }
                }

                // The sum cell is trimmed, blank counts as 0, and the total is compared as text.
                // Cells 3, blank and 5 give 8, which passes against "8" or " 8 " but not against
                // "08".
                string sumValue = (_Datas[row, _SumCol] ?? "").Trim();
                if (sumValue == "")
                    sumValue = "0";
                if (sum.ToString().Trim() != sumValue)
                {
                    BuilderFailResult(validationResult);
                }
                else
                    this.ValidationResult.IsSuccessful = true;
            }
        }

        protected override object[] BuilderMessageParams()
        {
            return new object[] { Tag, Target,SumCol};
        }
    }
}
