/*
 * Abstract base for validators. Subclasses implement DoValidate and report through the result
 * object kept in the ValidationResult property. The Validate overloads run DoValidate on the
 * stored target or on a given one, then return that field or append it to a list, so each call
 * works on the same field. Failure messages come from string.Format over the message template and
 * BuilderMessageParams, which subclasses may override to supply more arguments.
 */
using System;
using System.Collections.Generic;

namespace cylerel.validation
{
	public abstract class Validator
    {
        /// <summary>
        /// Created with the validator and replaceable through the property; every Validate overload
        /// hands this field to DoValidate.
        /// </summary>
        private ValidationResult _ValidationResult = new ValidationResult();

        /// <summary>
        /// 验证结果
        /// </summary>
        public ValidationResult ValidationResult
        {
            get
            {
                return _ValidationResult;
            }
            set
            {
                _ValidationResult = value;
            }
        }
        /// <summary>
        /// 验证目标对象
        /// </summary>
        private object _Target;
        public object Target
        {
            get
            {
                return _Target;
            }
            set
            {
                _Target = value;
            }
        }
        /// <summary>
        /// Composite format template. Its placeholders must fit the array from
        /// BuilderMessageParams; a placeholder index beyond that array makes string.Format throw
        /// FormatException.
        /// </summary>
        protected string _Message;
        /// <summary>
        /// 验证目标对象标签
        /// </summary>
        private string _Tag;
        public string Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
            }
        }

        private bool _CanNullOrEmpty = false;
        /// <summary>
        /// 标识是否可为空，如是则检查字段通过
        /// </summary>
        public bool CanNullOrEmpty
        {
            get
            {
                return _CanNullOrEmpty;
            }
            set
            {
                _CanNullOrEmpty = value;
            }
        }

        protected abstract void DoValidate(object target, ValidationResult validationResult);

        /// <summary>
        /// Every constructor chains to the three-argument one, and any target, message or tag not
        /// given stays null.
        /// </summary>
        public Validator()
            : this( null, null, null)
        { 
        }
		public Validator(object target)
            : this( target, null, null)
		{ 
		}
        public Validator(string message)
            : this( null, message, null)
        { 
        }
        public Validator(string message, string tag)
            : this( null, message, tag)
        { 
        }
        public Validator(object target, string message)
            : this( target, message, null)
        {
        }
        /// <summary>
        /// 构造要做验证的目标对象
        /// </summary>
        /// <param name="target">目标对象</param>
        /// <param name="message">消息</param>
        /// <param name="tag">标签</param>
        public Validator(object target, string message, string tag)
        {
            _Target = target;
            _Message = message;
            _Tag = tag;
        }
        /// <summary>
        /// 实现验证
        /// </summary>
        /// <returns>验证结果对象</returns>
        public ValidationResult Validate()
        {
            // Validates the target given at construction or set through Target.
            DoValidate( _Target , _ValidationResult);

            return _ValidationResult;
        }

        /// <summary>
        /// 验证指定的对象
        /// </summary>
        /// <param name="target">目标对象</param>
        /// <returns></returns>
        public ValidationResult Validate(object target)
        {
            DoValidate(target, _ValidationResult);

            return _ValidationResult;
        }
 
        /// <summary>
        /// 验证指定的对象，并用验证结果集初始化
        /// </summary>
        /// <param name="target">目标对象</param>
        /// <param name="lstResult">验证结果集</param>
        public void Validate(object target, List<ValidationResult> lstResult)
        {
            // The list is checked before validation runs, so a null list throws without touching
            // the result.
            if ( lstResult == null )
                throw new ArgumentNullException ( "List<ValidationResult> lstResult , 未初始化！");

            DoValidate(target, _ValidationResult);

            // Appends the result field, so a list filled by repeated calls on one validator gets
            // that field once per call.
            lstResult.Add(_ValidationResult);
        }
        /// <summary>
        /// 构造失败消息
        /// </summary>
        /// <returns></returns>
        protected string FormatMessage() 
        {
            // Example: template "{0}长度小于{1}!" with tag "Name" and minimum 6 gives "Name长度小于6!".
            return string.Format(_Message, BuilderMessageParams());
        }
        /// <summary>
        /// 构造失败消息参数，默认值是第一个参数为Tag
        /// </summary>
        /// <returns>构造失败消息参数，默认值是第一个参数为Tag </returns>
        protected virtual object[] BuilderMessageParams()
        {
            // 无标签时以空串代入消息
            if ( _Tag == null || _Tag.Length == 0)
                return new object[] { "" };

            return new object[] { _Tag };
        }
		/// <summary>
		/// 构造失败结果
		/// </summary>
        /// <param name="validationResult">验证结果</param>
        protected virtual void BuilderFailResult(ValidationResult validationResult)
        {
            // Marks failure and stores the formatted message on the passed result; success paths
            // in subclasses set IsSuccessful themselves.
            validationResult.IsSuccessful = false;

            validationResult.Message = FormatMessage();
        }
    }
}
