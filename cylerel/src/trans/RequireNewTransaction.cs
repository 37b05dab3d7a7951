/*
 * Marks a TransactionController subclass for COM+ so that each activation runs in a new
 * transaction at read-committed isolation, separate from any transaction the caller holds.
 */
using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;

namespace cylerel.trans
{
	/// <summary>
    /// 需要新的事务
	/// </summary>
	[Transaction(TransactionOption.RequiresNew,Isolation = TransactionIsolationLevel.ReadCommitted)]
	[ProgId("RequireNewTransaction")]
	[Guid("E42F5FFF-823B-4F20-AE80-B13A3C991114")]
	public class RequireNewTransaction :TransactionController
	{
        public RequireNewTransaction()
		{
		}
	}
}
