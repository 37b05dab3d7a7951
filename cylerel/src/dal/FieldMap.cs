/*
 * Describes how one field of a mapped class corresponds to a table column: column and field names,
 * data type text, key, null, auto-number and size settings, and a default value. Every constructor
 * funnels into InitField, filling any argument it lacks from the field initializers. SetOrm must
 * hand over the owning Orm first. BuildReflectInfo then resolves the FieldInfo on that Orm's class
 * type, and only after that can GetFieldValue and SetFieldValue read and write the field on a data
 * object. Validate checks only that the column name, field name and data type are set.
 */
using System;
using System.Reflection;

namespace cylerel.dal
{
	public class FieldMap
	{
		#region 字段定义

		/// <summary>
		/// 字段名称
		/// </summary>
		private string mstrFieldName = string.Empty;

		/// <summary>
		/// 对应表中的字段名称
		/// </summary>
		private string mstrColumnName = string.Empty;

		/// <summary>
		/// 字段类型
		/// </summary>
		private string mstrDataType  = string.Empty;

		/// <summary>
		/// 是否是关键字
		/// </summary>
		private bool   mbolKey = false;

		/// <summary>
		/// 默认值
		/// </summary>
		private object mobjDefaultValue = null;

		/// <summary>
		/// 长度(如果是字符型按长度计算,如果是数据型主要按长度计数)
		/// </summary>
		private int mintMaxLength = 0;

		/// <summary>
		/// 如果是数值型,标记小数点位置
		/// </summary>
		private int mintDecimalDigits = 0;

		/// <summary>
		/// 是否允许为空
		/// </summary>
		private bool mbolAllNull  = false;

		/// <summary>
		/// 是否自动编号
		/// </summary>
		private bool mbolAutoCoding = false;

		/// <summary>
		/// 自动编号使用那个编号序列
		/// </summary>
		private string mstrAutoCodingSeq = string.Empty;


		/// <summary>
		/// 对应的ORMap对象
		/// </summary>
		private Orm mORMap = null;

		/// <summary>
		/// 反射字段信息
		/// </summary>
		private FieldInfo mField;

		#endregion
			

		#region 属性

		/// <summary>
		/// 表字段名称
		/// </summary>
		public string ColumnName
		{
			get{ return mstrColumnName; }
			set{ mstrColumnName = value; }
		}

		/// <summary>
		/// 字段名称
		/// </summary>
		public string FieldName
		{
			get{ return mstrFieldName; }
			set{ mstrFieldName = value; }
		}


		/// <summary>
		/// 数据类型
		/// </summary>
		public string DataType
		{
			get{ return mstrDataType; }
			set{ mstrDataType = value; }

		}

		/// <summary>
		/// 是否是关键字
		/// </summary>
		public bool IsKey
		{
			get{ return mbolKey; }
			set{ mbolKey = value; }
		}

		/// <summary>
		/// 是否自动编号
		/// </summary>
		public bool AutoCoding
		{
			get{ return mbolAutoCoding; }
			set{ mbolAutoCoding = value; }
		}


		/// <summary>
		/// 自动编号序列
		/// </summary>
		public string AutoCodingSeq
		{
			get{ return mstrAutoCodingSeq; }
			set
			{ 
				// Setting the same sequence again returns early and leaves AutoCoding alone. Any
				// change sets AutoCoding to whether the new value is non-empty: "SEQ_A" turns it
				// on, and "" or null turn it off.
				if (this.mstrAutoCodingSeq != null && mstrAutoCodingSeq.Equals(value)) 
					return;

				if (value == null || value.Length == 0)
				this.AutoCoding = false;
				else
				this.AutoCoding = true;

				this.mstrAutoCodingSeq = value; 
			}
		}




		/// <summary>
		/// 允许空
		/// </summary>
		public bool AllNull
		{
			get{ return mbolAllNull; }
			set{ mbolAllNull = value; }
		}


