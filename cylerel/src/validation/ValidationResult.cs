/*
 * Holds a validation outcome, a message and a success flag. Anyone can read both, but only derived
 * classes or code in the same assembly can set them.
 */
namespace cylerel.validation
{
    /// <summary>
    /// 验证结果对象
    /// </summary>
    public class ValidationResult
    {
        private string _Message;
        private bool _IsSuccessful;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        {
            get { return _Message; }
            protected internal set { _Message = value; }
        }

        /// <summary>
        /// 是否验证成功
        /// </summary>
        public bool IsSuccessful
        {
            get { return _IsSuccessful; }
            protected internal set { _IsSuccessful = value; }
        }
    }
}
