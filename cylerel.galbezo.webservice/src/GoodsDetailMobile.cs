/*
 * Describes one dish inside a set meal for the mobile client. Convert parses a "ID:count,ID:count"
 * string, loads each dish by its ID through OpGoodsEx.Load, and returns one entry per item tagged
 * with the group name, the group's selectable count and the fixed flag.
 */
using System;
using System.Collections.Generic;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 移动端套餐明细
    /// </summary>
    public class GoodsDetailMobile
    {
        public GoodsDetailMobile()
        {
        }

        public int ID { get; set; }
        public int PackGoodsID { get; set; }
        public string GoodsName { get; set; }
        public int GoodsDetailCount { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 套餐 或 配餐1/2/3
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 配餐可选数量
        /// </summary>
        public int GroupCount { get; set; }
        /// <summary>
        /// 套餐固定菜品
        /// </summary>
        public bool IsFixed { get; set; }

        /// <summary>
        /// 菜品ID串 "ID:数量,ID:数量" 转为明细
        /// </summary>
        public GoodsDetailMobile[] Convert(int packGoodsID, string goodsIDs, string groupName, int groupCount, bool isFixed)
        {
            List<GoodsDetailMobile> arr = new List<GoodsDetailMobile>();
            // An empty ID string gives an empty array, not null.
            if (goodsIDs.IsEmptyOrNull())
            {
                return arr.ToArray();
            }
            foreach (string str in goodsIDs.Split(','))
            {
                // The ":count" part is optional; "12:2,15" gives dish 12 with "2" and dish 15 with
                // no count part.
                string[] goodsStr = str.Split(':');
                OpGoodsEx goods = new OpGoodsEx { ID = goodsStr[0].ToInt32() };
                goods.Load();
                // A count is kept only for fixed items whose count part is present, otherwise 0:
                // with isFixed true, "12:2,15" gives counts 2 and 0; with isFixed false, both are
                // 0.
                arr.Add(new GoodsDetailMobile
                {
                    ID = goods.ID,
                    PackGoodsID = packGoodsID,
                    GoodsName = goods.GoodsName,
                    GoodsDetailCount = isFixed && goodsStr.Length > 1 ? goodsStr[1].ToInt32() : 0,
                    GroupName = groupName,
                    GroupCount = groupCount,
                    IsFixed = isFixed
                });
            }
            return arr.ToArray();
        }
    }
}
