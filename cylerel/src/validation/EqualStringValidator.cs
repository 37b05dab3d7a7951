/*
 * Validator that passes only when the target is a string equal to DestString under ordinal,
 * case-sensitive comparison. Null and non-string targets fail. On failure the passed result gets
 * the message formatted with the tag.
 */
using System;

namespace cylerel.validation
{
	/// <summary>
	/// 比较两个string 是否相等
	/// </summary>
	public class EqualStringValidator : Validator
	{
        private const string cMessage = "{0}不相等!";

		string _DestString;

		public string  DestString
		{
			get
			{
				return  _DestString;
			}
			set
			{
				 _DestString = value;
			}
		}

        /// <summary>
        /// Without a tag, the failure message is formatted with an empty string.
        /// </summary>
        public EqualStringValidator(string destString)
            : this(destString , "")
		{ 
		}

        public EqualStringValidator(string destString, string tag)
            : base(cMessage, tag)
		{ 
			_DestString = destString;
		}

        #region Validator 成员

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null )
            {
                BuilderFailResult(validationResult);
            }
            else
            {
                string targetStr = target as string;

                if (targetStr == null)
                {
                    BuilderFailResult(validationResult);
                }
                else if (targetStr.Equals(_DestString) == false)
                {
                    // Case matters: "abc" compared with "ABC" fails.
                    BuilderFailResult(validationResult);
                }
                else
                    this.ValidationResult.IsSuccessful = true;
            }
        }

        #endregion
    }
}
