/*
 * Holds one row of table ptPaper: a PrintType string and integer paper width, height, margin, top
 * and bottom spacing, and content row height and spacing. InitOrm overrides the base member and
 * builds the column-to-field mapping for the table. The properties expose the fields unchanged.
 * The generic parameter T names the concrete subclass, so members inherited from DataObject<T>
 * work with that type.
 */
using System;
using cylerel.dal;
using System.Data.SqlClient;

namespace cylerel.galbezo.dal
{
    /// <summary>
    /// The constraint T : PtPaper&lt;T&gt;, new() lets a subclass such as PtPaperEx pass itself as
    /// T, and that subclass must have a public parameterless constructor.
    /// </summary>
    [Serializable]
    [cache.Cache]
    public class PtPaper<T> : DataObject<T> where T : PtPaper<T>, new()
    {
        // Fields
        protected string _PrintType;
        /// <summary>
        /// Nothing in this class checks ranges: each setter assigns any int as given, including
        /// zero or negatives.
        /// </summary>
        protected int _PaperWidth;
        protected int _PaperHeight;
        protected int _Margin;
        protected int _SpaceTop;
        protected int _SpaceBottom;
        protected int _ContextRowHeight;
        protected int _ContextRowSpace;

        // Methods
        public PtPaper()
        {
        }


        /// <summary>
        /// Builds one FieldMap per column. It starts with the key ID and the TS and DF columns,
        /// adds the eight columns declared in this class, and finishes with BuildReflectinfo.
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // Using GetType() means the table map is registered under the runtime subclass's full
            // name, for example cylerel.galbezo.dal.PtPaperEx.
            orm.TableMap.Init("ptPaper", this.GetType().FullName, this.GetType());
            // _ID, _TS and _DF are not declared in this class and come from the base. ID is the
            // only column marked IsKey.
            FieldMap item = new FieldMap();
            item.ColumnName = "ID";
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
            item.ColumnName = "PrintType";
            item.FieldName = "_PrintType";
            item.IsKey = false;
            item.MaxLength = 20;
            // DataType codes follow the field types: "S" for the string, "I" for ints, "DT" for
            // the DateTime TS and "B" for the bool DF. PrintType is the only string column, with
            // MaxLength 20.
            item.DataType = "S";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "PaperWidth";
            item.FieldName = "_PaperWidth";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "PaperHeight";
            item.FieldName = "_PaperHeight";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "Margin";
            item.FieldName = "_Margin";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "SpaceTop";
            item.FieldName = "_SpaceTop";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "SpaceBottom";
            item.FieldName = "_SpaceBottom";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "ContextRowHeight";
            item.FieldName = "_ContextRowHeight";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            item = new FieldMap();
            item.ColumnName = "ContextRowSpace";
            item.FieldName = "_ContextRowSpace";
            item.IsKey = false;
            item.MaxLength = 4;
            item.DataType = "I";
            orm.AddNewFieldMap(item);
            // Called after every FieldMap is added, so it sees the full set of columns.
            orm.BuildReflectinfo();
        }







        // Properties
        public string PrintType
        {
            get
            {
                return this._PrintType;
            }
            set
            {
                this._PrintType = value;
            }
        }

        /// <summary>
        /// Each FieldMap pairs a column with the field named in its FieldName string, so renaming a
        /// field such as _PaperWidth means updating that string as well.
        /// </summary>
        public int PaperWidth
        {
            get
            {
                return this._PaperWidth;
            }
            set
            {
                this._PaperWidth = value;
            }
        }

        public int PaperHeight
        {
            get
            {
                return this._PaperHeight;
            }
            set
            {
                this._PaperHeight = value;
            }
        }

        public int Margin
        {
            get
            {
                return this._Margin;
            }
            set
            {
                this._Margin = value;
            }
        }

        public int SpaceTop
        {
            get
            {
                return this._SpaceTop;
            }
            set
            {
                this._SpaceTop = value;
            }
        }

        public int SpaceBottom
        {
            get
            {
                return this._SpaceBottom;
            }
            set
            {
                this._SpaceBottom = value;
            }
        }

        public int ContextRowHeight
        {
            get
            {
                return this._ContextRowHeight;
            }
            set
            {
                this._ContextRowHeight = value;
            }
        }

        public int ContextRowSpace
        {
            get
            {
                return this._ContextRowSpace;
            }
            set
            {
                this._ContextRowSpace = value;
            }
        }
    }
}
