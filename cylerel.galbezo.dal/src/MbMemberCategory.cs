/*
 * Defines a persistable record for the mbMemberCategory table as a generic data object. Protected
 * fields hold a name, two double rates, an integer score and two flags, and each is exposed
 * through a plain get/set property with no validation, so null names or negative rates are stored
 * as given. InitOrm describes how every field maps to a column by registering one FieldMap per
 * column. It starts with the ID key and the TS and DF columns, which are not declared in this
 * class, and ends with BuildReflectinfo.
 */
using System;
using System.ComponentModel;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	[Serializable]
	[cylerel.cache.Cache()]
	public class MbMemberCategory<T> : cylerel.dal.DataObject<T> where T : MbMemberCategory<T>, new()
	{
		protected String _MemberCategoryName ;
		protected double _DeductRate ;
		protected double _DisCountRate ;
		protected int _UpgradeScore ;
		protected bool _IsPrintNc ;
		protected bool _IsEnabled ;
		
		public MbMemberCategory():base()
		{
			
		}
        
		/// <summary>
		/// Overrides the base hook to describe the column layout: the table name is set first, then
		/// one map is added per column in declaration order.
		/// </summary>
		protected override void InitOrm()
		{
		    Orm orm= new Orm();
			orm.TableMap.Init("mbMemberCategory",this.GetType().FullName,this.GetType());
            FieldMap fieldmap = new FieldMap();
			fieldmap.ColumnName = "ID";
			fieldmap.FieldName = "_ID";
			fieldmap.IsKey = true;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			// Each column gets its own new FieldMap. Setting properties on the previous instance
			// instead would change an object already passed to AddNewFieldMap.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "TS";
			fieldmap.FieldName = "_TS";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 8;
			fieldmap.DataType = "DT";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "DF";
			fieldmap.FieldName = "_DF";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "MemberCategoryName";
			fieldmap.FieldName = "_MemberCategoryName";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 50;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "DeductRate";
			fieldmap.FieldName = "_DeductRate";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 8;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "DisCountRate";
			fieldmap.FieldName = "_DisCountRate";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 8;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "UpgradeScore";
			fieldmap.FieldName = "_UpgradeScore";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsPrintNc";
			fieldmap.FieldName = "_IsPrintNc";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsEnabled";
			fieldmap.FieldName = "_IsEnabled";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			// Runs only after every map has been added, so a new column's map must be added above
			// this call.
			orm.BuildReflectinfo();
		}
		      
		public String MemberCategoryName
		{
			set{ _MemberCategoryName = value; }
			get{ return _MemberCategoryName; }

		}
		
		public double DeductRate
		{
			set{ _DeductRate = value; }
			get{ return _DeductRate; }

		}
		
		public double DisCountRate
		{
			set{ _DisCountRate = value; }
			get{ return _DisCountRate; }

		}
		
		public int UpgradeScore
		{
			set{ _UpgradeScore = value; }
			get{ return _UpgradeScore; }

		}
		
		public bool IsPrintNc
		{
			set{ _IsPrintNc = value; }
			get{ return _IsPrintNc; }

		}
		
		public bool IsEnabled
		{
			set{ _IsEnabled = value; }
			get{ return _IsEnabled; }

		}
	}
}
