/*
 * Holds one row of table syRoomPresentGoods: a RoomID, a GoodsID string, a GoodsName string and a
 * Num count. InitOrm overrides the base member; it maps ID, TS and DF from the base plus these
 * four columns, then calls BuildReflectinfo. The properties pass values through unchecked.
 */
using System;
using cylerel.dal;
using System.Data.SqlClient;

namespace cylerel.galbezo.dal
{
    /// <summary>
    /// T must derive from SyRoomPresentGoods&lt;T&gt; and have a public parameterless constructor.
    /// SyRoomPresentGoodsEx is the subclass that closes it.
    /// </summary>
    [Serializable]
    [cache.Cache]
    public class SyRoomPresentGoods<T> : DataObject<T> where T : SyRoomPresentGoods<T>, new()
    {
        // Fields
        protected int _RoomID;
        /// <summary>
        /// _GoodsID is a string, not an int, and is mapped with code "S", so it is stored as text.
        /// </summary>
        protected string _GoodsID;
        protected string _GoodsName;
        protected int _Num;

        // Methods
        public SyRoomPresentGoods()
        {
        }


        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // The table map is registered under the runtime subclass's full name.
            orm.TableMap.Init("syRoomPresentGoods", this.GetType().FullName, this.GetType());
            FieldMap item = new FieldMap();
            item.ColumnName = "ID";
            // ID is the only key column.
            item.FieldName = "_ID";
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
            item.ColumnName = "RoomID";
            item.FieldName = "_RoomID";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "GoodsID";
            item.FieldName = "_GoodsID";
            item.IsKey = false;
            // GoodsID allows 1000 characters and GoodsName allows 3000, the widest strings mapped
            // in these records.
            item.MaxLength = 1000;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "GoodsName";
            item.FieldName = "_GoodsName";
            item.IsKey = false;
            item.MaxLength = 3000;
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Num";
            item.FieldName = "_Num";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            // Must come after the last AddNewFieldMap so that Num is included.
            orm.BuildReflectinfo();
        }





        // Properties
        public int RoomID
        {
            get
            {
                return this._RoomID;
            }
            set
            {
                this._RoomID = value;
            }
        }

        public string GoodsID
        {
            get
            {
                return this._GoodsID;
            }
            set
            {
                this._GoodsID = value;
            }
        }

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

        /// <summary>
        /// Num is a plain int with no range check in its setter, so 0 and negative values are
        /// accepted.
        /// </summary>
        public int Num
        {
            get
            {
                return this._Num;
            }
            set
            {
                this._Num = value;
            }
        }
    }
}
