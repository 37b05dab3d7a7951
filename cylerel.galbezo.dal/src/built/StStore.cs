/*
 * Generic base for the stStore table, built like OpKeepBeer. InitOrm maps ID, TS and DF plus
 * StockName, DisplayOrder and IsEnabled to protected fields, then calls BuildReflectinfo, and the
 * three properties wrap the same fields that InitOrm names.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.dal.built
{
    [Serializable]
    [CacheAttribute]
    public class StStore<T> : DataObject<T> where T : StStore<T>, new()
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public StStore()
        {
        }

        protected override void InitOrm()
        {
            Orm o = new Orm();
            o.TableMap.Init("stStore", this.GetType().FullName, this.GetType());

            FieldMap f;

            // ID is the only key column in this map.
            f = new FieldMap();
            f.ColumnName = "ID";
            f.FieldName = "_ID";
            f.IsKey = true;
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "TS";
            f.FieldName = "_TS";
            f.IsKey = false;
            f.MaxLength = 8;
            f.DataType = "DT";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "DF";
            f.FieldName = "_DF";
            f.IsKey = false;
            f.MaxLength = 1;
            f.DataType = "B";
            o.AddNewFieldMap(f);

            // StockName holds at most 50 characters, matching NVARCHAR(50) in the table note.
            f = new FieldMap();
            f.ColumnName = "StockName";
            f.FieldName = "_StockName";
            f.IsKey = false;
            f.MaxLength = 50;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "DisplayOrder";
            f.FieldName = "_DisplayOrder";
            f.IsKey = false;
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            // IsEnabled is a BIT column that the bool property reads as false on a new object.
            f = new FieldMap();
            f.ColumnName = "IsEnabled";
            f.FieldName = "_IsEnabled";
            f.IsKey = false;
            f.MaxLength = 1;
            f.DataType = "B";
            o.AddNewFieldMap(f);
            // Runs after the last map is added, so all six columns are included.
            o.BuildReflectinfo();
        }

        /// <summary>
        /// 取值或设置值StockName
        /// </summary>
        public System.String StockName
        {
            get
            { return _StockName; }
            set
            {
                _StockName = value;
            }
        }
        /// <summary>
        /// 取值或设置值DisplayOrder
        /// </summary>
        public System.Int32 DisplayOrder
        {
            get
            { return _DisplayOrder; }
            set
            {
                _DisplayOrder = value;
            }
        }
        /// <summary>
        /// 取值或设置值IsEnabled
        /// </summary>
        public System.Boolean IsEnabled
        {
            get
            { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
            }
        }
        //##*tablefields*##
        /*
ID    INT        
TS    DATETIME    8
DF    BIT    1
StockName    NVARCHAR    50
DisplayOrder    INT        
IsEnabled    BIT    1
      */

        protected string _StockName;
        /// <summary>
        /// DisplayOrder is a non-nullable int, so an unset value reads as 0.
        /// </summary>
        protected int _DisplayOrder;
        protected bool _IsEnabled;
    }
}
