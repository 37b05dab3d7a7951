/*
 * Holds one row of table stGoods: GoodsName, GoodsPY, GoodsTypeID, BarCode, LotNo, three decimal
 * price and quantity figures, Unit and PurchaseUnit with PurchaseUnitCount, MaxLimit and MinLimit,
 * and an optional DisplayOrder. InitOrm overrides the base member and maps each column to its
 * field, and the properties pass values through. GoodsType turns _GoodsTypeID into a StGoodsTypeEx
 * by looking it up in the cache and falling back to a load. Unlike MbCardEx.CardType, GoodsType
 * keeps no copy, so every read repeats the lookup.
 */
using System;
using cylerel.dal;
using System.Data.SqlClient;

namespace cylerel.galbezo.dal
{
    /// <summary>
    /// T must derive from StGoods&lt;T&gt; and have a public parameterless constructor. StGoodsEx
    /// is the subclass that closes it.
    /// </summary>
    [Serializable]
    [cache.Cache]
    public class StGoods<T> : DataObject<T> where T : StGoods<T>, new()
    {
        // Fields
        protected string _GoodsName;
        protected string _GoodsPY;
        /// <summary>
        /// _GoodsTypeID is the ID that GoodsType resolves. A value of 0 means no type is resolved.
        /// </summary>
        protected int _GoodsTypeID;
        protected string _BarCode;
        protected string _LotNo;
        /// <summary>
        /// The three decimal fields are the only ones mapped with the "N" code.
        /// </summary>
        protected decimal _CostPrice;
        protected decimal _LastPurchasePrice;
        protected decimal _TotalPurchaseNum;
        protected string _Unit;
        protected string _PurchaseUnit;
        /// <summary>
        /// These int fields accept any value; their setters apply no range checks.
        /// </summary>
        protected int _PurchaseUnitCount;
        protected int _MaxLimit;
        protected int _MinLimit;
        /// <summary>
        /// _DisplayOrder is the only nullable field, so it can hold null, whereas the other int
        /// fields default to 0.
        /// </summary>
        protected int? _DisplayOrder;

        // Methods
        public StGoods()
        {
        }


        /// <summary>
        /// Adds seventeen FieldMaps: ID, TS and DF from the base, then the fourteen columns
        /// declared here in field order. BuildReflectinfo is called last.
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // Registers the map for table stGoods under the runtime type's full name, for example
            // cylerel.galbezo.dal.StGoodsEx.
            orm.TableMap.Init("stGoods", this.GetType().FullName, this.GetType());
            FieldMap item = new FieldMap();
            item.ColumnName = "ID";
            item.FieldName = "_ID";
            // ID is the only column marked as key.
            item.IsKey = true;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "TS";
            item.FieldName = "_TS";
            item.IsKey = false;
            item.MaxLength = 8;
            item.DataType = "DT";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "DF";
            item.FieldName = "_DF";
            item.IsKey = false;
            item.MaxLength = 1;
            item.DataType = "B";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "GoodsName";
            item.FieldName = "_GoodsName";
            item.IsKey = false;
            // GoodsName and GoodsPY both record MaxLength 30, BarCode and LotNo record 50, and
            // Unit and PurchaseUnit record 10.
            item.MaxLength = 30;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "GoodsPY";
            item.FieldName = "_GoodsPY";
            item.IsKey = false;
            item.MaxLength = 30;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "GoodsTypeID";
            item.FieldName = "_GoodsTypeID";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "BarCode";
            item.FieldName = "_BarCode";
            item.IsKey = false;
            item.MaxLength = 50;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "LotNo";
            item.FieldName = "_LotNo";
            item.IsKey = false;
            item.MaxLength = 50;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "CostPrice";
            item.FieldName = "_CostPrice";
            item.IsKey = false;
            // The decimal columns record MaxLength 9 with code "N". Precision and scale are not
            // given in this map.
            item.MaxLength = 9;
            item.DataType = "N";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "LastPurchasePrice";
            item.FieldName = "_LastPurchasePrice";
            item.IsKey = false;
            item.MaxLength = 9;
            item.DataType = "N";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "TotalPurchaseNum";
            item.FieldName = "_TotalPurchaseNum";
            item.IsKey = false;
            item.MaxLength = 9;
            item.DataType = "N";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Unit";
            item.FieldName = "_Unit";
            item.IsKey = false;
            item.MaxLength = 10;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "PurchaseUnit";
            item.FieldName = "_PurchaseUnit";
            item.IsKey = false;
            item.MaxLength = 10;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "PurchaseUnitCount";
            item.FieldName = "_PurchaseUnitCount";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "MaxLimit";
            item.FieldName = "_MaxLimit";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "MinLimit";
            item.FieldName = "_MinLimit";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "DisplayOrder";
            item.FieldName = "_DisplayOrder";
            item.IsKey = false;
            // DisplayOrder uses the same "I" mapping as the non-nullable ints, so nothing in the
            // map itself marks it as nullable.
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            // Must follow the last AddNewFieldMap so that every column is included.
            orm.BuildReflectinfo();
        }





