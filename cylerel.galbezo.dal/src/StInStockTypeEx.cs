/*
 * Closes StInStockType with itself to give the concrete, cached type, with no members added.
 */
namespace cylerel.galbezo.dal
{
using System;
using cylerel.dal;


/// <summary>
/// 物品入库类别
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class StInStockTypeEx : StInStockType<StInStockTypeEx>
{
    #region 构造方法

    public StInStockTypeEx()
        : base()
    {
    }

    #endregion
}
}
