/*
 * Adds a price field, a lazily resolved stock-goods link, a latest-timestamp lookup and a batch
 * recount of Sales to the goods record. CalcSales zeroes Sales for the whole table in one
 * statement, then writes one total per goods item back through Update.
 */
using System;
using System.Linq;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// OpGoods object for datacenter.opGoods
    ///</summary>
    [Serializable()]
    public class OpGoodsEx : OpGoods<OpGoodsEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpGoodsEx()
        {
        }
        private decimal _Price;
        
        /// <summary>
		/// 当前价格
		///</summary>
        public decimal Price
        {
			get{ return _Price; }
			set{ _Price = value; }
        }
        
        StGoodsEx _StGoods = null;
        /// <summary>
		/// StGoods object for datacenter.opGoods.StGoodsID.
		/// </summary>
		public StGoodsEx StGoods
		{
			get
			{
				if (this._StGoods == null && _StGoodsID != null)
				{
				    // Tries the cache first and loads by ID only on a cache miss; a null
				    // _StGoodsID skips both and leaves StGoods null. The result is kept in
				    // _StGoods, so later reads skip the lookup.
				    _StGoods = (new StGoodsEx()).GetCache((int)_StGoodsID) as StGoodsEx;
				    if (_StGoods == null)
				    {
				        _StGoods = new StGoodsEx();
				        _StGoods.ID = (int)_StGoodsID;
				        _StGoods.Load();
				    }
				}
				return this._StGoods;
			}
			set
			{
			}
        }
        
        /// <summary>
        /// 获取数据最大更新时间
        /// </summary>
        public DateTime? GetMaxTs()
        {
            DateTime? maxTime = this.LastTimeStampBySql();
            return maxTime;
        }
        
        public void CalcSales(string balanceDate)
        {
            // The reset runs before the date is parsed. Goods with no qualifying details end at 0,
            // and an unparseable balanceDate throws after every Sales value has already been
            // zeroed.
            string sql = "update opGoods set Sales = 0";
            mdbHelper.ExcuteNonQuery(sql);
            
            
            DateTime fromDate;
            DateTime balDate = DateTime.Parse(balanceDate);
            // BETWEEN includes both ends, so the window covers 31 balance dates: the balance date
            // and the 30 before it.
            fromDate = balDate.AddDays(-30);
            sql = "select a.* from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsPresent = 0 and a.IsCanceled = 0 and b.BalanceDate between '" + fromDate.ToString("yyyy-MM-dd") + "' and '" + balDate.ToString("yyyy-MM-dd") + "'";
            OpOrderDetailEx[] orderDetails = ((new OpOrderDetailEx()) as OpOrderDetailEx).LoadBySql(sql);
                
            if (orderDetails != null)
            {
                // GoodsCount is summed per GoodsID; details of 2 and 3 units of one goods item
                // give Sales 5.
                var groups = from item in orderDetails group item by item.GoodsID;
                foreach (var group in groups)
                {
                    OpGoodsEx opGoods = new OpGoodsEx() { ID = group.Key };
                    opGoods.Sales = group.Sum(item => item.GoodsCount);
                    // Only ID and Sales are set on this new object, and only Sales is named to
                    // Update.
                    opGoods.Update("Sales");
                }                
            }
        }
    }
}
