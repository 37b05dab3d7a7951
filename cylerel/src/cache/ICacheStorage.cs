using System.Collections;

namespace cylerel.cache
{
	/// <summary>
	/// 缓存保存接口,形同Dictionary对象等数据类型,只提供Contain和Item主要属性
	/// </summary>
	public interface ICacheStorage : IEnumerable
	{
		/// <summary>
		/// 数据保存 
		/// </summary>
		object this[string key]{ get; set; }

		/// <summary>
		/// 包含关键字
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		bool Contain(string key);

		/// <summary>
		/// 删除关键字数据
		/// </summary>
		/// <param name="key"></param>
		void Remove(string key);

		/// <summary>
		/// 关键字列表
		/// </summary>
		System.Collections.ICollection Keys { get; }

		/// <summary>
		/// 值列表
		/// </summary>
		System.Collections.ICollection Values { get; }

		/// <summary>
		/// 清除所有对象值
		/// </summary>
		void Clear();
	}
}
