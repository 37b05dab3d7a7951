/*
 * Mobile-side dish record built from an OpGoodsEx. The constructor copies the basic fields, then
 * collects the fixed set items and three optional side groups through GoodsDetailMobile.Convert.
 * The array Convert maps goods to records one to one.
 */
using System;
using System.Collections.Generic;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 移动端菜品
    /// </summary>
    public class GoodsMobile
    {
        public GoodsMobile()
        {
        }

        public GoodsMobile(OpGoodsEx goods)
            : this()
        {
            // A null goods gives a record with default values (ID 0, null strings, no details).
            if (goods == null)
            {
                return;
            }
            ID = goods.ID;
            GoodsName = goods.GoodsName;
            // A dish without a type gets "" rather than null.
            GoodsTypeName = goods.GoodsType == null ? "" : goods.GoodsType.TypeName;
            Unit = goods.Unit;
            Price = goods.Price;
            Remarks = goods.Remarks;
            //套餐及配餐
            List<GoodsDetailMobile> details = new List<GoodsDetailMobile>();
            // Fixed set items get group count 0 and take their quantities from the ID string; each
            // optional group passes AtchSetCountN, with null becoming 0.
            details.AddRange(new GoodsDetailMobile().Convert(goods.ID, goods.SetGoodsID, "套餐", 0, true));
            details.AddRange(new GoodsDetailMobile().Convert(goods.ID, goods.AtchSetID1, "配餐1", goods.AtchSetCount1 ?? 0, false));
            details.AddRange(new GoodsDetailMobile().Convert(goods.ID, goods.AtchSetID2, "配餐2", goods.AtchSetCount2 ?? 0, false));
            details.AddRange(new GoodsDetailMobile().Convert(goods.ID, goods.AtchSetID3, "配餐3", goods.AtchSetCount3 ?? 0, false));
            // When no group yields an item, GoodsDetails is null rather than an empty array, so
            // readers must check for null.
            GoodsDetails = details.Count > 0 ? details.ToArray() : null;
        }

        public int ID { get; set; }
        public string GoodsName { get; set; }
        public string GoodsTypeName { get; set; }
        public string Unit { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// Not filled by either constructor; it stays 0 unless set later.
        /// </summary>
        public int GoodsCount { get; set; }
        public string Remarks { get; set; }
        public GoodsDetailMobile[] GoodsDetails { get; set; }

        public GoodsMobile[] Convert(OpGoodsEx[] goods)
        {
            if (goods == null)
            {
                return new GoodsMobile[0];
            }
            // A null element gives a default record in the same position, not a null.
            GoodsMobile[] arr = new GoodsMobile[goods.Length];
            for (int i = 0; i < goods.Length; i++)
            {
                arr[i] = new GoodsMobile(goods[i]);
            }
            return arr;
        }
    }
}
