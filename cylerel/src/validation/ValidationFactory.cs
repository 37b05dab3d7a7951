/*
 * Builds ready-made validators and validation chains. Every property returns a fresh instance on
 * each read, so a caller can register more validators on the result or change its tag without
 * affecting other callers.
 */
namespace cylerel.validation
{
	/// <summary>
	/// ValidationFactory工厂类，负责创建各种验证器实例
	/// 目前仅仅只能创建一些简单的验证器,这是为了配合新的纯C#语法
	/// </summary>
	public static class ValidationFactory
	{

        public static Validation Validation
        {
            get
            {
                return new Validation();
            }
        }

		/// <summary>
		/// 年度验证器，验证条件为：非空、数字型、范围2000-3000
		/// </summary>
        public static Validation YearValidation
        {
            get
            {
                Validation validation = new Validation();
                // RegistValidator returns the validation, which lets the three calls chain; they
                // register the non-empty, numeric and 2000 to 3000 range validators in that order
                // before the year tag is set.
                validation.RegistValidator(new EmptyStringValidator()).
                    RegistValidator(new NumberStringValidator()).
                    RegistValidator(new ValueRangeValidator<int>(2000, 3000));
                validation.SetTag("年度");
                return validation;
            }
        }

		/// <summary>
		/// 月度验证器，验证条件为：非空、数字型、范围1-12
		/// </summary>
        public static Validation MonthValidation
        {
            get
            {
                Validation validation = new Validation();
                // Same chain as the year validator, with a range of 1 to 12 and the month tag.
                validation.RegistValidator(new EmptyStringValidator()).
                    RegistValidator(new NumberStringValidator()).
                    RegistValidator(new ValueRangeValidator<int>(1, 12));
                validation.SetTag("月份");
                return validation;
            }

        }

        /// <summary>
        /// Single validators are exposed as properties too, and each read builds a new one through
        /// its parameterless constructor.
        /// </summary>
        public static EmptyStringValidator EmptyStringValidator
        {
            get
            {
                return new EmptyStringValidator();
            }
        }

        public static DateStringValidator DateStringValidator
        {
            get
            {
                return new DateStringValidator();
            }

        }

        public static NumberStringValidator NumberStringValidator
        {
            get { return new NumberStringValidator(); }
        }

        public static WordCharStringValidator WordCharStringValidator
        {
            get
            {
                return new WordCharStringValidator();
            }
        }

        public static LetterStringValidator LetterStringValidator
        {
            get
            {
                return new LetterStringValidator();
            }
        }
		
	}
}
