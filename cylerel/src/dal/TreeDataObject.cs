/*
 * Stores a tree in one table, where each row has a parent ID, a layer code made of fixed-width
 * segments (one per level), and a last-layer flag. Column names, segment width (2) and depth limit
 * (6) are protected fields that subclasses may change. Queries are SQL strings against
 * OrmTableName run through mdbHelper. The node's own ID, parent ID, code and flag are read and
 * written by reflection on the underscore-prefixed fields. Add assigns the next code under the
 * parent before inserting and then clears the parent's last-layer flag. Delete sets the parent's
 * flag again when it has no children left, and the overloads taking a layer code resolve it to an
 * ID first.
 */
using System;
using System.Data;
using System.Reflection;

using cylerel.validation;
using cylerel.excep;
using cylerel.cache;

namespace cylerel.dal
{
    /// <summary>
    /// 树型数据对象
    /// </summary>
    [Serializable]
    public abstract class TreeDataObject<T> : DataObject<T>
        where T : ReadOnlyDataObject<T>, new() 
    {
        /// <summary>
        /// Left padding for a number before its rightmost mintLayerLength characters are taken.
        /// </summary>
        private const string cPrefixLayerCode = "00000000000";
        #region 子类可控制的属性
        /// <summary>
        /// 每层层次码的长度
        /// </summary>
        protected int mintLayerLength = 2;

        /// <summary>
        /// 最大层级
        /// </summary>
        protected int mintMaxLayer = 6;

        /// <summary>
        /// 氏示层次码的数据字段的命名
        /// </summary>
        protected string mstrLayerCodeFieldName = "LayerCode";

        /// <summary>
        /// 指示是否最下层的数据字段
        /// </summary>
        protected string mstrLastLayerFieldName = "LastLayerFlag";

        /// <summary>
        /// id field's named
        /// </summary>
        protected string mstrIDFieldName = "ID";

        /// <summary>
        /// ParentId field's named
        /// </summary>
        protected string mstrParentIDFieldName = "PID";

        #endregion
        #region 构造函数
        protected TreeDataObject() { }
        public TreeDataObject(IDataReader dr) : base(dr) { }
        #endregion

        #region 不公开的共有方法

        #region 判断是否最下层链点
        /// <summary>
        /// 是否最下层节点
        /// </summary>
        /// <param name="id"></param>
        public bool IsLastLayer(int id)
        {
            // A node is last-layer when no row names it as parent; this queries the table instead
            // of reading the stored flag.
            return !ExistUnderNodes(id);
        }

        /// <summary>
        /// 是否最下层节点
        /// </summary>
        public bool IsLastLayer(string strLayerCode)
        {
            // Throws an invalid-code exception if no row has this code.
            int id = IDByLayerCode(strLayerCode);
            return IsLastLayer(id);
        }
        #endregion

        #region 判断是否存在子节点
        /// <summary>
        /// 是否存在子节点
        /// </summary>
        private bool ExistUnderNodes(int id)
        {
            return UnderNodesCount(id) > 0;
        }
        /// <summary>
        /// 是否存在子节点
        /// </summary>
        private bool ExistUnderNodes(string strLayerCode)
        {
            return UnderNodesCount(strLayerCode) > 0;
        }
        #endregion

        #region 获取下一层的节点数
        /// <summary>
        /// 获取下一层的节点数
        /// </summary>
        /// <param name="id">节点的id</param>
        /// <returns> 下一层的节点数</returns>

        public int UnderNodesCount(int id)
        {
            // Counts direct children only: for id 5, the rows whose PID is 5; grandchildren are
            // not counted.
            string strSql = "select count(*) from " + OrmTableName + " where " + mstrParentIDFieldName + " =" + id;
            object result = mdbHelper.ExcuteScalar(strSql);
            // count(*) returns one row even with no matches, so the result is converted to int
            // through its string form.
            return System.Convert.ToInt32(result.ToString());
        }

        /// <summary>
        /// 获取下一层的节点数
        /// </summary>
        /// <param name="strLayerCode">节点的层次码</param>
        /// <returns>下层节点的数目</returns>
        public int UnderNodesCount(string strLayerCode)
        {
            int id = IDByLayerCode(strLayerCode);
            return UnderNodesCount(id);
        }
        #endregion

        #region 获取层次码，及用层次码返回id
        /// <summary>
        /// 根据节点的ID读取改节点的层次码
        /// </summary>
        /// <param name="id">节点的id</param>
        /// <returns>节点的层次码 </returns>
        public string LayerCodeByID(int id)
        {
            // A non-positive ID returns an empty string without querying; e.g. LoadBottomNodes(0)
            // then uses an empty prefix.
            if (id <= 0) return "";//NOOP
            string strSql = "select " + mstrLayerCodeFieldName + " from " + OrmTableName + " where " + mstrIDFieldName + " =" + id;
            object result = mdbHelper.ExcuteScalar(strSql);
            // A null result is reported as an invalid ID; spaces around the stored code are
            // trimmed.
            if (result == null) throw new Exception("无效的ID");
            return result.ToString().Trim();
        }

        /// <summary>
        /// 根据节点的层次码返回节点的ID
        /// </summary>
        /// <param name="strLayerCode">节点的层次码</param>
        /// <returns>节点的id</returns>
        public int IDByLayerCode(string strLayerCode)
        {
            // Quotes in the code are doubled by EscapeSqlText before it is placed inside the
            // string literal.
            string strSql = "select " + mstrIDFieldName + " from " + OrmTableName + " where " + mstrLayerCodeFieldName + " ='" + EscapeSqlText(strLayerCode) + "'";
            object result = mdbHelper.ExcuteScalar(strSql);

            if (result == null) 
                throw new Exception("无效的层次码");
            
            // Throws instead of returning 0 for an unknown code, so every layer-code overload
            // fails the same way.
            return System.Convert.ToInt32(result.ToString());
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Null is returned unchanged.
            if (value == null) return value;
            return value.Replace("'", "''");
        }
        #endregion

        #region 加载树型节点
        #region 加载顶层节点
        /// <summary>
        /// 读取顶层节点
        /// </summary>
        public T[] LoadTopNodes()
        {
            // Top nodes are rows whose trimmed code is exactly one segment, e.g. "03" at width 2;
            // ordering by code keeps siblings in numeric order because segments are zero-padded.
            string strSql = "select * from " + OrmTableName + " where len(rtrim(" + mstrLayerCodeFieldName + "))=" + mintLayerLength + " order by " + mstrLayerCodeFieldName;
            return LoadBySql(strSql);
        }
        #endregion

        #region 加载最下层节点
        /// <summary>
        /// 加载最下层节点
        /// </summary>
        public T[] LoadBottomNodes()
        {
            // Relies on the stored flag, so results depend on the flags kept up to date by Add and
            // Delete.
            string strSql = "select * from " + OrmTableName + " where " + mstrLastLayerFieldName + " <> 0  order by " + mstrLayerCodeFieldName;
            return LoadBySql(strSql);
        }

        /// <summary>
        /// 加载某个节点下所有的最下层节点
        /// </summary>
        /// <param name="intPID">指定的节点</param>
        public T[] LoadBottomNodes(int intPID)
        {
            // An ID of 0 or less yields an empty parent code, so the prefix match returns every
            // bottom node.
            string strParentLayerCode = LayerCodeByID(intPID);
            return LoadBottomNodes(strParentLayerCode);
        }
        
        /// <summary>
        /// 加载某个节点下所有的最下层节点
        /// </summary>
        /// <param name="strParentLayerCode">指定的节点</param>
        public T[] LoadBottomNodes(string strParentLayerCode)
        {
            // The prefix match covers descendants at any depth and the parent itself if its flag
            // is set, e.g. "01" matches "01", "0103" and "010201".
            string strSql = "select * from " + OrmTableName + " where " + mstrLastLayerFieldName + " <> 0  and " + mstrLayerCodeFieldName + " like '" + EscapeSqlText(strParentLayerCode) + "%' order by " + mstrLayerCodeFieldName;
            return LoadBySql(strSql);
        }
        #endregion

        #region 加载某个节点的下一层
        /// <summary>
        /// 加载下一层
        /// </summary>
        /// <param name="intPID">要加载的节点</param>
        /// <returns>下一层节点</returns>
        public T[] LoadUnderLayerNodes(int intPID)
        {
            // Direct children by PID only; unlike LoadBottomNodes this does not descend further.
            string strSql = "select * from " + OrmTableName + " where " + mstrParentIDFieldName + " = " + intPID + " order by " + mstrLayerCodeFieldName;
            return LoadBySql(strSql);
        }

        /// <summary>
        /// 加载下一层
        /// </summary>
        /// <param name="strParentLayerCode">要加载的节点</param>
        /// <returns>下一层节点</returns>
        public T[] LoadUnderLayerNodes(string strParentLayerCode)
        {
            int intPID = IDByLayerCode(strParentLayerCode);
            return LoadUnderLayerNodes(intPID);
        }

        #endregion
        #endregion

        #region 层次码
        /// <summary>
        /// 返新生成的层次码
        /// </summary>
        /// <param name="intPID">父节点ID</param>
        /// <returns>新节点的层次码</returns>
        private string NewLayerCode(int intPID)
        {
            // For a top-level node, the new code is the largest one-segment code plus one,
            // zero-padded; with no top nodes yet it is the padded 1, "01" at width 2.
            if (intPID <= 0)
            {
                string tmpTopLayerCode = "000000000001";
                string strTopSql = "select max(" + mstrLayerCodeFieldName + ") from " + OrmTableName + " where len(rtrim(" + mstrLayerCodeFieldName + "))=" + mintLayerLength;
                object topResult = mdbHelper.ExcuteScalar(strTopSql);
                if (topResult != null && topResult.ToString().Trim() != "")
                {
                    // Example: with max top code "07" the next number is 8, padded to
                    // "000000000008" and cut to "08"; at 100 with width 2 it throws, because three
                    // digits do not fit.
                    int intTopNo = System.Convert.ToInt32(topResult.ToString().Trim()) + 1;
                    if (intTopNo.ToString().Length > mintLayerLength) throw new Exception("超过最大节点数");
                    tmpTopLayerCode = cPrefixLayerCode + intTopNo;
                }
                return tmpTopLayerCode.Substring(tmpTopLayerCode.Length - mintLayerLength);
            }
            else
                return NewLayerCodeNoTopNode(intPID);
        }
        /// <summary>
        /// 产生下一层节点编码
        /// </summary>
        /// <param name="intPID">父节点ID</param>
        /// <returns>子节点层次码</returns>
        private string NewLayerCodeNoTopNode(int intPID)
        {
            // Only the rightmost mintLayerLength characters are used, giving the first child
            // segment.
            string tmpTopLayerCode = "000000000001";
            //首先尝试选出父节点下的最大节点,如果没有则该节点为子节点的第一个 
            string strSql = "select max(" + mstrLayerCodeFieldName + ") from " + OrmTableName + " where " + mstrParentIDFieldName + " = " + intPID;
            // Maximum code among the parent's direct children; max over no rows gives DBNull,
            // whose ToString is empty, which selects the first-child branch.
            object result = mdbHelper.ExcuteScalar(strSql);
            string strLayerCode = null;
            if (result == null || result.ToString() == "")
            {
                #region newTopLayerCode
                // First child: the parent code plus the first segment, e.g. parent "0102" gives
                // "010201".
                strLayerCode = LayerCodeByID(intPID) + tmpTopLayerCode.Substring(tmpTopLayerCode.Length - mintLayerLength);
                // Depth is code length divided by segment width, e.g. a 14-character code at width
                // 2 is 7 levels and exceeds the default limit 6.
                if (strLayerCode.Length / mintLayerLength > mintMaxLayer) throw new Exception("超过最大层次：" + mintMaxLayer);
                #endregion
            }
            else
            {
                #region newUnderLayerCode
                strLayerCode = result.ToString().Trim();
                //取得最后mintLayerLength的数值加１,不够补上
                int intNodeNo = System.Convert.ToInt32(strLayerCode.Substring(strLayerCode.Length - mintLayerLength)) + 1;    //得到节点的新编号
                // Throws when the incremented number needs more digits than a segment holds, e.g.
                // 100 at width 2.
                if (intNodeNo.ToString().Length > mintLayerLength) throw new Exception("超过最大节点数");
                string strNodeNo = cPrefixLayerCode + intNodeNo;  //补0
                strNodeNo = strNodeNo.Substring(strNodeNo.Length - mintLayerLength);                //取右边的mintLayerLength位
                // Keeps the sibling prefix and replaces the last segment, e.g. "010207" becomes
                // "010208".
                strLayerCode = strLayerCode.Substring(0, strLayerCode.Length - mintLayerLength) + strNodeNo;    //旧编号换新编号
                if (strLayerCode.Length / mintLayerLength > mintMaxLayer) throw new Exception("超过最大层次：" + mintMaxLayer);
                #endregion
            }

             return strLayerCode;
        }

        /// <summary>
        /// 返新生成的层次码
        /// </summary>
        /// <param name="strParentLayerCode">父节点的层次码</param>
        /// <returns>新节点的层次码</returns>
        private string NewLayerCode(string strParentLayerCode)
        {
            int intPID = IDByLayerCode(strParentLayerCode);
            return NewLayerCode(intPID);
        }

        #endregion

        #region 是否最下层节点
        /// <summary>
        /// 更新节点指示符：该节点是否最下层节点
        /// </summary>
        /// <param name="mark">是否置为最下层节点</param>
        /// <param name="id">更新的节点ID</param>
        protected void MarkLastLayer(bool mark, int id)
        {
            // Writes 1 or 0 straight to the row; the fields of objects already loaded in memory
            // are not changed.
            string strSql = "update " + OrmTableName + " set " + mstrLastLayerFieldName + " = " + (mark ? "1" : "0") + " where " + mstrIDFieldName + " = " + id;
            mdbHelper.ExcuteNonQuery(strSql);
        }

        /// <summary>
        /// 是否最下层节点
        /// </summary>
        /// <param name="mark">是否置为最下层节点</param>
        /// <param name="strLayerCode">更新的节点层次码</param>
        protected void MarkLastLayer(bool mark, string strLayerCode)
        {
            int id = IDByLayerCode(strLayerCode);
            MarkLastLayer(mark, id);
        }
        #endregion

        #region 增删改
        /// <summary>
        /// 增加 
        /// </summary>
        protected override void Add()
        {
            // PID is read first because NewLayerCode depends on it; a PID of 0 or less makes a
            // top-level node.
            int intPID = RefGetValuePID(); // based on reflection
            // A new node has no children yet, so it starts as last-layer.
            RefSetValueIsLastLayer(true);
            RefSetValueLayerCode(NewLayerCode(intPID));// based on reflection
            // base.Add runs CanAdded, which checks the code just assigned and can still skip the
            // insert.
            base.Add();
            if (intPID > 0)
            {
                // After a successful insert the parent has at least one child, so IsLastLayer is
                // false and the parent's flag is cleared.
                if(!IsLastLayer(intPID))
                    MarkLastLayer(false, intPID);
            }
        }

        public override bool CanAdded()
        {
            // For a positive PID, LayerCodeByID raises an invalid-ID exception when no parent row
            // exists.
            if (RefGetValuePID() > 0)
            {
                if (LayerCodeByID(RefGetValuePID()) == null) throw new Exception("无效的父节点ID:" + RefGetValuePID());
            }

            // Applies the depth rule (code length divided by segment width) to the code Add has
            // already assigned.
            if (RefGetValueLayerCode().Length / mintLayerLength > mintMaxLayer)
            {
                throw new Exception("超过最大层次：" + mintMaxLayer);
            }
            return base.CanAdded();
        }
        /// <summary>
        /// 删除
        /// </summary>
        protected override void Delete()
        {
            // The parent's flag is recomputed after the delete; if no siblings remain, the parent
            // becomes last-layer again. This runs whether or not base.Delete removed anything.
            base.Delete();
            if (UnderNodesCount(RefGetValuePID()) == 0)
                MarkLastLayer(true, RefGetValuePID());
        }

        public override bool CanDeleted()
        {
            // A node with children cannot be deleted; this throws instead of returning false.
            if (ExistUnderNodes(RefGetValueID())) throw new Exception("存在子节点，不能删除！"); 
            return base.CanDeleted();
        }
        #endregion
        #region 两个新增加的辅助程序
        /// <summary>
        /// 获取映射的属性的值
        /// </summary>
        private object RefFieldValue(string strFieldName)
        {
            // Finds the backing field by underscore prefix on the runtime type, e.g. LayerCode
            // reads _LayerCode; a missing field leaves fi null and the next line throws.
            FieldInfo fi = GetType().GetField("_" + strFieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            return fi.GetValue(this);
        }
        /// <summary>
        /// 设置映射的属性的值
        /// </summary>
        private void RefFieldValue(string strFieldName, object newValue)
        {
            FieldInfo fi = GetType().GetField("_" + strFieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
            fi.SetValue(this, newValue);
        }

        protected string RefGetValueLayerCode()
        {
            object o = RefFieldValue(mstrLayerCodeFieldName);
            // An unset code reads as an empty string, so the depth check in CanAdded still works.
            if (null == o) return "";
            return o.ToString();
        }

        protected void RefSetValueLayerCode(string v)
        {
            RefFieldValue(mstrLayerCodeFieldName, v);
        }

        protected bool RefGetValueIsLastLayer()
        {
            // Convert.ToBoolean turns a null field into false.
            return Convert.ToBoolean(RefFieldValue(mstrLastLayerFieldName));
        }

        protected void RefSetValueIsLastLayer(bool v)
        {
            RefFieldValue(mstrLastLayerFieldName, v);
        }
        protected int RefGetValuePID()
        {
            // Convert.ToInt32 turns a null field into 0, which callers treat as having no parent.
            return Convert.ToInt32(RefFieldValue(mstrParentIDFieldName));
        }

        protected int RefGetValueID()
        {
            return Convert.ToInt32(RefFieldValue(mstrIDFieldName));
        }

        #endregion
        #endregion
    }
}
