/*
 * Validator that fails a string whose trimmed length is below MinLength and passes everything
 * else, including null and non-string targets. Its failure message takes two arguments, the tag
 * and the minimum length, through an override of BuilderMessageParams.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    /// 最小字符串长度
    /// </summary>
    public class MinLengthStringValidator : Validator
    {
        private const string cMessage = "{0}长度小于{1}!";

        private int _MinLength;

        /// <summary>
        /// 最小长度值
        /// </summary>
        public int MinLength
        {
            get
            {
                return _MinLength;
            }
            set
            {
                _MinLength = value;
            }
        }

        /// <summary>
        /// 构造一个用指定的最小长度值的实例
        /// </summary>
        /// <param name="maxLength">最小长度值</param>
        public MinLengthStringValidator(int maxLength)
            : this(maxLength, "")
        { 
        }
        /// <summary>
        /// 构造一个实例
        /// </summary>
        /// <param name="minLength">最小长度值</param>
        /// <param name="tag">最小长度值的标签，产生的消息供程序输出显示</param>
        public MinLengthStringValidator(int minLength, string tag)
            : base(cMessage, tag)
        {
            // A minimum of zero throws at construction.
            if (minLength == 0)
                throw new ArgumentOutOfRangeException("int minLength, 应大于0！");
            
            _MinLength = minLength;
        }

        #region Validator 成员

        /// <summary>
        /// 验证最小长度值的实现
        /// </summary>
        /// <param name="target">目标对象</param>
        /// <param name="validationResult">验证结果</param>
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                // Null passes, so this check alone does not require a value to be present.
                this.ValidationResult.IsSuccessful = true;
            }
            else
            {
                string targetStr = target as string;
                if (targetStr == null)
                    this.ValidationResult.IsSuccessful = true;
                else if (targetStr.Trim().Length < _MinLength )
                {
                    // Length is measured after Trim. Example: "  ab  " with MinLength 3 has length
                    // 2 and fails.
                    BuilderFailResult(validationResult);
                }
                else
                    this.ValidationResult.IsSuccessful = true;
            }
        }
        protected override object []BuilderMessageParams()
        {
            // Unlike the base, a null tag is passed on as is; string.Format renders a null
            // argument as empty text.
            return new object[] { this.Tag, _MinLength};
        }
        #endregion
    }
}
