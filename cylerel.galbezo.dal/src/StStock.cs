/*
 * Keeps per-store quantities of goods in the stStock table and adjusts them. StStock<T> maps six
 * columns: the key ID, then TS, DF, StoreID, GoodsID and StockQuantity. StStockEx adds Store and
 * StGoods objects, each loaded on first read from those IDs, along with the quantity-update
 * methods. The updates act on the stock objects passed in, not on the instance they are called on;
 * that instance only supplies the mdbHelper used for raw SQL.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
    /// <summary>
    /// 商品仓库信息
    /// </summary>
    [Serializable]
    [Cache]
    public class StStock<T> : DataObject<T> where T : StStock<T>, new()
    {
		
		protected int _StoreID;
		protected int _GoodsID;
		/// <summary>
		/// The quantity is a decimal, so fractional stock amounts can be held; its map uses type N
		/// with MaxLength 9.
		/// </summary>
		protected decimal _StockQuantity;

		#region override method
		public StStock()
		{
			
		}
		

		protected override  void InitOrm() 
		{
			Orm _Orm = new Orm();
			// Registered under the runtime type, for example cylerel.galbezo.dal.StStockEx.
			_Orm.TableMap.Init("stStock", this.GetType().FullName, this.GetType());
			FieldMap _FieldMap;

			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "ID";
            _FieldMap.FieldName = "_ID";
            _FieldMap.IsKey = true;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "TS";
            _FieldMap.FieldName = "_TS";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 8;
            _FieldMap.DataType = "DT";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "DF";
            _FieldMap.FieldName = "_DF";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 1;
            _FieldMap.DataType = "B";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "StoreID";
            _FieldMap.FieldName = "_StoreID";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "GoodsID";
            _FieldMap.FieldName = "_GoodsID";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "StockQuantity";
            _FieldMap.FieldName = "_StockQuantity";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 9;
            _FieldMap.DataType = "N";
            _Orm.AddNewFieldMap(_FieldMap);
            _Orm.BuildReflectinfo();
		}
		#endregion
		#region FieldMap
		/// <summary>
		/// 
		/// </summary>
		public int StoreID
		{
			get
			{
				return _StoreID;
			}
			set
			{
				_StoreID = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public int GoodsID
		{
			get
			{
				return _GoodsID;
			}
			set
			{
				_GoodsID = value;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public decimal StockQuantity
		{
			get
			{
				return _StockQuantity;
			}
			set
			{
				_StockQuantity = value;
			}
		}

		#endregion

    }

    [Serializable]
    public class StStockEx : StStock<StStockEx>
    {
        private StStoreEx _Store;
        private StGoodsEx _StGoods;
        public StStockEx()
        {

        }

        public StStoreEx Store
        {
            get
            {
                if (_Store == null)
                {
                    // Looks in the cache by _StoreID first; only a null result triggers a direct
                    // Load with ID set to _StoreID.
                    _Store = new StStoreEx().GetCache(_StoreID);
                    if (_Store == null)
                    {
                        _Store = new StStoreEx();
                        _Store.ID = _StoreID;
                        _Store.Load();
                    }
                }
                return _Store;
            }
            set
            {
                ;

            }
        }

        /// <summary>
        /// 商品
        /// </summary>
        public StGoodsEx StGoods
        {
            get
            {
                if (_StGoods == null)
                {
                    // Follows the same cache-then-Load steps as Store, keyed by _GoodsID.
                    _StGoods = new StGoodsEx().GetCache(_GoodsID);
                    if (_StGoods == null)
                    {
                        _StGoods = new StGoodsEx();
                        _StGoods.ID = _GoodsID;
                        _StGoods.Load();
                    }
                }
                return _StGoods;
            }
            set
            {
                ;

            }
        }


        #region 更新库存数量

        /// <summary>
        /// Sends each array element straight to EditStockQty. Unlike the single-object overload it
        /// never inserts, so a pair with no stStock row is still left without one. A null array
        /// does nothing.
        /// </summary>
        public void UpdateStockQty(StStockEx[] stocks)
        {
            if (stocks == null) return;
            foreach (var item in stocks)
            {
               EditStockQty(item);
            }
        }

        public void UpdateStockQty(StStockEx stocks)
        {
            if (stocks == null) return;
            // With no row for this StoreID and GoodsID pair, the object is inserted as a new row
            // and its StockQuantity becomes the starting amount. Otherwise its quantity is added
            // to the existing row.
            if (!stocks.Exist("StoreID", "GoodsID")) {
                AddStockQty(stocks);
                return;
            }

            EditStockQty(stocks);
        }

        public void AddStockQty(StStockEx stock)
        {
            // MarkAdded is called before Save, and the object saved is the one passed in, not
            // this.
            stock.MarkAdded();
            stock.Save();
        }

        public void EditStockQty(StStockEx stock)
        {
            // Adds rather than sets: with 10 in stock and a stock.StockQuantity of -3 the row
            // becomes 7, so callers pass the change, not the new total. Every row that matches the
            // StoreID and GoodsID pair is updated.
            string sql = "UPDATE dbo.stStock SET StockQuantity = StockQuantity + " + stock.StockQuantity + " WHERE StoreID = " + stock.StoreID + " AND GoodsID = " + stock.GoodsID;
            this.mdbHelper.ExcuteNonQuery(sql);
        }

        #endregion
    }
}
