/*
 * Maps one row of the baSysPresent table onto an object. InitOrm builds an Orm that pairs each
 * column with a protected field, and the public properties read and write those fields directly.
 * The map starts with the shared ID, TS and DF columns, marks only ID as the key, and then adds
 * this table's four columns. BuildReflectinfo finishes the map once every pair is in place. The
 * generic parameter is the concrete subclass, so DataObject<T> is typed by it, and the new()
 * constraint lets generic code construct it.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class BaSysPresent<T> : cylerel.dal.DataObject<T> where T : BaSysPresent<T>,new()
    {
        #region 属性
        /// <summary>
        /// Each field's name is spelled out again as a FieldName string in InitOrm, so renaming a
        /// field means editing that string too.
        /// </summary>
        protected string _SysPresentWay;
        protected int _GoodsId;
        protected int _GoodsCount;
        protected bool _IsEnabled;
        #endregion 

        public BaSysPresent() { }

        protected override void InitOrm()
        {
            cylerel.dal.Orm _orm = new cylerel.dal.Orm();

            // GetType() returns the runtime subclass, so for BaSysPresentEx the table is
            // registered under that type's full name rather than the generic base's.
            _orm.TableMap.Init("baSysPresent", this.GetType().FullName, this.GetType());

            cylerel.dal.FieldMap _fm;

            // Only this pair sets IsKey to true; every other column in the map is a non-key
            // column.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ID";
            _fm.FieldName = "_ID";
            _fm.IsKey = true;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TS";
            _fm.FieldName = "_TS";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "DF";
            _fm.FieldName = "_DF";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "SysPresentWay";
            _fm.FieldName = "_SysPresentWay";
            _fm.IsKey = false;
            _fm.MaxLength = 30;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // GoodsId is the value BaSysPresentEx passes to the goods lookup in its Goods
            // property.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "GoodsId";
            _fm.FieldName = "_GoodsId";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "GoodsCount";
            _fm.FieldName = "_GoodsCount";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsEnabled";
            _fm.FieldName = "_IsEnabled";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            // Runs after all seven AddNewFieldMap calls.
            _orm.BuildReflectinfo();
        }

        #region 属性
        public string SysPresentWay
        {
            get { return this._SysPresentWay; }
            set { this._SysPresentWay = value; }
        }
        public int GoodsId
        {
            get { return this._GoodsId; }
            set { this._GoodsId = value; }
        }
        public int GoodsCount
        {
            get { return this._GoodsCount; }
            set { this._GoodsCount = value; }
        }
        public bool IsEnabled
        {
            get { return this._IsEnabled; }
            set { this._IsEnabled = value; }
        }
        #endregion 

    }
}
