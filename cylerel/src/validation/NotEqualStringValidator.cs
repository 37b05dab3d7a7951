/*
 * Passes only a string that differs from DestString, and fails null, non-string values and a
 * string equal to it.
 */
using System;

namespace cylerel.validation
{
    public class NotEqualStringValidator:Validator
    {
        #region 私有变量
        private const string cMessage = "{0}相等!";
        private string _DestString;
        #endregion

        /// <summary>
        /// 对比字符串
        /// </summary>
        public string DestString
        {
            get { return _DestString; }
            set { _DestString = value; }
        }

        #region 构造函数

        public NotEqualStringValidator(string destString) : this(destString, "") { }

        public NotEqualStringValidator(string destString, string tag) 
            : base(cMessage, tag)
        {
            // The comparison string is a value captured now, so later changes to its source don't
            // reach this validator unless DestString is set again.
            _DestString = destString;
        }
        #endregion

        #region 验证实现
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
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
            // Equals is ordinal and case-sensitive with no trimming, so "ABC" and "abc " both
            // differ from "abc" and pass.
            if (targetStr.Equals(_DestString))
            {
                BuilderFailResult(validationResult);
                return;
            }
            else
                base.ValidationResult.IsSuccessful = true;
        }
        #endregion


    }
}
