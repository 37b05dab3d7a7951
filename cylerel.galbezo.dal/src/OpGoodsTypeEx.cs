/*
 * Extends goods type records with a bulk update that copies one goods item's flag columns and
 * MaxDazhe onto every opGoods row of a given type, in a single SQL statement.
 */
using System;
using System.Data.SqlClient;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cache.Cache]
    public class OpGoodsTypeEx : OpGoodsType<OpGoodsTypeEx>
    {
        public OpGoodsTypeEx()
        {
        }
        
        public void OpGoods_SetSameAttri(OpGoodsTypeEx gType,OpGoodsEx good)
        {
            // Each bool is written as 1 or 0, and TS is set to the server's getdate(). Only
            // gType.ID selects the rows, so good may belong to any type. For example, good.IsDazhe
            // true writes IsDazhe = 1 on every row of that type.
            string sql = "UPDATE dbo.opGoods SET TS = getdate(), IsDazhe = " + (good.IsDazhe ? 1 : 0) + 
                ", MaxDazhe = " + good.MaxDazhe +
                ", IsZengsong = " + (good.IsZengsong ? 1 : 0) +
                ", IsFuwufei = " + (good.IsFuwufei ? 1 : 0) +
                ", IsZuidixiao = " + (good.IsZuidixiao ? 1 : 0) +
                ", IsTichenDingfang = " + (good.IsTichenDingfang ? 1 : 0) +
                ", IsTichengLuodan = " + (good.IsTichengLuodan ? 1 : 0) +
                ", IsPosEidtPrice = " + (good.IsPosEidtPrice ? 1 : 0) +
                ", IsPosVisible = " + (good.IsPosVisible ? 1 : 0) +
                ", IsHallVisible = " +(good.IsHallVisible?1:0) +
                ", IsRoomVisible = " + (good.IsRoomVisible ? 1 : 0) +
                ", IsMemberVisible = " + (good.IsMemberVisible ? 1 : 0) +
                ", IsBusiness = " + (good.IsBusiness ? 1 : 0) +
                ", IsMember = " + (good.IsMember ? 1 : 0) +
                " WHERE GoodsTypeID = " + gType.ID;
            mdbHelper.ExcuteNonQuery(sql);
        }
    }
}
