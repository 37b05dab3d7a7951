/*
 * Holds one log entry: a required message plus category, priority, severity and machine name. The
 * class is marked Serializable, so it can be passed to the log system in serialized form.
 */
using System;

namespace cylerel.log {
	/// <summary>
	/// 代表一个可以发送到日志系统的日志记录
	/// </summary>
	[Serializable]
	public class LogItem {
		private string mMachineName;				// 默认为本机名称
		private string mMessage;					// 日志消息
		private string mCategory;					// 日志类别
		private int mPriority = 0;					// 优先级
		private ESeverity mSeverity = ESeverity.Information;	//错误级别

		/// <summary>
		/// 初始化一个日志对象
		/// </summary>
		/// <param name="message">记录的信息</param>
		public LogItem(string message) {
			// Only the constructor enforces a non-null message; the Message setter accepts null.
			if(message == null)
				throw new ArgumentNullException("message");

			mMessage = message;
		}

		/// <summary>
		///		机器名称
		/// </summary>
		public string MachineName {
			get {
				// Filled on first read when null or empty, so a blank value given through the
				// setter is replaced by the machine name.
				if(string.IsNullOrEmpty(mMachineName))
					InitMachineName();
				return mMachineName;
			}
			set {
				mMachineName = value;
			}
		}

		/// <summary>
		///		记录的信息
		/// </summary>
		public string Message {
			get {
				return mMessage;
			}
			set {
				mMessage = value;
			}
		}

		/// <summary>
		///		记录类型
		/// </summary>
		public string Category {
			get {
				return mCategory;
			}
			set {
				mCategory = value;
			}
		}

		/// <summary>
		/// 记录优先级
		/// </summary>
		public int Priority {
			get {
				return mPriority;
			}
			set {
				mPriority = value;
			}
		}

		/// <summary>
		/// 获取或设置日志的错误级别
		/// </summary>
		public ESeverity Severity {
			get {
				return mSeverity;
			}
			set {
				mSeverity =value;
			}
		}

		private void InitMachineName() {
			try {
				mMachineName = System.Environment.MachineName;
			} catch(Exception) {
				// Falls back to Unknown if reading the machine name throws, so the getter does not
				// fail on that.
				mMachineName = "Unknown";
			}
		}

	}
}
