namespace cylerel.config
{
	/// <summary>
	/// 配置项值名称
	/// </summary>
	public class NameValueItem
	{		
		#region 内部字段定义
		/// <summary>
		/// 配置项名称
		/// </summary>
		protected string mstrName;

		/// <summary>
		/// 配置项值
		/// </summary>		
		private string mstrValue = "";

		/// <summary>
		/// 说明
		/// </summary>
		private string mstrDescription = "";
		#endregion

		#region 内部构造函数
		/// <summary>
		/// 缺省构造
		/// </summary>
		public NameValueItem() { }

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public NameValueItem(string name, string value)
		{
			mstrName  = name;
			mstrValue = value;
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <param name="description"></param>
		public NameValueItem(string name ,string value, string description) : this(name, value)
		{
			mstrDescription = description; 
		}
		#endregion

		#region 公共类属性
		/// <summary>
		/// 配置项名称
		/// </summary>
		public string Name
		{
			get{ return mstrName; }

			set{ mstrName = value; }

		}

		/// <summary>
		/// 配置项值
		/// </summary>
		public string Value
		{
			get{ return mstrValue; }

			set{ mstrValue = value; }
		}

		/// <summary>
		/// 说明
		/// </summary>
		public string Description
		{
			get
			{
				return mstrDescription;
			}
			set
			{
				mstrDescription = value;
			}
		}
		#endregion
	}
}
