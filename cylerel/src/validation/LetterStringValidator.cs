/*
 * Accepts a string only if it holds nothing but the letters a to z and A to Z. A failure is
 * reported through the base Validator's message template with the given tag.
 */
using System;
using System.Text.RegularExpressions;
namespace cylerel.validation
{
    public class LetterStringValidator : Validator
    {
        private const string cMessage = "{0}只能输入字符[a-z]或[A-Z]!";

        #region 内部构造函数

        public LetterStringValidator() : this("") { }

        public LetterStringValidator(string tag) : base(cMessage, tag) { }

        #endregion

        #region 覆盖方法
        /// <summary>
        /// 执行通用验证
        /// </summary>
        /// <param name="target">验证的目标对象</param>
        /// <param name="validationResult">验证结果对象</param>
        protected override void DoValidate(object target, ValidationResult validationResult)
        {

            if (target == null)
            {
                ValidationResult.IsSuccessful = true;
            }
            else
            {
                // Null targets, non-string targets (which cast to null) and empty strings all
                // succeed.
                string value = target as string;
                if (value == null || value.Length == 0)
                {
                    ValidationResult.IsSuccessful = true;
                }
                else
                {

                    // An all-whitespace string such as "   " succeeds here. Otherwise any
                    // character outside a-z and A-Z fails, so "abc" passes while "ab c" and "ab1"
                    // fail.
                    if (value != null && value.Trim().Length > 0)
                    {
                        if (Regex.IsMatch(value, @"[^a-zA-Z]"))
                        {
                            BuilderFailResult(validationResult);
                            return;
                        }
                    }
                    ValidationResult.IsSuccessful = true;
                }
            }
        }


        #endregion 
    }
}
