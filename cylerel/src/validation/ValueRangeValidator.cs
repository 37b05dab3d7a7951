/*
 * Checks that a value, after conversion to T with Convert.ChangeType, lies within an inclusive
 * range. Null targets and values that cannot be converted fail, and the failure message is built
 * from the tag and both bounds.
 */
using System;

namespace cylerel.validation
{
    /// <summary>
    /// 检查是否在一定范围之内
    /// </summary>
    public class ValueRangeValidator<T> : Validator where T : IComparable, new()
    {
        /// <summary>
        /// 消息文本预定义
        /// </summary>
        private const string cMessage = "{0}不在有效范围内{1} - {2}!";

        private T _MinValue;
        /// <summary>
        /// 可比对的最小值
        /// </summary>
        public T MinValue
        {
            get { return _MinValue; }
            set { _MinValue = value; }
        }

        private T _MaxValue;
        /// <summary>
        /// 可比对的最大值
        /// </summary>
        public T MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; }
        }

        /// <summary>
        /// The bounds are not compared with each other; with min above max, every value fails.
        /// </summary>
        public void SetRange(T min, T max)
        {
            _MinValue = min;
            _MaxValue = max;
        }

        /// <summary>
        /// 构造Validator实例
        /// </summary>
        /// <param name="min">可比对的最小值，闭合(包含)</param>
        /// <param name="max">可比对的最大值，闭合(包含)</param>
        public ValueRangeValidator(T min, T max) : this(min, max, "") {}

        /// <summary>
        /// 构造Validator实例
        /// </summary>
        /// <param name="min">可比对的最小值，闭合(包含)</param>
        /// <param name="max">可比对的最大值，闭合(包含)</param>
        /// <param name="tag">用于消息文本</param>
        public ValueRangeValidator(T min, T max, string tag)
            : base(cMessage, tag)
        {
            _MinValue = min;
            _MaxValue = max;
        }

        protected override void DoValidate(object target, ValidationResult validationResult)
        {
            if (target == null)
            {
                BuilderFailResult(validationResult);
            }
            else
            {
                T v = new T();
                // Any conversion failure, e.g. "abc" to int, is caught and reported as a
                // validation failure instead of being thrown.
                try { v = (T)Convert.ChangeType(target, typeof(T)); }
                catch { BuilderFailResult(validationResult); return; }

                // Both ends are inclusive: with range 1 - 10, the values 1 and 10 pass and 0 and
                // 11 fail.
                if (v.CompareTo(_MinValue) < 0 || v.CompareTo(_MaxValue) > 0)
                {
                    BuilderFailResult(validationResult);
                }
                else
                    this.ValidationResult.IsSuccessful = true;
            }
        }

        protected override object[] BuilderMessageParams()
        {
            // Fills the three placeholders of cMessage in order: tag, minimum, maximum.
            return new object[] { Tag, _MinValue, _MaxValue };
        }
    }
}
