/*
 * Validates that a string contains neither a single nor a double quote. Null, empty and non-string
 * targets all count as valid.
 */
namespace cylerel.validation
{
    /// <summary>
    ///    不允许输入下列字符：' " 
    /// </summary>
    public class InvalidStringValidator : Validator
    {
        private const string cMessage = "{0}不能输入下列字符：' \" ";
        public InvalidStringValidator()
            : this("")
        { }

        public InvalidStringValidator(string tag)
            : base(cMessage, tag)
        {}

        /// <summary>
        /// 执行验证。
        /// </summary>
        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                // 对象为null则视为通过验证
                this.ValidationResult.IsSuccessful = true;
            }
            else
            {
                // A non-string target yields null here and passes like an empty string.
                string strValue = target as string;
                if (strValue == null || strValue.Length==0)
                {
                    this.ValidationResult.IsSuccessful = true;
                    return;
                }

                // Stops at the first quote character found and records the failure; if none is
                // found, the result is marked successful.
                for (int i = 0; i < strValue.Length; i++)
                {
                    switch (strValue[i])
                    {
                        case '"':
                        case '\'':
                            BuilderFailResult(validationResult);
                            return;
                    }
                }
                this.ValidationResult.IsSuccessful = true;
            }
        }
    }
}
