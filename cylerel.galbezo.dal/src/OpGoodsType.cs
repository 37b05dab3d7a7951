/*
 * Maps the opGoodsType table onto a generic data object with a type code, a type name, a display
 * order and an enabled flag. InitOrm registers the table under the runtime type and then adds
 * seven column maps in order. These are the key ID, then TS and DF, then the four columns backed
 * by the protected fields here. BuildReflectinfo is called last. Concrete classes supply T as
 * themselves, and the properties are plain accessors over the mapped fields.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class OpGoodsType<T> : DataObject<T> where T : OpGoodsType<T>, new()
    {

        #region property field

        /// <summary>
        /// Each protected field here is named in a FieldMap by its exact identifier, so a rename
        /// must be mirrored in InitOrm.
        /// </summary>
        protected string _TypeCode;
		protected string _TypeName;
		protected int _DisplayOrder;
		protected bool _IsEnabled;

        #endregion

        #region override method

        public OpGoodsType()
        {

        }


        protected override void InitOrm()
        {
            Orm _Orm = new Orm();
            // this.GetType() is the runtime subclass, so the table is registered under that
            // class's full name rather than under OpGoodsType<T>.
            _Orm.TableMap.Init("opGoodsType", this.GetType().FullName, this.GetType());
            FieldMap _FieldMap;

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "ID";
            _FieldMap.FieldName = "_ID";
            // ID is the only map here flagged as key; the other six set IsKey to false.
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
            _FieldMap.ColumnName = "TypeCode";
            _FieldMap.FieldName = "_TypeCode";
            _FieldMap.IsKey = false;
            // TypeCode and TypeName both have a MaxLength of 30, and nothing in these accessors
            // trims longer strings.
            _FieldMap.MaxLength = 30;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "TypeName";
            _FieldMap.FieldName = "_TypeName";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 30;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "DisplayOrder";
            _FieldMap.FieldName = "_DisplayOrder";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "IsEnabled";
            _FieldMap.FieldName = "_IsEnabled";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 1;
            _FieldMap.DataType = "B";
            _Orm.AddNewFieldMap(_FieldMap);

            // Called after the last AddNewFieldMap, when all seven maps are in place.
            _Orm.BuildReflectinfo();
        }

        #endregion
        #region FieldMap
        /// <summary>
        /// 类型编号
        /// </summary>
        public string TypeCode
        {
            get
            {
                return _TypeCode;
            }
            set
            {
                _TypeCode = value;
            }
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName
        {
            get
            {
                return _TypeName;
            }
            set
            {
                _TypeName = value;
            }
        }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                return _DisplayOrder;
            }
            // DisplayOrder is stored as given; no range check applies, so negative or repeated
            // orders pass through unchanged.
            set
            {
                _DisplayOrder = value;
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
            }
        }
        #endregion
    }
}
