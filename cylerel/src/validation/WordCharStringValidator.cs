/*
 * Allows only ASCII letters and digits in a non-blank string; null, non-string and whitespace-only
 * values pass.
 */
using System;
using System.Text.RegularExpressions;
namespace cylerel.validation
{
    /// <summary>
    /// 各种表单验证工具
    /// </summary>
    public class WordCharStringValidator : Validator
    {

        #region 私有变量
        private const string cMessage = "{0}只能输入数字[0-9]或字母[a-z][A-Z]!";
        #endregion


        #region 构造函数
        
        public WordCharStringValidator() : this("") {}

        public WordCharStringValidator(string tag) : base(cMessage, tag) { }
        #endregion

        #region 验证实现
        protected override void DoValidate(object target,ValidationResult validationResult)
        {
            if (target == null)
            {
                base.ValidationResult.IsSuccessful = true;
                return;
            }
            string targetStr = target as string;

            // A non-string leaves targetStr null, and like a blank string it skips the check and
            // passes.
            if (targetStr != null && targetStr.Trim().Length > 0)
            {
                // Any character outside 0-9, a-z and A-Z fails, as in "ab_1" or "a b".
                if (Regex.IsMatch(targetStr, "[^0-9a-zA-Z]"))
                {
                    BuilderFailResult(validationResult);
                    return;
                }
            }
            base.ValidationResult.IsSuccessful = true;
        }
        #endregion

    }

}