        // Properties
        public string GoodsName
        {
            get
            {
                return this._GoodsName;
            }
            set
            {
                this._GoodsName = value;
            }
        }

        public string GoodsPY
        {
            get
            {
                return this._GoodsPY;
            }
            set
            {
                this._GoodsPY = value;
            }
        }

        /// <summary>
        /// Setting GoodsTypeID changes what the next GoodsType read returns, because GoodsType
        /// keeps no copy of the resolved type.
        /// </summary>
        public int GoodsTypeID
        {
            get
            {
                return this._GoodsTypeID;
            }
            set
            {
                this._GoodsTypeID = value;
            }
        }

        public string BarCode
        {
            get
            {
                return this._BarCode;
            }
            set
            {
                this._BarCode = value;
            }
        }
        public string LotNo
        {
            get
            {
                return this._LotNo;
            }
            set
            {
                this._LotNo = value;
            }
        }

        public decimal CostPrice
        {
            get
            {
                return this._CostPrice;
            }
            set
            {
                this._CostPrice = value;
            }
        }

        public decimal LastPurchasePrice
        {
            get
            {
                return this._LastPurchasePrice;
            }
            set
            {
                this._LastPurchasePrice = value;
            }
        }

        /// <summary>
        /// TotalPurchaseNum is a decimal rather than an int, so it can hold fractional quantities.
        /// </summary>
        public decimal TotalPurchaseNum
        {
            get
            {
                return this._TotalPurchaseNum;
            }
            set
            {
                this._TotalPurchaseNum = value;
            }
        }

        public string Unit
        {
            get
            {
                return this._Unit;
            }
            set
            {
                this._Unit = value;
            }
        }

        public string PurchaseUnit
        {
            get
            {
                return this._PurchaseUnit;
            }
            set
            {
                this._PurchaseUnit = value;
            }
        }

        /// <summary>
        /// PurchaseUnitCount is a plain int beside the PurchaseUnit string. No conversion between
        /// Unit and PurchaseUnit happens in this class.
        /// </summary>
        public int PurchaseUnitCount
        {
            get
            {
                return this._PurchaseUnitCount;
            }
            set
            {
                this._PurchaseUnitCount = value;
            }
        }

        public int MaxLimit
        {
            get
            {
                return this._MaxLimit;
            }
            set
            {
                this._MaxLimit = value;
            }
        }

        public int MinLimit
        {
            get
            {
                return this._MinLimit;
            }
            set
            {
                this._MinLimit = value;
            }
        }

        /// <summary>
        /// Returns the int? as it is, so callers must handle null, for example with DisplayOrder ??
        /// 0.
        /// </summary>
        public int? DisplayOrder
        {
            get
            {
                return this._DisplayOrder;
            }
            set
            {
                this._DisplayOrder = value;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change how the type is resolved.
        /// </summary>
        public virtual StGoodsTypeEx GoodsType
        {
            get
            {
                // A type ID of zero skips the lookup and returns null.
                if (this._GoodsTypeID != 0)
                {
                    // Any exception from the cache lookup or the load is swallowed and the getter
                    // returns null. A null result can therefore mean either type ID 0 or a failed
                    // lookup.
                    try
                    {
                        // Tries the cache by ID first; a null result counts as a miss.
                        StGoodsTypeEx result = new StGoodsTypeEx().GetCache(this._GoodsTypeID); ;
                        if (result == null)
                        {
                            // On a miss, a new StGoodsTypeEx is given the ID, Load() is called on
                            // it, and it is returned.
                            result = new StGoodsTypeEx();
                            result.ID = this._GoodsTypeID;
                            result.Load();
                        }
                        return result;
                    }
                    catch { }
                }
                return null;
            }
            set 
            {
            }
        }
    }
}
