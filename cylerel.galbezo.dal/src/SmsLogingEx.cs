/*
 * Closes SmsLoging with itself to give the concrete, cached type; it adds no members of its own.
 */
namespace cylerel.galbezo.dal
{
using System;
using cylerel.dal;


/// <summary>
/// 短消息记录
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class SmsLogingEx : SmsLoging<SmsLogingEx>
{
    #region 构造方法

    public SmsLogingEx()
        : base()
    {
    }

    #endregion
}
}
