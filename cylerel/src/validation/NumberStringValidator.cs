/*
 * Passes null, non-string, empty and whitespace-only values, and fails any other string holding a
 * character outside the ASCII digits 0-9.
 */
using System;
using System.Text.RegularExpressions;
namespace cylerel.validation
{
    /// <summary>
    /// 各种表单验证工具
    /// </summary>
    public class NumberStringValidator : Validator
    {

        #region 私有变量
        private const string cMessage = "{0}只能输入数字[0-9]!";
        #endregion


        #region 构造函数
        
        public NumberStringValidator() : this("") {}

        public NumberStringValidator(string tag) : base(cMessage, tag) { }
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
            if (targetStr == null)
            {
                base.ValidationResult.IsSuccessful = true;
                return;
            }
            if (targetStr.Length == 0)
            {
                base.ValidationResult.IsSuccessful = true;
                return;
            }
            // A whitespace-only string reaches the else branch and passes.
            if (targetStr != null && targetStr.Trim().Length > 0)
            {
                // The pattern runs on the untrimmed text and finds one forbidden character
                // anywhere: "123" passes, while "-5", "1.5" and " 12" fail.
                if (Regex.IsMatch(targetStr, "[^0-9]"))
                {
                    BuilderFailResult(validationResult);
                    return;
                }
                else
                {
                    base.ValidationResult.IsSuccessful = true;
                }
            }
            else
                base.ValidationResult.IsSuccessful = true;
        }
        #endregion

    }

}
