/*
 * Exposes the ENABLE_EXCEPTION_LOG configuration entry as a boolean that defaults to true and
 * writes changes back through the base indexer as True or False.
 */
using System;

namespace cylerel.config
{
	/// <summary>
	/// 异常捕获配置项
	/// </summary>
	/// <remarks>
	/// 2007-06-12 add 是否禁用异常日志设置
	/// </remarks>
	public class ExceptionConfig : Configuration
	{
		private const string cEnableExceptionLog = "ENABLE_EXCEPTION_LOG";

		/// <summary>
		/// 异常日志写入
		/// </summary>
		protected bool mEnableExceptionLog = true;

		public ExceptionConfig(IConfigStorage configStorage) : base(configStorage)
		{
			string v = this[cEnableExceptionLog];
			// Convert.ToBoolean accepts only true or false in any letter case; any other text
			// throws FormatException.
			if (!string.IsNullOrEmpty(v))
				mEnableExceptionLog = Convert.ToBoolean(v);
		}

		/// <summary>
		/// 异常日志写入
		/// </summary>
		public bool EnableExceptionLog
		{
			get{ return mEnableExceptionLog; }
			set
			{
				mEnableExceptionLog = value;
				this[cEnableExceptionLog] = mEnableExceptionLog.ToString();
			}
		}
	}
}
