/*
 * A TransactionController subclass with no members, marked for COM+ as not supporting
 * transactions, with a fixed ProgId and Guid.
 */
using System;
using cylerel.dal;
using cylerel.config;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using System.ServiceModel;

namespace cylerel.trans
{
    [Transaction(TransactionOption.NotSupported)]
    [ProgId("NoTransaction")]
    [Guid("E42F5FFF-823B-4F20-AE80-B13A3C991115")]
    public class NoTransaction : TransactionController 
    { 
    }
}
