/*
 * Describes how one entity class maps to a table: a TableMap for the class itself and a Hashtable
 * of FieldMap objects keyed by column name. Maps are registered in the static mshasORMap under the
 * class name from TableMap and fetched back with GetORMap. Registration is locked and ignores a
 * class that is already present. The getters filter the field maps into key fields, auto-coded
 * fields or all fields. GetLoadHelper returns a LoadHelper bound to a data object whose type
 * matches the mapped class.
 */
using System;

using System.Collections;
using System.Collections.Generic;

namespace cylerel.dal
{
    /// <summary>
    /// 数据的对象映射关系类
    /// </summary>
    [Serializable]
    public class Orm 
    {
        //构建一个静态的Orm Map表
        public static Hashtable mshasORMap = new Hashtable();
        //用于Lock的对象
        private static object mLock = new object();
        /// <summary>
        /// Created in the constructor; GetFullClassName and GetClassType read from it.
        /// </summary>
        protected TableMap mTableMap;

        /// <summary>
        /// 保存字段映射关系类实例集
        /// </summary>
        protected Hashtable mFieldMap = new Hashtable();

        #region 构造函数
        /// <summary>
        /// 默认构造函数 / Default construction
        /// </summary>
        public Orm()
        { 
            // TableMap is given a reference to this Orm.
            this.mTableMap = new TableMap(this);
        }
        #endregion

        #region 判断是否是映射表内的对象
        /// <summary>
        /// 判断一个命名空间的字符串是不是包含在静态的Hashtable内
        /// </summary>
        /// <param name="strMapkey">命名空间</param>
        /// <returns>是就返回true，不是就false</returns>
        public static bool IsCantains(string strMapkey)
        {
            // The key is the class name that AppendToStaticHashTable stores, taken from
            // TableMap.ClassName.
            return Orm.mshasORMap.ContainsKey(strMapkey);
        }
        #endregion

        /// <summary>
        /// 根据命名空间获取其对象映射类实例
        /// </summary>
        /// <param name="strMapKey">实体类命名空间</param>
        /// <returns>对象映射类</returns>
        public static Orm GetORMap(string strMapKey)
        {
            // Hashtable indexing returns null for a missing key, so an unregistered class gives
            // null rather than an exception.
            return (Orm)Orm.mshasORMap[strMapKey];
        }

        /// <summary>
        /// 对象映射类的实体类自身映射对象
        /// </summary>
        public TableMap TableMap
        {
            get
            {
                return this.mTableMap;
            }
            set
            {
                this.mTableMap = value;
            }
        }
        /// <summary>
        /// 根据实体类生成其注入实体属性的实例
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public LoadHelper GetLoadHelper(object dataObject)
        {
            // The type must match by exact full name, so an instance of a subclass of the mapped
            // class is rejected.
            if (null == dataObject) throw new Exception("没有实例化的数据对象");
            if (!this.GetFullClassName().Equals(dataObject.GetType().FullName)) throw new Exception("映射的类型与数据对象的类型不符");
            LoadHelper tLoadHelper = new LoadHelper(this);
            tLoadHelper.setDataObject(dataObject);
            return tLoadHelper;
        }

        /// <summary>
        /// 增加字段映射
        /// </summary>
        /// <param name="fieldMap">字段映射类实例</param>
        public void AddNewFieldMap(FieldMap fieldMap)
        {
            // Validation runs before the duplicate check. The map is bound to this Orm only when
            // it is accepted, and a second map for the same column throws.
            fieldMap.Validate();
            if (!this.mFieldMap.ContainsKey(fieldMap.ColumnName))
            {
                fieldMap.SetOrm(this);
                this.mFieldMap.Add(fieldMap.ColumnName, fieldMap);
            }
            else
            {
                throw new Exception("字段重复映射：" + fieldMap.ColumnName);
            }
        }

        /// <summary>
        /// 移去一个字段映射
        /// </summary>
        /// <param name="columnName">字段单</param>
        public void RemoveFieldMap(string columnName)
        {
            // Removing an unknown column does nothing.
            if (this.mFieldMap.ContainsKey(columnName))
            {
                this.mFieldMap.Remove(columnName);
            }
        }
        /// <summary>
        /// 当前对象映射关系增加到静态的哈希列表中
        /// </summary>
        public void AppendToStaticHashTable()
        {
            // The lock covers the check and the add together, so two threads registering the same
            // class cannot both add. The first registration wins, and later Orm objects for that
            // class are dropped without error.
            lock (mLock)
            {
                this.mTableMap.Validate();
                if (!IsCantains(this.mTableMap.ClassName))
                {
                    Orm.mshasORMap.Add(this.mTableMap.ClassName, this);
                }
            }
        }

        /// <summary>
        /// 获取当前设置好的所有的是主键的字段映射列表
        /// </summary>
        /// <returns>FieldMap[]:返回主键对应的字段映射类实例列表</returns>
        public FieldMap[] GetKeyFieldMap()
        {
            // Hashtable enumeration order is unspecified, so the arrays returned by the three
            // getters have no fixed column order.
            IDictionaryEnumerator enumerator = this.mFieldMap.GetEnumerator();
            List<FieldMap> iList = new List<FieldMap>();
            while (enumerator.MoveNext())
            {
                FieldMap fieldMap = (FieldMap)enumerator.Value;
                if (fieldMap.IsKey)
                {
                    iList.Add(fieldMap);
                }
            }
            return iList.ToArray();
        }
        /// <summary>
        /// 获取设置了字段映射，但不携带值的字段
        /// </summary>
        /// <returns></returns>
        public FieldMap[] GetAutoCodingFieldMap()
        {
            IDictionaryEnumerator enumerator = this.mFieldMap.GetEnumerator();
            List<FieldMap> iList = new List<FieldMap>();
            while (enumerator.MoveNext())
            {
                FieldMap fieldMap = (FieldMap)enumerator.Value;
                if (fieldMap.AutoCoding)
                {
                    iList.Add(fieldMap);
                }
            }
            return iList.ToArray();
        }
        /// <summary>
        /// 获取当前设置好的所有的字段映射
        /// </summary>
        /// <returns>FieldMap[]:返回当前设置好的所有的字段映射</returns>
        public FieldMap[] GetFieldMaps()
        {
            IDictionaryEnumerator enumerator = this.mFieldMap.GetEnumerator();
            List<FieldMap> iList = new List<FieldMap>();
            while (enumerator.MoveNext())
            {
                iList.Add((FieldMap)enumerator.Value);
            }
            return iList.ToArray();
        }
        /// <summary>
        /// 运行反射实体类所定义的映射关系
        /// </summary>
        public void BuildReflectinfo()
        {
            // Asks every FieldMap present at this moment to build its reflection data; maps added
            // afterwards are not covered.
            this.BuildFieldMapsReflectInfo();
        }
        /// <summary>
        /// 反射实体类所定义的映射关系
        /// </summary>
        private void BuildFieldMapsReflectInfo()
        {
            IDictionaryEnumerator enumerator = this.mFieldMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                FieldMap fieldMap = (FieldMap)enumerator.Value;
                fieldMap.BuildReflectInfo();
            }
        }
        /// <summary>
        /// 获取字段表
        /// </summary>
        /// <returns></returns>
        public Hashtable GetFieldMapHashtable()
        {
            // Returns the live table itself, so entries the caller adds skip AddNewFieldMap's
            // validation and duplicate check.
            return this.mFieldMap;
        }

        public string GetFullClassName()
        {
            return this.mTableMap.ClassName;
        }

        public Type GetClassType()
        {
            return this.mTableMap.ClassType;
        }
    }
}
