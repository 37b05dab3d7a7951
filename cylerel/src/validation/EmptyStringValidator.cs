/*
 * Checks that a value is a string with at least one non-whitespace character, and fails with a
 * message built from cMessage and the tag otherwise.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    /// 各种表单验证工具
    /// </summary>
    public class EmptyStringValidator : Validator
    {
        #region 私有变量
        private const string cMessage = "请输入{0}!";
        #endregion


        #region 构造函数

        public EmptyStringValidator() : this("") { }

        public EmptyStringValidator(string tag) : base(cMessage, tag) { }
        #endregion

        #region 验证实现
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            // Null, a non-string such as an int, and a string of only spaces all fail; "  " trims
            // to length 0.
            if (target == null)
            {
                BuilderFailResult(validationResult);
                return;
            }
            string targetStr = target as string;
            if (targetStr == null)
            {
                BuilderFailResult(validationResult);
                return;
            }
            if (targetStr.Trim().Length == 0)
            {
                BuilderFailResult(validationResult);
            }
            else
                base.ValidationResult.IsSuccessful = true;
        }
        #endregion


    }
}
