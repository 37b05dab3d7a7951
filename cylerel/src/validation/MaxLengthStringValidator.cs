/*
 * Fails a string whose trimmed length is above MaxLength and passes everything else, null and
 * non-string values included.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    /// 各种表单验证工具
    /// </summary>
    public class MaxLengthStringValidator : Validator
    {

        #region 私有变量
        private const string cMessage = "{0}长度超过{1}!";
        private int _MaxLength;
        #endregion

        #region 公共接口
        /// <summary>
        /// 最大长度
        /// </summary>
        public int MaxLength
        {
            get { return _MaxLength; }
            set { _MaxLength = value; }
        }
        #endregion

        #region 构造函数

        public MaxLengthStringValidator(int maxLength) : this(maxLength, "") { }

        public MaxLengthStringValidator(int maxLength, string tag)
            : base(cMessage, tag)
        {
            // Only zero is rejected, and the check runs here and not when MaxLength is set later.
            if (maxLength == 0)
            {
                throw new ArgumentOutOfRangeException("int maxLength, 应大于0！");
            }
            _MaxLength = maxLength;

        }

        #endregion

        #region 验证实现
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                base.ValidationResult.IsSuccessful = true;
                return;
            }
            string targetStr = target as string;
            if (targetStr == null)
            {
                base.ValidationResult.IsSuccessful = true;
                return;
            }

            // Leading and trailing whitespace does not count: with MaxLength 5, "  abcde  " passes
            // and "abcdef" fails.
            if (targetStr.Trim().Length > _MaxLength)
            {
                BuilderFailResult(validationResult);
            }
            else
                base.ValidationResult.IsSuccessful = true;
        }

        protected override object[] BuilderMessageParams()
        {
            // Tag and the limit fill {0} and {1} of cMessage, in that order.
            return (new object[] { Tag, _MaxLength });
        }
        #endregion

    }

}
