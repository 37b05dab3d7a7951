/*
 * Validates a time string of the form H:mm:ss or HH:mm:ss, using a pattern check followed by
 * DateTime.TryParse.
 */
using System;
using System.Text.RegularExpressions;

namespace cylerel.validation
{
    /// <summary>
    ///    小时:分钟:秒 如：00:00:00,23:00:00的数据
    /// </summary>
    public class TimeStringValidator : Validator
    {
        private const string cMessage = "{0}请输入有效的时间，格式：07:00:00 或 7:00:00 ！";
        public TimeStringValidator()
            : this("")
        { }

        public TimeStringValidator(string tag)
            : base(cMessage, tag)
        { }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                BuilderFailResult(validationResult);
            }
            else
            {
                string s = target as string;
				// Null, non-string and shorter values fail; seven characters is the length of a
				// one-digit-hour time such as 7:00:00.
				if(s==null || s.Length<7)
					BuilderFailResult(validationResult);
				else if(!Regex.IsMatch(s,"^([0-9]|([0-1][0-9])|(2[0-4])):[0-5][0-9]:[0-5][0-9]$"))
					BuilderFailResult(validationResult);
                else
                {
                    DateTime dt;
                    // Rejects strings the pattern admits but DateTime cannot parse, such as an
                    // hour of 24.
                    if (!DateTime.TryParse(s, out dt))
                    {
                        BuilderFailResult(validationResult);
                    }
                    else
                        this.ValidationResult.IsSuccessful = true;
                }
            }
        }
    }
}
