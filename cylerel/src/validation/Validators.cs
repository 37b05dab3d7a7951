/*
 * Three Validator subclasses, each checking a target object. One checks a file extension against
 * an allowed list, one checks date text in y-m-d or y/m/d form, and one checks numeric text. Each
 * DoValidate calls the base BuilderFailResult on the first failed check and returns. Only when
 * every check passes does it set IsSuccessful on the ValidationResult property. FileTypeValidator
 * fills the message placeholders {0} and {1} with the tag and the allowed extension list.
 */
using System;
using System.Text.RegularExpressions;

namespace cylerel.validation
{
    public class FileTypeValidator : Validator
    {
        private const string cMessage = "{0},扩展名应为{1}!";
        private string _extName;

        public string extName
        {
            get { return _extName; }
            set { _extName = value; }
        }

        public FileTypeValidator(string extName) : this(extName, "") { }

        public FileTypeValidator(string extName, string tag)
            : base(FileTypeValidator.cMessage, tag)
        {
            _extName = extName;
        }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            string target2 = target as string;
            if (target2 == null)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            // Path.GetExtension keeps the leading dot, which TrimStart removes; Array.IndexOf
            // compares case-sensitively, so JPG does not match jpg.
            var extName = System.IO.Path.GetExtension(target2).TrimStart(new char[] { '.' });
            // The extension must equal one of the entries of the allowed extension list, such as
            // jpg;png; a file with no extension does not match.
            if (extName.Length == 0 || Array.IndexOf(Regex.Split(this._extName, @"[^\w]+"), extName) < 0)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            this.ValidationResult.IsSuccessful = true;
        }

        protected override object[] BuilderMessageParams()
        {
            return new object[] { base.Tag, _extName };
        }
    }

    public class DateStringValidator : Validator
    {
        private const string cMessage = "{0}请输入有效的日期，格式：2000-1-1 或 2000-01-01 ！";

        public DateStringValidator()
            : this("")
        { }

        public DateStringValidator(string tag)
            : base(DateStringValidator.cMessage, tag)
        {
        }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            string target2 = target as string;
            // Text shorter than 8 characters fails early, so a short form such as 00-1-1 is
            // rejected even though the patterns allow two-digit years.
            if (target2 == null || target2.Length < 8)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            // Both patterns are anchored only at the end, so leading text passes them; TryParse
            // below then decides whether the whole string is a real date, and 2000-2-30 fails
            // there.
            if (!Regex.IsMatch(target2, @"\d{2,4}-\d{1,2}-\d{1,2}$") &&
                !Regex.IsMatch(target2, @"\d{2,4}\/\d{1,2}\/\d{1,2}$"))
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            DateTime date;
            if (!DateTime.TryParse(target2, out date))
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            this.ValidationResult.IsSuccessful = true;
        }
    }

    public class DoubleStringValidator : Validator
    {
        private const string cMessage = "{0}只能输入数值!";

        public DoubleStringValidator()
            : this("")
        { }

        public DoubleStringValidator(string tag)
            : base(DoubleStringValidator.cMessage, tag)
        {
        }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            string target2 = target as string;
            // Null or blank text fails unless CanNullOrEmpty allows it.
            if ((target2 == null || target2.Trim().Length == 0) && !base.CanNullOrEmpty)
            {
                base.BuilderFailResult(validationResult);
                return;
            }

            // Blank text that passed the check above succeeds without parsing.
            if (target2.Trim().Length > 0)
            {
                double num;
                // double.TryParse follows the current culture's number format, which decides the
                // accepted separators.
                if (!double.TryParse(target2, out num))
                {
                    base.BuilderFailResult(validationResult);
                    return;
                }
            }

            this.ValidationResult.IsSuccessful = true;
        }
    }
}
