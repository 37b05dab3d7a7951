/*
 * Maps rows of the syParamSet table to objects holding a parameter code, a name and a value, all
 * strings. InitOrm registers the same ID, TS and DF maps as the other models here, then one string
 * map per column, and then calls BuildReflectinfo. T must be the concrete subclass, which
 * SyParamSetEx supplies.
 */
using System;
using cylerel.cache;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// SyParamSet的ORM模型基类(可以有自已经定义改类)
	/// SyParamSet=>syParamSet
	/// </summary>
	[Serializable]
	[cylerel.cache.Cache()]
	public class SyParamSet<T> : DataObject<T> where T : SyParamSet<T>, new ()
	{
		#region member variable
		/// <summary>
		/// Each field name must match its FieldName string in InitOrm. The properties return these
		/// values as stored text, with no conversion.
		/// </summary>
		protected string _ParaCode;
		protected string _ParaName;
		protected string _ParaValue;
		#endregion

		#region 构造函数
		public SyParamSet() : base() { }
		#endregion

		#region 初始化ORM模型
		protected override void InitOrm()
		{
			/*添加表映射信息*/
			Orm orm = new cylerel.dal.Orm();
			// GetType() is the runtime type, so for SyParamSetEx the registered name is
			// cylerel.galbezo.dal.SyParamSetEx.
			orm.TableMap.Init("syParamSet", this.GetType().FullName, this.GetType());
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

            // All three parameter columns use type code S, with lengths 30, 100 and 200 for code,
            // name and value.
            f = new cylerel.dal.FieldMap();
            f.ColumnName = "ParaCode";
            f.FieldName = "_ParaCode";
            f.IsKey =  false;
            f.MaxLength=30;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "ParaName";
            f.FieldName = "_ParaName";
            f.IsKey =  false;
            f.MaxLength=100;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "ParaValue";
            f.FieldName = "_ParaValue";
            f.IsKey =  false;
            f.MaxLength=200;
            f.DataType="S";
            orm.AddNewFieldMap(f);


			// Called after all six field maps are added, so it runs on the full column list.
			orm.BuildReflectinfo();
		}
		#endregion

		#region 映射字段信息
		public string ParaCode
		{
			get { return this._ParaCode; }
			set { this._ParaCode = value; }
		}

		public string ParaName
		{
			get { return this._ParaName; }
			set { this._ParaName = value; }
		}

		/// <summary>
		/// Gives back the raw text; a caller that needs a number or a flag must parse it itself.
		/// </summary>
		public string ParaValue
		{
			get { return this._ParaValue; }
			set { this._ParaValue = value; }
		}

		#endregion

	}
}
