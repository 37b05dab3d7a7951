/*
 * Concrete opIP model that closes OpIP<T> over itself and adds no members of its own.
 */
using System;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// OpIP的ORM扩展模型(可以有自已定义的方法)
	/// OpIP<=>opIP
	/// </summary>
	[Serializable]
	[cylerel.cache.Cache()]
	public class OpIPEx :OpIP<OpIPEx>
	{
        public OpIPEx() : base() { }
	}
}
