/*
 * Maps one ptItem row of twelve columns beside ID, TS and DF: five text columns, three ints, one
 * double and three bools. InitOrm initialises the table map with the runtime type, adds one
 * FieldMap per column in the order the fields are declared, and calls BuildReflectinfo last. Each
 * public property is a plain get and set over the protected field that its FieldMap names by
 * string. As a result, no limit or range from the mapping is enforced when a value is assigned.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 模板项目
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class PtItem<T> : DataObject<T>
	 where T : PtItem<T>, new()
	{
        /// <summary>
        /// 打印类型
        /// </summary>
        protected string _PrintType;


        /// <summary>
        /// 项目位置
        /// </summary>
        protected string _Position;


        /// <summary>
        /// 项目名称
        /// </summary>
        protected string _Name;


        /// <summary>
        /// 数据字段名
        /// </summary>
        protected string _Field;


        /// <summary>
        /// X坐标
        /// </summary>
        protected int _X;


        /// <summary>
        /// Y坐标
        /// </summary>
        protected int _Y;


        /// <summary>
        /// 项目宽度
        /// </summary>
        protected int _Width;


        /// <summary>
        /// 字体名称
        /// </summary>
        protected string _FontName;


        /// <summary>
        /// 字体大小
        /// </summary>
        protected double _FontSize;


        /// <summary>
        /// 是否加粗
        /// </summary>
        protected bool _FontBold;


        /// <summary>
        /// 是否下划线
        /// </summary>
        protected bool _FontUnderline;


        /// <summary>
        /// 是否打印
        /// </summary>
        protected bool _IsPrint;

		/// <summary>
		/// The new() constraint requires a public parameterless constructor on any T. This empty
		/// one lets a subclass declared as X : PtItem&lt;X&gt; chain to it.
		/// </summary>
		public PtItem()
		{
		}
		
 
        #region ORM映射
		/// <summary>
		/// 初始化O/R mapping
		/// </summary>
		protected override void InitOrm()
		{
			Orm p = new Orm();
			// GetType() returns the concrete subclass, so the table map is keyed by that type's
			// full name, not by PtItem<T>.
			p.TableMap.Init ( "ptItem", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            // A fresh FieldMap is created for each column, so setting the next entry's properties
            // never changes one already added.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
            // ID is the only column marked as a key; no other column here is made unique by this
            // mapping.
            fieldMap.IsKey = true;//主键
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "TS";
            fieldMap.FieldName = "_TS";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "DT";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "DF";
            fieldMap.FieldName = "_DF";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // PrintType and Position are short text columns of 20 characters each rather than
            // numeric codes, so any lookup on them matches strings.
            fieldMap.ColumnName = "PrintType";
            fieldMap.FieldName = "_PrintType";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Position";
            fieldMap.FieldName = "_Position";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Name";
            fieldMap.FieldName = "_Name";
            fieldMap.IsKey = false;
            // Name allows 200 characters, the longest limit in this mapping.
            fieldMap.MaxLength = 200;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // Field is text of up to 30 characters; nothing in this class checks its value against
            // anything.
            fieldMap.ColumnName = "Field";
            fieldMap.FieldName = "_Field";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "X";
            fieldMap.FieldName = "_X";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Y";
            fieldMap.FieldName = "_Y";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Width";
            fieldMap.FieldName = "_Width";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "FontName";
            fieldMap.FieldName = "_FontName";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            // FontSize is a double but shares code N with the decimal columns in this namespace.
            // Its length is 8, not the 9 used for Amount and GoodsPrice.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "FontSize";
            fieldMap.FieldName = "_FontSize";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "N";
            p.AddNewFieldMap(fieldMap);
            
            // FontBold, FontUnderline and IsPrint are bools mapped with code B and length 1, like
            // _DF.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "FontBold";
            fieldMap.FieldName = "_FontBold";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "FontUnderline";
            fieldMap.FieldName = "_FontUnderline";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            // A new object starts with IsPrint false until it is set.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "IsPrint";
            fieldMap.FieldName = "_IsPrint";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            // Runs after the last of the fifteen field maps is added, so it sees the whole list.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 打印类型
		/// </summary>
		public string PrintType
		{
			get{ return _PrintType;} 
			set{ _PrintType = value;} 
		}


        /// <summary>
		/// 项目位置
		/// </summary>
		public string Position
		{
			get{ return _Position;} 
			set{ _Position = value;} 
		}


        /// <summary>
		/// 项目名称
		/// </summary>
		public string Name
		{
			get{ return _Name;} 
			set{ _Name = value;} 
		}


        /// <summary>
		/// 数据字段名
		/// </summary>
		public string Field
		{
			get{ return _Field;} 
			set{ _Field = value;} 
		}


        /// <summary>
		/// X坐标
		/// </summary>
		public int X
		{
			get{ return _X;} 
			// Stores any int, including negatives; Y and Width behave the same way.
			set{ _X = value;} 
		}


        /// <summary>
		/// Y坐标
		/// </summary>
		public int Y
		{
			get{ return _Y;} 
			set{ _Y = value;} 
		}


        /// <summary>
		/// 项目宽度
		/// </summary>
		public int Width
		{
			get{ return _Width;} 
			set{ _Width = value;} 
		}


        /// <summary>
		/// 字体名称
		/// </summary>
		public string FontName
		{
			get{ return _FontName;} 
			// Keeps the text as given; nothing here checks it against the 20-character limit or an
			// installed font.
			set{ _FontName = value;} 
		}


        /// <summary>
		/// 字体大小
		/// </summary>
		public double FontSize
		{
			get{ return _FontSize;} 
			// Accepts any double, including zero, negatives and NaN.
			set{ _FontSize = value;} 
		}


        /// <summary>
		/// 是否加粗
		/// </summary>
		public bool FontBold
		{
			get{ return _FontBold;} 
			set{ _FontBold = value;} 
		}


        /// <summary>
		/// 是否下划线
		/// </summary>
		public bool FontUnderline
		{
			get{ return _FontUnderline;} 
			set{ _FontUnderline = value;} 
		}


        /// <summary>
		/// 是否打印
		/// </summary>
		public bool IsPrint
		{
			get{ return _IsPrint;} 
			// Plain assignment; no other column changes when this flag does.
			set{ _IsPrint = value;} 
		}

		#endregion



	}
}
