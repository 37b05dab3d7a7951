/*
 * Validates that a target is a string whose trimmed length equals a fixed value, and reports
 * failures through the base Validator.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    ///    固定长度string验证器
    /// </summary>
    public class FixLengthStringValidator : Validator
    {
        /// <summary>
        /// BuilderMessageParams fills {0} with Tag and {1} with the fixed length.
        /// </summary>
        private const string cMessage = "{0}长度不等于{1}!";
        
        private int _FixLength;
        public int FixLength
        {
            get { return _FixLength; }
            set { _FixLength = value; }
        }
        public FixLengthStringValidator(int fixLength)
            : this(fixLength, "")
        { }

        public FixLengthStringValidator(int fixLength,string tag)
            : base(cMessage, tag)
        {
            // Only zero is rejected here, and the FixLength setter applies no check.
            if (fixLength == 0) 
                throw new ArgumentOutOfRangeException("int fixLength, 应大于0！");
            _FixLength = fixLength;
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
                string s = target as string;
                // A non-string target yields null from the as cast and fails like a null target.
                if(s==null)
					BuilderFailResult(validationResult);
                else if (s.Trim().Length != _FixLength)
                {
                    // Length is compared after Trim, so with FixLength 3 the value " abc " passes
                    // but "ab" fails.
                    BuilderFailResult(validationResult);
                }
                else
                    this.ValidationResult.IsSuccessful = true;
            }
        }

        protected override object[] BuilderMessageParams()
        {
            return new object[] { Tag,_FixLength };
        }
    }
}
