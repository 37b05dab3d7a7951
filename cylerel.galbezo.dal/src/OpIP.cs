/*
 * Maps rows of the opIP table to objects holding a model string, an IP address string and a
 * logged-in flag. InitOrm registers the same ID, TS and DF maps as the other models here, then one
 * map per column naming the protected field that holds the value, and finally calls
 * BuildReflectinfo. T must be the concrete subclass itself, which OpIPEx supplies.
 */
using System;
using cylerel.cache;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// OpIP的ORM模型基类(可以有自已经定义改类)
	/// OpIP=>opIP
	/// </summary>
	[Serializable]
	[cylerel.cache.Cache()]
	public class OpIP<T> : DataObject<T> where T : OpIP<T>, new ()
	{
		#region member variable
		/// <summary>
		/// These names must stay in step with the FieldName strings in InitOrm, spelling included,
		/// as in "_IPAdress".
		/// </summary>
		protected string _Model;
		protected string _IPAdress;
		protected bool _IsLogined;
		#endregion

		#region 构造函数
		public OpIP() : base() { }
		#endregion

		#region 初始化ORM模型
		protected override void InitOrm()
		{
			/*添加表映射信息*/
			Orm orm = new cylerel.dal.Orm();
			// For an OpIPEx instance, GetType().FullName is cylerel.galbezo.dal.OpIPEx, so that is
			// the name linked to opIP.
			orm.TableMap.Init("opIP", this.GetType().FullName, this.GetType());
			cylerel.dal.FieldMap f;
			f = new cylerel.dal.FieldMap();
            f.ColumnName = "ID";
            f.FieldName = "_ID";
            f.IsKey =  true;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "TS";
            f.FieldName = "_TS";
            f.IsKey =  false;
            f.MaxLength=8;
            f.DataType="DT";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "DF";
            f.FieldName = "_DF";
            f.IsKey =  false;
            f.MaxLength=1;
            f.DataType="B";
            orm.AddNewFieldMap(f);

            // Model and IPAdress both use string code S with length 20, while IsLogined uses bool
            // code B with length 1.
            f = new cylerel.dal.FieldMap();
            f.ColumnName = "Model";
            f.FieldName = "_Model";
            f.IsKey =  false;
            f.MaxLength=20;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "IPAdress";
            f.FieldName = "_IPAdress";
            f.IsKey =  false;
            f.MaxLength=20;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "IsLogined";
            f.FieldName = "_IsLogined";
            f.IsKey =  false;
            f.MaxLength=1;
            f.DataType="B";
            orm.AddNewFieldMap(f);


			// Comes after all six field maps are added, so it runs on the complete list.
			orm.BuildReflectinfo();
		}
		#endregion

		#region 映射字段信息
		public string Model
		{
			get { return this._Model; }
			set { this._Model = value; }
		}

		public string IPAdress
		{
			get { return this._IPAdress; }
			set { this._IPAdress = value; }
		}

		public bool IsLogined
		{
			get { return this._IsLogined; }
			set { this._IsLogined = value; }
		}

		#endregion

	}
}
