/*
 * Maps the syEmployee table onto a generic data object with 19 mapped fields beyond the shared ID,
 * TS and DF columns, and adds a Department lookup. InitOrm registers the table under the runtime
 * type and builds 22 FieldMap entries in a fixed order, with ID as the only key. It then calls
 * BuildReflectinfo. The public properties are direct accessors over the protected fields.
 * Department is the one computed member: it resolves _DepartmentID through the SyDepartmentEx
 * cache and falls back to a direct Load.
 */
using cylerel.cache;
using System;
using cylerel.dal;
namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class SyEmployee<T> : DataObject<T> where T : SyEmployee<T>, new()
    {
		
		/// <summary>
		/// Every protected field below is named by its exact identifier in one FieldMap, so
		/// renaming a field means changing the matching FieldName string too.
		/// </summary>
		protected string _UserNo;
		protected string _Password;
		protected string _CardNo;
		protected string _EmpName;
		protected string _Py;
		/// <summary>
		/// This is the only nullable field here; a null value makes Department return null and
		/// never matches a department ID in the SyDepartmentEx filters.
		/// </summary>
		protected int? _DepartmentID;
		protected string _Job;
		protected string _Sfzh;
		protected decimal _Salary;
		protected string _MobileTel;
		protected string _PresentWay;
		/// <summary>
		/// An int here, unlike the double PresentRate of rmRoomType.
		/// </summary>
		protected int _PresentRate;
		protected int _AmountOfDay;
		protected int _AmountOfMonth;
		protected int _Deduct;
		protected int _Discount;
		protected bool _IsFreezing;
		protected int _PosLimit;
		protected string _WeChatID;
        #region override method

        public SyEmployee()
        {

        }

        protected override void InitOrm()
        {
            Orm _Orm = new Orm();
            // this.GetType() yields the concrete subclass as the registered type name rather than
            // SyEmployee<T>.
            _Orm.TableMap.Init("syEmployee", this.GetType().FullName, this.GetType());
            FieldMap _FieldMap;

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "ID";
            _FieldMap.FieldName = "_ID";
            // ID is the sole key among the 22 maps.
            _FieldMap.IsKey = true;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            // A new FieldMap is built before each group of assignments, so setting ColumnName for
            // TS does not alter the ID map already added.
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

            // From here on, the maps follow the same order as the field declarations above.
            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "UserNo";
            _FieldMap.FieldName = "_UserNo";
            _FieldMap.IsKey = false;
            // UserNo has a MaxLength of 10, the narrowest string column here.
            _FieldMap.MaxLength = 10;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Password";
            _FieldMap.FieldName = "_Password";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 50;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "CardNo";
            _FieldMap.FieldName = "_CardNo";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 50;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "EmpName";
            _FieldMap.FieldName = "_EmpName";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 20;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Py";
            _FieldMap.FieldName = "_Py";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 20;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "DepartmentID";
            _FieldMap.FieldName = "_DepartmentID";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Job";
            _FieldMap.FieldName = "_Job";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 50;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Sfzh";
            _FieldMap.FieldName = "_Sfzh";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 18;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Salary";
            _FieldMap.FieldName = "_Salary";
            _FieldMap.IsKey = false;
            // Salary pairs type N with MaxLength 9, the same pairing used for the decimal
            // StockQuantity in stStock.
            _FieldMap.MaxLength = 9;
            _FieldMap.DataType = "N";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "MobileTel";
            _FieldMap.FieldName = "_MobileTel";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 20;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "PresentWay";
            _FieldMap.FieldName = "_PresentWay";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 50;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "PresentRate";
            _FieldMap.FieldName = "_PresentRate";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "AmountOfDay";
            _FieldMap.FieldName = "_AmountOfDay";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "AmountOfMonth";
            _FieldMap.FieldName = "_AmountOfMonth";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Deduct";
            _FieldMap.FieldName = "_Deduct";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "Discount";
            _FieldMap.FieldName = "_Discount";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "IsFreezing";
            _FieldMap.FieldName = "_IsFreezing";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 1;
            _FieldMap.DataType = "B";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "PosLimit";
            _FieldMap.FieldName = "_PosLimit";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);

            _FieldMap = new FieldMap();
            _FieldMap.ColumnName = "WeChatID";
            _FieldMap.FieldName = "_WeChatID";
            _FieldMap.IsKey = false;
            // WeChatID has a MaxLength of 100, the widest of the string columns.
            _FieldMap.MaxLength = 100;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);

            // Runs after the last of the 22 maps.
            _Orm.BuildReflectinfo();
        }
        #endregion
		#region FieldMap
		/// <summary>
		/// 工号
		/// </summary>
		public string UserNo
		{
			get
			{
				return _UserNo;
			}
			set
			{
				// No trimming or length check happens here, so values over 10 characters reach the
				// ORM unchanged.
				_UserNo = value;
			}
		}
		
		/// <summary>
		/// 密码
		/// </summary>
		public string Password
		{
			get
			{
				return _Password;
			}
			set
			{
				// Stored as given; the 50 in its map is the only length bound shown.
				_Password = value;
			}
		}
		
		/// <summary>
		/// 卡号
		/// </summary>
		public string CardNo
		{
			get
			{
				return _CardNo;
			}
			set
			{
				_CardNo = value;
			}
		}
		
		/// <summary>
		/// 姓名
		/// </summary>
		public string EmpName
		{
			get
			{
				return _EmpName;
			}
			set
			{
				_EmpName = value;
			}
		}
		
		/// <summary>
		/// 拼音
		/// </summary>
		public string Py
		{
			get
			{
				return _Py;
			}
			set
			{
				_Py = value;
			}
		}
		
		/// <summary>
		/// 部门
		/// </summary>
		public int? DepartmentID
		{
			get
			{
				return _DepartmentID;
			}
			// Setting null makes Department return null and leaves the employee out of the
			// department filters in SyDepartmentEx.
			set
			{
				_DepartmentID = value;
			}
		}
		
		/// <summary>
		/// 职位
		/// </summary>
		public string Job
		{
			get
			{
				return _Job;
			}
			set
			{
				_Job = value;
			}
		}
		
		/// <summary>
		/// 身份证号
		/// </summary>
		public string Sfzh
		{
			get
			{
				return _Sfzh;
			}
			set
			{
				// No format or length check happens here; its map allows 18.
				_Sfzh = value;
			}
		}
		
		/// <summary>
		/// 工资
		/// </summary>
		public decimal Salary
		{
			get
			{
				return _Salary;
			}
			set
			{
				// Any decimal is accepted, including negative values.
				_Salary = value;
			}
		}
		
		/// <summary>
		/// 手机
		/// </summary>
		public string MobileTel
		{
			get
			{
				return _MobileTel;
			}
			set
			{
				_MobileTel = value;
			}
		}
		
		/// <summary>
		/// 补贴方式
		/// </summary>
		public string PresentWay
		{
			get
			{
				return _PresentWay;
			}
			set
			{
				_PresentWay = value;
			}
		}
		
		/// <summary>
		/// 补贴比例
		/// </summary>
		public int PresentRate
		{
			get
			{
				return _PresentRate;
			}
			set
			{
				// Holds whole numbers only because the field is an int, so a rate such as 0.5
				// cannot be stored.
				_PresentRate = value;
			}
		}
		
		/// <summary>
		/// 每天补贴
		/// </summary>
		public int AmountOfDay
		{
			get
			{
				return _AmountOfDay;
			}
			set
			{
				// AmountOfDay and AmountOfMonth are independent ints; nothing here keeps the
				// monthly value at or above the daily one.
				_AmountOfDay = value;
			}
		}
		
		/// <summary>
		/// 每月补贴
		/// </summary>
		public int AmountOfMonth
		{
			get
			{
				return _AmountOfMonth;
			}
			set
			{
				_AmountOfMonth = value;
			}
		}
		
		/// <summary>
		/// 罚金
		/// </summary>
		public int Deduct
		{
			get
			{
				return _Deduct;
			}
			set
			{
				_Deduct = value;
			}
		}
		
		/// <summary>
		/// 优惠
		/// </summary>
		public int Discount
		{
			get
			{
				return _Discount;
			}
			set
			{
				// Discount and Deduct are plain ints, and no rule here links them to Salary.
				_Discount = value;
			}
		}
		
		/// <summary>
		/// 是否冻结
		/// </summary>
		public bool IsFreezing
		{
			get
			{
				return _IsFreezing;
			}
			set
			{
				// Stored only; nothing in this class reads IsFreezing.
				_IsFreezing = value;
			}
		}
		
		/// <summary>
		/// 消费限额
		/// </summary>
		public int PosLimit
		{
			get
			{
				return _PosLimit;
			}
			set
			{
				// Any int is accepted, zero and negative values included, and no limit is enforced
				// here.
				_PosLimit = value;
			}
		}
		
		/// <summary>
		/// 微信ID
		/// </summary>
		public string WeChatID
		{
			get
			{
				return _WeChatID;
			}
			set
			{
				_WeChatID = value;
			}
		}
		#endregion

        /// <summary>
        /// 部门
        /// </summary>
        virtual public SyDepartmentEx Department
        {
            get
            {
                // A null _DepartmentID skips the lookup and falls through to return null.
                if (_DepartmentID != null)
                {
                    try
                    {
                        // A new SyDepartmentEx is created only to call GetCache with the
                        // department ID. Nothing is stored on this object, so every read repeats
                        // the lookup, unlike the cached fields in StStockEx.
                        SyDepartmentEx Department = new SyDepartmentEx().GetCache(_DepartmentID.Value);
                        if (Department == null)
                        {
                            // On a cache miss, a fresh object gets its ID set and is loaded
                            // directly. The loaded object is returned even though this code does
                            // not put it into the cache.
                            Department = new SyDepartmentEx();
                            Department.ID = _DepartmentID.Value;
                            Department.Load();
                        }
                        // Returned whether it came from the cache or from Load.
                        return Department;
                    }
                    catch { }
                }
                return null;
            }
            set
            {
                ;
                
            }
        }

	}

}
