using System;

namespace cylerel.fact
{
	/// <summary>
	/// 对象的单实例工厂类
	/// <remarks>
	/// ps.在获取对象之后，一但不再使用它，一定要通过 ObjectFactory.ReleaseObject 方法来释放
	/// 它所持有的资源，如数据库连接等。此方法同步实现，无法运用在需要在多线程的情况下使用。
	/// <example>
	/// ff.ReleaseObject(x);
	/// </example>
	/// </remarks>
	/// </summary>	
	public sealed class SingleCallObjectFactory : IObjectFactory
	{
		public SingleCallObjectFactory() { }

		#region IObjectFactory 成员

		/// <summary>
		/// 创建对象
		/// </summary>
		/// <param name="type"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public object CreateObject(Type type, params object[] args)
		{
			return Activator.CreateInstance(type, args);
		}

        /// <summary>
        ///  创建程序集中的类的实例
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <returns></returns>
        public object CreateObject(string assemblyName, string typeName)
        {
            return Activator.CreateInstance(assemblyName, typeName).Unwrap();
        }


		/// <summary>
		/// 释放被工厂创建的对象
		/// </summary>
		/// <param name="obj">被释放的对象</param>
		public void ReleaseObject(object obj)
		{
			if (obj != null)
			{
				IDisposable disaleObj = obj as IDisposable;
				if (disaleObj != null) disaleObj.Dispose();
			}
		}

		#endregion
	}
}