		/// <summary>
		/// 最大长度
		/// </summary>
		public int MaxLength
		{
			get{ return mintMaxLength; }
			set{ mintMaxLength = value; }
		}

		/// <summary>
		/// 小数点
		/// </summary>
		public int DecimalDigits
		{
			get{ return mintDecimalDigits; }
			set{ mintDecimalDigits = value; }
		}

		/// <summary>
		/// 默认值
		/// </summary>
		public object DefaultValue
		{
			get{ return mobjDefaultValue; }
			set{ mobjDefaultValue = value; }
		}

		/// <summary>
		/// 反射字段信息
		/// </summary>
		public FieldInfo Field
		{
			get{ return mField; }
		}

		#endregion


		#region 构造函数

		/// <summary>
		/// 构造
		/// </summary>
		public FieldMap() {	}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="fieldName"></param>
		/// <param name="columnName"></param>
		/// <param name="strType"></param>
		public FieldMap(string fieldName,string columnName,string strType)
		{
			// Each overload passes the current field values for the options it does not take, so
			// those options keep their initializer defaults: not a key, not nullable, no
			// auto-numbering, an empty sequence, and a length and digit count of 0.
			this.InitField(fieldName,columnName,strType,mbolKey,mbolAllNull,mbolAutoCoding,mstrAutoCodingSeq,mintMaxLength,mintDecimalDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,bool isKey)
		{
			this.InitField(fieldName,columnName,strType,isKey,mbolAllNull,mbolAutoCoding,mstrAutoCodingSeq,mintMaxLength,mintDecimalDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,bool isKey,bool bolAllNull)
		{
			this.InitField(fieldName,columnName,strType,isKey,bolAllNull,mbolAutoCoding,mstrAutoCodingSeq,mintMaxLength,mintDecimalDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,int maxLength)
		{
			this.InitField(fieldName,columnName,strType,mbolKey,mbolAllNull,mbolAutoCoding,mstrAutoCodingSeq,maxLength,mintDecimalDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,int maxLength,bool bolAllNull)
		{
			this.InitField(fieldName,columnName,strType,mbolKey,bolAllNull,mbolAutoCoding,mstrAutoCodingSeq,maxLength,mintDecimalDigits);
		}

		/// <summary>
		/// AutoCoding is taken from bolAutoCoding as given, because InitField assigns the sequence
		/// directly rather than through the AutoCodingSeq setter. A sequence passed with
		/// bolAutoCoding false therefore leaves auto-numbering off.
		/// </summary>
		public FieldMap(string fieldName,string columnName,string strType,bool bolAutoCoding,string strAutoCodSeq)
		{
			this.InitField(fieldName,columnName,strType,mbolKey,mbolAllNull,bolAutoCoding,strAutoCodSeq,mintMaxLength,mintDecimalDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,bool bolisKey,bool bolAutoCoding,string strAutoCodSeq)
		{
			this.InitField(fieldName,columnName,strType,bolisKey,mbolAllNull,bolAutoCoding,strAutoCodSeq,mintMaxLength,mintDecimalDigits);
		}


		public FieldMap(string fieldName,string columnName,string strType,int maxLength,int decDigits)
		{
			this.InitField(fieldName,columnName,strType,mbolKey,mbolAllNull,mbolAutoCoding,mstrAutoCodingSeq,maxLength,decDigits);
		}

		public FieldMap(string fieldName,string columnName,string strType,int maxLength,int decDigits,bool bolAllNull)
		{
			this.InitField(fieldName,columnName,strType,mbolKey,bolAllNull,mbolAutoCoding,mstrAutoCodingSeq,maxLength,decDigits);
		}


		public FieldMap(string fieldName,string columnName,string strType,bool isKey,bool bolAllNull,bool bolAutoCoding,string strAutoCodSeq,int maxLength,int decDigits)
		{
			this.InitField(fieldName,columnName,strType,isKey,bolAllNull,bolAutoCoding,strAutoCodSeq,maxLength,decDigits);
		}



		/// <summary>
		/// 初始化字段映射
		/// </summary>
		/// <param name="fieldName"></param>
		/// <param name="columnName"></param>
		/// <param name="strType"></param>
		/// <param name="isKey"></param>
		/// <param name="bolAllNull"></param>
		/// <param name="bolAutoCoding"></param>
		/// <param name="strAutoCodSeq"></param>
		/// <param name="maxLength"></param>
		/// <param name="decDigits"></param>
		public void InitField(string fieldName,string columnName,string strType,bool isKey,bool bolAllNull,bool bolAutoCoding,string strAutoCodSeq,int maxLength,int decDigits)
		{
			// These are plain assignments with no checks; empty names are rejected later, in
			// Validate.
			this.mstrColumnName = columnName;
			this.mstrFieldName = fieldName;
			this.mstrDataType  = strType;
			this.mbolKey = isKey;
			this.mbolAllNull = bolAllNull;
			this.mbolAutoCoding = bolAutoCoding;
			this.mstrAutoCodingSeq = strAutoCodSeq;
			this.mintMaxLength = maxLength;
			this.mintDecimalDigits = decDigits;
		}


		/// <summary>
		/// 将上级ORM传递给FieldMap
		/// </summary>
		/// <param name="orm"></param>
		protected internal void SetOrm(Orm orm)
		{
			mORMap = orm;
		}

		/// <summary>
		/// 保存前进行批确性检查，简单检查
		/// </summary>
		public void Validate()
		{
			// Whitespace-only values are rejected too, because trimming leaves an empty string.
			if (this.mstrColumnName == string.Empty || this.mstrColumnName.Trim() == "")
				throw new Exception("没有设置ColumnName属性");

			if (this.mstrFieldName == string.Empty || this.mstrFieldName.Trim() == "")
				throw new Exception("没有设置FieldName属性");

			if (this.mstrDataType == string.Empty || this.mstrDataType.Trim() == "")
				throw new Exception("没在设置DataType属性");

		}
		#endregion




		#region 方法

		/// <summary>
		/// 建立反射属性类
		/// </summary>
		public void BuildReflectInfo()
		{
			// Needs SetOrm to have been called. The lookup covers public and non-public instance
			// fields, but private fields declared on a base class are not found.
			this.mField = mORMap.GetClassType().GetField(mstrFieldName,BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			// A name that matches no field fails here, at setup and with the field named in the
			// message, rather than at the first read or write.
			if (mField == null)
				throw new Exception("[FieldMap]无效的字段映射,字段名："+ mstrFieldName);
		}


		/// <summary>
		/// 获取字段的值
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		public object GetFieldValue(object dataObject)
		{
			// Uses the FieldInfo set by BuildReflectInfo, which must have run first; for a
			// value-type field GetValue returns a boxed copy, so changing the result does not
			// change the object.
			FieldInfo field = mField;
			
			// copy 的地址值
			return field.GetValue(dataObject);	
		}

		/// <summary>
		/// 设置字段的值
		/// </summary>
		/// <param name="dataObject"></param>
		/// <param name="value"></param>
		public void SetFieldValue(object dataObject,object value)
		{
			FieldInfo field = mField;

			// A non-null value is converted only when its runtime type differs from the field type
			// and the field type's name does not contain "Nullable". Nullable<T> has the type name
			// Nullable`1, so nullable fields receive the value as is. For an int field, a long 5
			// becomes int 5 and a decimal 3.7 becomes 4.
			if (value != null && (field.FieldType != value.GetType())
                && !field.FieldType.Name.Contains("Nullable"))
			{
				// 数据转换
				value = Convert.ChangeType(value,field.FieldType);

			}
			// A null value goes straight to SetValue, which leaves reference and nullable fields
			// null and stores the default in a non-nullable value-type field.
			field.SetValue(dataObject,value);
		}

		#endregion
	}
}
