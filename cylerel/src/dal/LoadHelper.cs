/*
 * Copies one row of an IDataReader into the fields of a data object, using the FieldMaps of an Orm
 * to pair each field with a column name and a type. mOrm must be given in the constructor and the
 * target set with setDataObject before LoadToFields runs, and the reader must already be on a row.
 */
using System;
using System.Data;
using cylerel.config;
using cylerel.fact;

namespace cylerel.dal
{
    public class LoadHelper
    {
        /// <summary>
        /// 关系映射
        /// </summary>
        protected Orm mOrm = null;

        protected object mdataObject = null;

        public LoadHelper()
        {
        }

        public LoadHelper(Orm map)
        {
            mOrm = map;
        }

        public void setDataObject(object v)
        {
            mdataObject = v;
        }

        /// <summary>
        /// 将数据转入域变量
        /// </summary>
        public  void LoadToFields(IDataReader dr)
        {
            int iColumn = 0;
            FieldMap[] fieldMaps = mOrm.GetFieldMaps();
            for (int i = 0; i < fieldMaps.Length; i++)
            {
                FieldMap fieldMap = fieldMaps[i];
                if (fieldMap.Field == null) continue;
                try
                {
                    // GetOrdinal throws for an unknown column name, so fields with no matching
                    // column are skipped and keep their current value.
                    iColumn = dr.GetOrdinal(fieldMap.ColumnName);
                }
                catch (Exception)
                {
                    continue;
                }
                object objColumnValue = dr.GetValue(iColumn);
                // DBNull becomes null before conversion, so each type rule below sees null for a
                // database null.
                if (objColumnValue == System.DBNull.Value) objColumnValue = null;
                objColumnValue = FormatColumnValue(objColumnValue, fieldMap.DataType);
                fieldMap.SetFieldValue(mdataObject, objColumnValue);
            }
        }

        /// <summary>
        /// 转换取回到对象集合的参数
        /// </summary>
        private  object FormatColumnValue(object objColumnValue, string strDataType)
        {
            if (Const.BOOL.Equals(strDataType))
            {
                // Booleans: null, "0" and "False" give false and anything else gives true; 1 and
                // "True" give true, and so does "false", since the comparison is case-sensitive.
                if (objColumnValue == null) return false;
                if (objColumnValue.ToString().Equals("0")) return false;
                if (objColumnValue.ToString().Equals("False")) return false;
                return true;
            }
            else if (Const.INTEGER.Equals(strDataType))
            {
                if (objColumnValue == null) return null;
                // Convert.ToInt32 rounds fractions to the nearest even integer, so 2.5 gives 2 and
                // 3.5 gives 4.
                return Convert.ToInt32(objColumnValue);
            }
            else if (Const.NUMERIC.Equals(strDataType))
            {
                if (objColumnValue == null) return null;
                return Convert.ToDouble(objColumnValue);
            }
            else if (Const.DATETIME.Equals(strDataType))
            {
                if (objColumnValue == null) return null;
                return Convert.ToDateTime(objColumnValue);
            }
            else if (Const.DATE.Equals(strDataType))
            {
                // DATE has no null check; Convert.ToDateTime(null) returns DateTime.MinValue, so a
                // null date becomes that value with its time removed.
                return Convert.ToDateTime(objColumnValue).Date;
            }
            // Unlisted types pass through unchanged.
            return objColumnValue;
        }

    }
}
