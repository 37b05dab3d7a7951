using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

namespace cylerel.trans
{
	/// <summary>
    /// 支持事务
    /// 在此事务下,如果有现有事务，则使用现有事务。如果没有事务，则不使用事务。
	/// </summary>
	[ProgId("SupportTransaction")]
	[Guid("E42F5FFF-823B-4F20-AE80-B13A3C991112")]
	[Transaction(TransactionOption.Supported)]
	public class SupportTransaction : TransactionController
	{
        /// <summary>
        /// 构造
        /// </summary>
        public SupportTransaction()
		{

		}


	}
}
