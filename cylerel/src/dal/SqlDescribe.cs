/*
 * Holds one comparison condition: a property name, a CompareOperator and the values to compare
 * against, set either through the constructor or through the plain properties.
 */
using System;

namespace cylerel.dal
{
    public class SqlDescribe
    {
        public SqlDescribe()
        {
        }

        /// <summary>
        /// Values is a params array, so new SqlDescribe("Age", CompareOperator.Between, 18, 30)
        /// stores two values, and passing no values stores an empty array.
        /// </summary>
        public SqlDescribe(string propertyName, CompareOperator op, params object[] values)
        {
            PropertyName = propertyName;
            Op = op;
            Values = values;
        }

        private string _PropertyName;
        public string PropertyName
        {
            get
            {
                return _PropertyName;
            }
            set
            {
                _PropertyName = value;
            }
        }

        private CompareOperator _Op;
        public CompareOperator Op
        {
            get
            {
                return _Op;
            }
            set
            {
                _Op = value;
            }
        }

        private object[] _Values;
        public object[] Values
        {
            get
            {
                return _Values;
            }
            set
            {
                _Values = value;
            }
        }


        /// <summary>
        /// 校验描述对象的正确性。
        /// </summary>
        private void ValidateSqlDescribe(object obj, SqlDescribe describe)
        {
            // Rules checked here: a non-empty property name, at least one value, and exactly two
            // values for Between; each failure throws a plain Exception.
            if (describe.PropertyName.IsEmptyOrNull()) throw new Exception("比较字段不能为空!");
            if (describe.Values == null || describe.Values.Length < 1) throw new Exception("比较值不能为空!");
            if (describe.Op == CompareOperator.Between && describe.Values.Length != 2) throw new Exception("between 比较符需要2个参数值!");
        }
    }
}
