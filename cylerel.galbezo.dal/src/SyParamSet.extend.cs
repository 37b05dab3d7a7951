/*
 * Concrete syParamSet model that closes SyParamSet<T> over itself and adds no members.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// SyParamSet的ORM扩展模型(可以有自已定义的方法)
	/// SyParamSet<=>syParamSet
	/// </summary>
	[Serializable]
	public class SyParamSetEx :SyParamSet<SyParamSetEx>
	{
        public SyParamSetEx() : base() { }
	}
}
