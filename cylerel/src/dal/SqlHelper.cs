/*
 * Builds SQL text and prepared commands for one mapped object at a time. Assigning DataObject
 * looks up the Orm map for the object's runtime type name. Every generator then reads the table
 * name, field maps and current field values from that map and object, so DataObject must be set
 * first. Statements are assembled from fragments: column lists, value lists, and WHERE clauses
 * that embed values as quoted literals through FormatFieldValue. Placeholder lists pair with
 * InitCommands, which adds one parameter per field named "@" plus the column name. GetInsert and
 * GetUpdate fill and return the caller's IDbCommand, the other generators return strings, and the
 * two subclasses pass their count and paging calls straight to the base.
 */
using System;
using System.Text;
using System.Data;
using System.Globalization;

using cylerel.log;

namespace cylerel.dal
{
    public class SqlHelper
    {
        /// <summary>
        /// Set only by the DataObject setter; every generator that reads columns or the table name
        /// dereferences it.
        /// </summary>
        protected Orm mORMap = null;                         //对象关系图
        protected object mdataObject = null;							//绑定的数据对象

        public SqlHelper() { }

        /// <summary>
        /// 设置绑定的数据对象
        /// </summary>
        public object DataObject
        {
            get { return mdataObject; }
            set
            {
                // The map is looked up before the object is stored, so a null value throws at
                // GetType and leaves the previous map and object in place.
                mORMap = Orm.GetORMap(value.GetType().FullName);
                mdataObject = value;
            }
        }

        #region 转译为字段对象的数组
        /// <summary>
        /// 名称数组 转译为 字段映像数组
        /// </summary>
        /// <param name="strColumnNames">数据表中列的名称的数组</param>
        /// <returns>字段映像数组</returns>
        public FieldMap[] NamesToFieldMaps(string[] strColumnNames)
        {
            // One entry per name, in the same order; each entry is whatever FieldColumn returns
            // for that name.
            FieldMap[] fms = new FieldMap[strColumnNames.Length];
            for (int i = 0; i < fms.Length; i++)
            {
                fms[i] = FieldColumn(strColumnNames[i]);
            }
            return fms;
        }
        #endregion

        #region 生成SQL语句的片段

        /// <summary>
        /// 生成指定主键条件的 WHERE 子句
        /// </summary>
        /// <returns>WHERE 子句</returns>
        protected string GetKeyWhere()
        {
            // Uses the key field maps, so the clause compares each key column with that column's
            // value in the bound object.
            return GetWhere(mORMap.GetKeyFieldMap());
        }

        /// <summary>
        /// 将SQL条件项转化为 SQL 语句片段
        /// </summary>
        /// <param name="describe">SQL 条件项</param>
        /// <returns>SQL 片段</returns>
        protected string SqlTranslateOp(SqlDescribe describe)
        {
            // The field map supplies only the data type used to format values; the column text
            // written into the SQL is PropertyName exactly as given.
            FieldMap fm = FieldColumn(describe.PropertyName);
            switch (describe.Op)
            {
                case CompareOperator.Is:

                    // Values is not read for this operator.
                    return describe.PropertyName + " is null";
                case CompareOperator.Equal:

                    // Example: a string field NAME holding O'Brien gives NAME= 'O''Brien' with the
                    // quote doubled by FormatFieldValue.
                    return describe.PropertyName + "=" + FormatFieldValue(describe.Values[0], fm.DataType);
                case CompareOperator.Less:

                    return describe.PropertyName + "<" + FormatFieldValue(describe.Values[0], fm.DataType);
                case CompareOperator.LessEqual:

                    return describe.PropertyName + "<=" + FormatFieldValue(describe.Values[0], fm.DataType);
                case CompareOperator.Great:

                    return describe.PropertyName + ">" + FormatFieldValue(describe.Values[0], fm.DataType);
                case CompareOperator.GreatEqual:

                    return describe.PropertyName + ">=" + FormatFieldValue(describe.Values[0], fm.DataType);
                case CompareOperator.LeftLike:

                    // Always formatted as a string, so the value abc becomes a space, a quote,
                    // abc, a quote and a space; inserting at Length - 2 puts % just before the
                    // closing quote, giving 'abc%' for a prefix match.
                    string strLeftLike = FormatFieldValue(describe.Values[0], Const.STRING);
                    strLeftLike = strLeftLike.Insert(strLeftLike.Length - 2, "%");

                    return describe.PropertyName + " like " + strLeftLike;
                case CompareOperator.RightLike:

                    string strRightLike = FormatFieldValue(describe.Values[0], Const.STRING);
                    // Inserting at 2 puts % just after the opening quote, giving '%abc' for a
                    // suffix match, and RTRIM on the column lets trailing blanks in stored values
                    // still match.
                    strRightLike = strRightLike.Insert(2, "%");

                    return "RTRIM(" + describe.PropertyName + ") like " + strRightLike;
                case CompareOperator.Like:

                    // Both inserts rely on the quoted shape that FormatFieldValue gives string and
                    // default types; the second offset is taken from the length after the first
                    // insert, so abc becomes '%abc%'.
                    string strLike = FormatFieldValue(describe.Values[0], fm.DataType);

                    strLike = strLike.Insert(2, "%");
                    strLike = strLike.Insert(strLike.Length - 2, "%");

                    return describe.PropertyName + " like " + strLike;
                case CompareOperator.NotLike:

                    // Same wrapping as Like, written with not like.
                    string strNotLike = FormatFieldValue(describe.Values[0], fm.DataType);

                    strNotLike = strNotLike.Insert(2, "%");
                    strNotLike = strNotLike.Insert(strNotLike.Length - 2, "%");
                    return describe.PropertyName + " not like " + strNotLike;
                case CompareOperator.Between:

                    // Needs at least two entries in Values; both bounds use the field's type, so
                    // an integer field with 1 and 10 gives between 1 and 10.
                    return describe.PropertyName + " between " + FormatFieldValue(describe.Values[0], fm.DataType) + " and " + FormatFieldValue(describe.Values[1], fm.DataType);
                case CompareOperator.In:

                    // Each value is formatted and followed by a comma, and the last comma is cut
                    // off, so values 1 and 2 for an integer field give ID in (1,2). An empty
                    // Values makes the Substring length -1, which throws
                    // ArgumentOutOfRangeException.
                    string strIn = "";
                    foreach (object obj in describe.Values)
                    {
                        strIn += FormatFieldValue(obj, fm.DataType) + ",";
                    }
                    return describe.PropertyName + " in (" + strIn.Substring(0, strIn.Length - 1) + ")";
            }
            // Any operator not listed yields an empty fragment, which GetWhere still joins with
            // AND.
            return "";
        }

        /// <summary>
        /// 生成指定字段条件的 WHERE 子句
        /// <param name="describes">指定字段条件的SqlDescribe数组</param>
        /// </summary>
        /// <returns>WHERE 子句</returns>
        protected string GetWhere(SqlDescribe[] describes)
        {
            // Null or empty input throws rather than producing a bare WHERE.
            if (describes == null || describes.Length == 0) throw new Exception("没有定义条件列");

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < describes.Length; i++)
            {
                sb.Append(" ");
                sb.Append(SqlTranslateOp(describes[i]));
                sb.Append(" AND ");
            }
            // Each condition is written as a space, the fragment and " AND ". Cutting the last
            // four characters removes the final AND and keeps its leading space, so conditions a=1
            // and b=2 give " WHERE  a=1 AND  b=2 ".
            return " WHERE " + sb.ToString().Substring(0, sb.Length - 4);
        }

        /// <summary>
        /// 生成指定字段条件的 WHERE 子句
        /// <param name="fms">指定字段条件的数组</param>
        /// </summary>
        /// <returns>WHERE 子句</returns>
        protected string GetWhere(FieldMap[] fms)
        {
            if (fms == null || fms.Length == 0) throw new Exception("没有定义条件列");

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < fms.Length; i++)
            {
                sb.Append(" ");
                sb.Append(fms[i].ColumnName);
                sb.Append(" = ");
                // Values come from the bound object as literals, so the clause matches the
                // object's current field values and not parameters.
                sb.Append(FormatFieldValue(fms[i].GetFieldValue(mdataObject), fms[i].DataType));
                sb.Append(" AND ");
            }
            return " WHERE " + sb.ToString().Substring(0, sb.Length - 4);
        }


        /// <summary>
        /// 生成指定字段条件的 WHERE 子句
        /// <param name="fm">指定字段条件</param>
        /// </summary>
        /// <returns>WHERE 子句</returns>
        protected string GetWhere(FieldMap fm)
        {
            return GetWhere(new FieldMap[] { fm });
        }
        //生成 字段列表
        /// <summary>
        /// 生成 列名列表, 列名间用”，“分隔
        /// </summary>
        /// <returns>列名列表</returns>
        protected string GetColumnNames()
        {
            return GetColumnNames(mORMap.GetFieldMaps());
        }

        /// <summary>
        /// 生成 列名列表, 列名间用”，“分隔
        /// </summary>
        /// <param name="fms">字段对象</param>
        /// <returns>列名列表</returns>
        protected string GetColumnNames(FieldMap[] fms)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < fms.Length; i++)
            {
                sb.Append(" ");
                sb.Append(fms[i].ColumnName);
                sb.Append(",");
            }

            // Checked after the loop, so only an empty array reaches this throw; a null array
            // throws earlier at fms.Length.
            if (sb.Length == 0) throw new Exception("没有定任何字段");

            // Drops the final comma; each name keeps its leading space, as in " ID, NAME".
            return sb.ToString().Substring(0, sb.Length - 1);
        }

        //生成 字段值列表
        /// <summary>
        /// 生成 字段值列表
        /// </summary>
        /// <returns>字段值列表</returns>
        protected string GetFieldValues()
        {
            StringBuilder sb = new StringBuilder();


            // Uses the same GetFieldMaps order as GetColumnNames(), so the value list lines up
            // with the column list entry for entry.
            FieldMap[] fms = mORMap.GetFieldMaps();
            for (int i = 0; i < fms.Length; i++)
            {
                sb.Append(" ");
                sb.Append(FormatFieldValue(fms[i].GetFieldValue(mdataObject), fms[i].DataType));
                sb.Append(",");
            }

            if (sb.Length == 0) throw new Exception("没有定义任何字段");

            return sb.ToString().Substring(0, sb.Length - 1);
        }


        /// <summary>
        /// 生成 列名与字段值对偶列表
        /// </summary>
        /// <returns>列名与字段值对偶列表</returns>
        protected string GetColumnNameAndValues()
        {
            return GetColumnNameAndValues(mORMap.GetFieldMaps());
        }

        /// <summary>
        /// 生成 列名与字段值对偶列表
        /// </summary>
        /// <param name="keyfms">字段数据</param>
        /// <returns>列名与字段值对偶列表</returns>
        protected string GetColumnNameAndValues(FieldMap[] keyfms)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < keyfms.Length; i++)
            {
                sb.Append(" ");
                sb.Append(keyfms[i].ColumnName);
                // Each pair is the column name, " =" and the formatted literal, separated by
                // commas, in the form of an UPDATE SET list.
                sb.Append(" =");
                sb.Append(FormatFieldValue(keyfms[i].GetFieldValue(mdataObject), keyfms[i].DataType));
                sb.Append(",");
            }

            if (sb.Length == 0) throw new Exception("没有定义任何字段");

            return sb.ToString().Substring(0, sb.Length - 1);
        }
        #endregion

        #region 工具方法
        /// <summary>
        /// 读取字段映像
        /// </summary>
        /// <param name="strColumnName"></param>
        /// <returns></returns>
        protected FieldMap GetFieldMap(string strColumnName)
        {
            // Performs the same lookup as FieldColumn: the entry stored under the given column
            // name in the map's table.
            return (FieldMap)mORMap.GetFieldMapHashtable()[strColumnName];
        }

        private string GetSelect(string[] strColumnNames, string strWhereColumnName)
        {
            // Wraps the single where-column in an array and delegates to the public two-array
            // overload.
            return GetSelect(strColumnNames, new string[] { strWhereColumnName });
        }

        /// <summary>
        /// 根据字段名查询字段映射
        /// </summary>
        /// <param name="strColumnName">数据表中列的名称</param>
        /// <returns>文件映射对象</returns>
        protected FieldMap FieldColumn(string strColumnName)
        {
            return (FieldMap)mORMap.GetFieldMapHashtable()[strColumnName];
        }

        /// <summary>
        /// 将字段格式化成为 SQL 语句片段
        /// </summary>
        /// <param name="objFieldValue">字段值</param>
        /// <param name="strDataType">字段的数据类型</param>
        /// <returns>SQL 片段</returns>
        protected string FormatFieldValue(object objFieldValue, string strDataType)
        {
            // A null type is treated as empty, which matches none of the constants and falls
            // through to the quoted-string branch.
            strDataType = strDataType == null ? "" : strDataType.Trim();

            // The string and default branches double each single quote and wrap the value in
            // spaces and quotes, and the LIKE operators in SqlTranslateOp depend on that shape.
            // Bool gives 1 only when ToString is exactly True. Numbers use the invariant culture,
            // so 3.5 is written with a dot whatever the thread culture. A null value throws at
            // ToString in the string, bool and default branches, while the Convert-based branches
            // turn null into 0 or DateTime.MinValue.
            if (Const.STRING.Equals(strDataType)) return " '" + objFieldValue.ToString().Replace("'", "''") + "' ";
            else if (Const.BOOL.Equals(strDataType)) return bool.TrueString.Equals(objFieldValue.ToString()) ? "1" : "0";
            else if (Const.NUMERIC.Equals(strDataType)) return Convert.ToDecimal(objFieldValue).ToString(CultureInfo.InvariantCulture);
            else if (Const.INTEGER.Equals(strDataType)) return Convert.ToInt64(objFieldValue).ToString(CultureInfo.InvariantCulture);
            else if (Const.DATETIME.Equals(strDataType)) return " '" + Convert.ToDateTime(objFieldValue).ToString("yyyy-MM-dd HH:mm:ss") + "' ";
            else if (Const.DATE.Equals(strDataType)) return " '" + Convert.ToDateTime(objFieldValue).ToString("yyyy-MM-dd") + "' ";
            else if (Const.TIME.Equals(strDataType)) return " '" + Convert.ToDateTime(objFieldValue).ToString("HH:mm:ss") + "' ";
            else return " '" + objFieldValue.ToString().Replace("'", "''") + "' ";
        }
        #endregion

        #region 生成带占位符的 SQL
        /// <summary>
        /// 生成 列名列表片段, 列名间用”，“分隔
        /// </summary>
        /// <returns>列名列表</returns>
        protected string GetPlanceHolders()
        {
            return GetPlanceHolders(mORMap.GetFieldMaps());
        }

        /// <summary>
        /// 生成 列名列表片段, 列名间用”，“分隔
        /// </summary>
        /// <param name="fms"></param>
        /// <returns></returns>
        protected string GetPlanceHolders(FieldMap[] fms)
        {
            StringBuilder sb = new StringBuilder();

            if (fms != null)
            {
                for (int i = 0; i < fms.Length; i++)
                {
                    // Each name becomes " @COLUMN,", matching the parameter names that
                    // InitCommands creates.
                    sb.Append(" @" + fms[i].ColumnName + ",");
                }
            }

            // A null array skips the loop and so ends here with the same exception as an empty
            // one.
            if (sb.Length == 0) throw new Exception("没有定义任何字段");

            return sb.ToString().Substring(0, sb.Length - 1);
        }

        /// <summary>
        /// 生成 列名与字段值对偶列表片段
        /// </summary>
        /// <param name="keyfms">字段数据</param>
        /// <returns>列名与字段值对偶列表</returns>
        protected string GetColumnNameAndPlanceHolders(FieldMap[] keyfms)
        {
            StringBuilder sb = new StringBuilder();

            if (keyfms != null)
            {
                for (int i = 0; i < keyfms.Length; i++)
                {
                    // Gives " COL= @COL" per field, and key fields are included whenever they are
                    // in the array.
                    sb.Append(" " + keyfms[i].ColumnName + "= @" + keyfms[i].ColumnName + ",");
                }
            }

            if (sb.Length == 0) throw new Exception("没有定义任何字段");

            return sb.ToString().Substring(0, sb.Length - 1);
        }

        /// <summary>
        /// 为 DbCommand 添加参数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="fms"></param>
        protected void InitCommands(IDbCommand cmd, FieldMap[] fms)
        {
            // A null array adds no parameters.
            if (fms != null)
            {
                for (int i = 0; i < fms.Length; i++)
                {
                    InitCommands(cmd, fms[i]);
                }
            }
        }

        /// <summary>
        /// 为 DbCommand 添加参数
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="fm"></param>
        protected void InitCommands(IDbCommand cmd, FieldMap fm)
        {
            string dataType = fm.DataType;
            object objRealValue = fm.GetFieldValue(mdataObject);
            // A null field value is bound as DBNull.Value, so the branches below see DBNull
            // instead of null.
            if (null == objRealValue) objRealValue = DBNull.Value;

            IDbDataParameter cmdParameter = cmd.CreateParameter();

            // Must match the placeholder text built by GetPlanceHolders and
            // GetColumnNameAndPlanceHolders.
            cmdParameter.ParameterName = "@" + fm.ColumnName;

            if (Const.STRING.Equals(dataType))
            {
                cmdParameter.DbType = DbType.String;
                cmdParameter.Size = fm.MaxLength;
                cmdParameter.Value = objRealValue;
            }
            else if (Const.BOOL.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Byte;
                // Only a value whose ToString is exactly True becomes 1; False and DBNull, whose
                // ToString is empty, become 0.
                cmdParameter.Value = (objRealValue.ToString().Equals("True") ? 1 : 0);
            }
            else if (Const.NUMERIC.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Double;
                cmdParameter.Value = objRealValue;
            }
            else if (Const.INTEGER.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Int32;
                cmdParameter.Value = objRealValue;
            }
            else if (Const.DATETIME.Equals(dataType))
            {
                cmdParameter.DbType = DbType.DateTime;
                cmdParameter.Value = objRealValue == null ? (object)(Convert.ToDateTime(objRealValue)) : objRealValue;
            }
            else if (Const.DATE.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Date;
                // Date and time values are sent as formatted strings while the DbType stays Date
                // or Time, and DBNull passes through unchanged.
                cmdParameter.Value = objRealValue is DBNull ? objRealValue : Convert.ToDateTime(objRealValue).ToString("yyyy-MM-dd");
            }
            else if (Const.TIME.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Time;
                cmdParameter.Value = objRealValue is DBNull ? objRealValue : Convert.ToDateTime(objRealValue).ToString("HH:mm:ss");
            }
            else if (Const.BINARY.Equals(dataType))
            {
                cmdParameter.DbType = DbType.Binary;
                // A non-null value that is not a byte array throws InvalidCastException.
                cmdParameter.Value = objRealValue is DBNull ? objRealValue : (Byte[])objRealValue;
            }
            else
            {
                // Types not listed are sent as strings sized by MaxLength, like the string branch.
                cmdParameter.DbType = DbType.String;
                cmdParameter.Size = fm.MaxLength;
                cmdParameter.Value = objRealValue;
            }
            cmd.Parameters.Add(cmdParameter);

            // Logs each column with the value actually bound; a null field logs the empty text of
            // DBNull after the bar.
            Log.WriteDebug(fm.ColumnName + " | " + (objRealValue == null ? " NULL" : objRealValue.ToString()));
        }
        #endregion

        #region 各SQL语句的生成
        /// <summary>
        /// 根据字段名从数据库读取自动编号的值
        /// </summary>
        /// <param name="fm"></param>
        /// <returns></returns>
        public string GetAutoCoding(FieldMap fm)
        {
            // Returns the sequence name stored in the mapping, not a generated number. Fields
            // without auto-coding, or with a null or blank sequence name, throw.
            if (!fm.AutoCoding || fm.AutoCodingSeq == null || fm.AutoCodingSeq.Trim() == "") 
                throw new Exception("该字段不是自动编号字段");

            return fm.AutoCodingSeq;
        }

        public string GetIsExist()
        {
            StringBuilder sb = new StringBuilder();
            // Counts rows whose key columns equal the bound object's key values; a count above
            // zero means the row exists.
            sb.Append(" SELECT COUNT(*) FROM ");
            sb.Append(mORMap.TableMap.TableName);
            sb.Append(" ");
            sb.Append(GetKeyWhere());

            return sb.ToString();
        }

        /// <summary>
        /// 生成 判断是否存在某行的字段
        /// </summary>
        /// <param name="strColumnName">字段名称</param>
        /// <returns>数据库语句</returns>
        public string GetIsExist(string strColumnName)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("SELECT COUNT(*) FROM ");
            sb.Append(mORMap.TableMap.TableName);
            sb.Append(" ");
            // The condition uses one named column and its value in the bound object.
            sb.Append(GetWhere(GetFieldMap(strColumnName)));

            return sb.ToString();
        }

        /// <summary>
        /// 生成 判断是否存在某行的字段
        /// </summary>
        /// <param name="strColumnNames">字段名称列表</param>
        /// <returns>数据库语句</returns>
        public string GetIsExist(params string[] strColumnNames)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" SELECT COUNT(*) FROM ");
            sb.Append(mORMap.TableMap.TableName);
            sb.Append(" ");
            // A single string argument binds to the overload above; this one takes an array or
            // several names, all compared by equality and joined with AND.
            sb.Append(GetWhere(NamesToFieldMaps(strColumnNames)));

            return sb.ToString();
        }


        /// <summary>
        /// 生成 SELECT COUNT 语句
        /// </summary>
        /// <returns>返回记数的SQL</returns>
        public string GetCount()
        {
            return "SELECT COUNT(*) FROM " + mORMap.TableMap.TableName;
        }

        /// <summary>
        /// 根据指定的字段生成 SELECT COUNT 语句
        /// </summary>
        /// <param name="strWhereColumnNames">查询的条件的字段名称数组</param>
        /// <returns>返回记数的SQL</returns>
        public string GetCount(string[] strWhereColumnNames)
        {
            FieldMap[] fms = NamesToFieldMaps(strWhereColumnNames);

            // Each where column is compared with its value in the bound object.
            return  " SELECT COUNT(*) FROM " + mORMap.TableMap.TableName + " " + GetWhere(fms);
        }

        /// <summary>
        /// 只根据指定的字段生成 SELECT COUNT 语句
        /// </summary>
        /// <param name="strWhereColumnName">查询的条件的字段名称</param>
        /// <returns>返回记数的SQL</returns>
        public string GetCount(string strWhereColumnName)
        {
            return GetCount(new string[] { strWhereColumnName });
        }

        /// <summary>
        /// 只根据指定的条件描所列出的字段生成 SELECT COUNT 语句
        /// </summary>
        /// <param name="describes">条件描述</param>
        /// <returns></returns>
        public string GetCount(SqlDescribe[] describes)
        {
            return " SELECT COUNT(*) FROM " + mORMap.TableMap.TableName + " " + GetWhere(describes);
        }

        /// <summary>
        /// 根据指定的查询语句生成返回记录条数的SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <returns>返回记数的SQL</returns>
        public virtual string GetCountBySql(string strSql)
        {
            int orderColumn;
            int topRows;
            int overCol;
            int fromCol;

            // Only a match after position 0 counts, since the test below is greater than zero; the
            // search is case-insensitive.
            orderColumn = strSql.IndexOf("Order By ", StringComparison.CurrentCultureIgnoreCase);

            //有排序子句
            if (orderColumn > 0)
            {
                topRows = strSql.IndexOf(" top ", StringComparison.CurrentCultureIgnoreCase);
                if (topRows > 0)
                {
                    // With TOP, the ordering decides which rows are returned, so the whole query
                    // is kept and wrapped as derived table A.
                    return " SELECT COUNT(*) FROM (" + strSql + ") AS A";
                }
                else
                {
                    overCol = strSql.IndexOf(" over", StringComparison.CurrentCultureIgnoreCase);
                    if (overCol > 0)
                    {
                        // With an OVER clause, the query is also kept whole inside the derived
                        // table.
                        return " SELECT COUNT(*) FROM (" + strSql + ") AS A";
                    }
                    else
                    {
                        // Finds the first From, case-insensitive; the select list before it is
                        // dropped.
                        fromCol = strSql.IndexOf("From", StringComparison.CurrentCultureIgnoreCase);
                        if (fromCol > 0 && orderColumn > fromCol)
                        {
                            // Keeps the text from FROM up to ORDER BY, so "SELECT ID, NAME FROM T
                            // WHERE X=1 ORDER BY NAME" becomes " SELECT COUNT(*) FROM T WHERE X=1
                            // ".
                            return " SELECT COUNT(*) " + strSql.Substring(fromCol, orderColumn - fromCol);
                        }
                        else
                        {
                            // Reached when no From is found, or when ORDER BY comes before it.
                            throw new Exception("无效的Sql语句：" + strSql);
                        }
                    }
                }
            }
            // Without ORDER BY, the query is wrapped unchanged, e.g. SELECT COUNT(*) FROM (SELECT
            // * FROM T) AS A.
            return " SELECT COUNT(*) FROM (" + strSql + ") AS A";
        }

        /// <summary>
        /// 将最后添加的数据的时间戳取到
        /// </summary>
        /// <returns>返回查询最后时间戳的SQL</returns>
        public string GetLastTimeStamp()
        {
            // Reads the largest value of the TS column in the mapped table.
            return "SELECT MAX(TS) FROM " + mORMap.TableMap.TableName;            
        }

        /// <summary>
        /// 以指定的 SQL 语句为输入，将最后添加的数据的时间戳取到
        /// </summary>
        /// <param name="strSql">输入的 SQL 语句</param>
        /// <returns>返回查询最后时间戳的SQL</returns>
        public string GetLastTimeStamp(string strSql)
        {
            // A text check only: any asterisk, or the letters TS anywhere in the query in any
            // case, lets it through.
            if (strSql.IndexOf('*') < 0 && strSql.IndexOf("TS", StringComparison.CurrentCultureIgnoreCase) < 0)
                throw new Exception("SQL 中没有时间戳字段！");

            // Reads TS through the derived table alias A, so the inner query must expose a column
            // of that name.
            return "SELECT MAX(A.TS) FROM (" + strSql + ") AS A";
        }

        /// <summary>
        /// 生成 SELECT 全表 语句
        /// </summary>
        /// <returns>数据库语句</returns>
        public string GetSelectAll()
        {
            // Lists every mapped column explicitly and has no WHERE clause.
            return " SELECT " + GetColumnNames() + " FROM " + mORMap.TableMap.TableName;
        }

        /// <summary>
        /// 生成 SELECT 语句
        /// </summary>
        /// <returns>数据库语句</returns>
        public string GetSelect()
        {
            // Loads the row whose key values match the bound object.
            return "SELECT " + GetColumnNames() + " FROM " + mORMap.TableMap.TableName + " " + GetKeyWhere();
        }

        /// <summary>
        /// 生成SELECT语句
        /// </summary>
        /// <param name="strColumnName">数据库表列名</param>
        /// <returns>返回SQL字符串</returns>
        public string GetSelect(string strColumnName)
        {
            return GetSelect(new string[] { strColumnName });
        }

        /// <summary>
        /// 生成SELECT语句
        /// </summary>
        /// <param name="strColumnNames">数据库表列名数组</param>
        /// <returns>返回SQL字符串</returns>
        public string GetSelect(params string[] strColumnNames)
        {
            FieldMap[] fms = NamesToFieldMaps(strColumnNames);

            // The column list comes from the given names, while the row is still chosen by the
            // bound object's key.
            return "SELECT " + GetColumnNames(fms) + " FROM " + mORMap.TableMap.TableName + " " + GetKeyWhere();
        }

        /// <summary>
        /// 根据指定的字段生成 SELECT 语句
        /// </summary>		
        /// <param name="strColumnNames">要查询的数据库表列名数组</param>
        /// <param name="strWhereColumnNames">查询的条件的字段名称数组</param>
        /// <returns>返回SQL字符串</returns>
        public string GetSelect(string[] strColumnNames, string[] strWhereColumnNames)
        {
            // Where names are required: an empty array makes GetWhere throw, and a null one throws
            // in NamesToFieldMaps at Length.
            FieldMap[] fmsWhere = NamesToFieldMaps(strWhereColumnNames);
            //fields为null代表 Select *
            if (strColumnNames == null || strColumnNames.Length == 0)
            {
                // A null or empty column list selects all columns with *.
                return " SELECT * FROM " + mORMap.TableMap.TableName + " " + GetWhere(fmsWhere);
            }
            else
            {
                FieldMap[] fms = NamesToFieldMaps(strColumnNames);
                return " SELECT " + GetColumnNames(fms) + " FROM " + mORMap.TableMap.TableName + " " + GetWhere(fmsWhere);
            }
        }

        /// <summary>
        /// 只根据指定的字段生成 SELECT 语句
        /// </summary>
        /// <param name="strColumnName">要查询的数据库表列名</param>
        /// <param name="strWhereColumnName">查询的条件的字段名称</param>
        /// <returns>返回SQL字符串</returns>
        public string GetSelect(string strColumnName, string strWhereColumnName)
        {
            // A null or empty column name is passed on as null, which the overload turns into
            // SELECT *.
            return GetSelect(string.IsNullOrEmpty(strColumnName) ? null : new string[] { strColumnName }, new string[] { strWhereColumnName });
        }

        /// <summary>
        /// 只根据指定的条件描所列出的字段生成 SELECT 语句
        /// </summary>
        /// <param name="describes">条件描述</param>
        /// <returns></returns>
        public string GetSelect(params SqlDescribe[] describes)
        {
            // Each describe is translated by SqlTranslateOp and joined with AND; an empty set
            // throws in GetWhere.
            return " SELECT * FROM " + mORMap.TableMap.TableName + " " + GetWhere(describes);
        }

        /// <summary>
        /// 生成 DELETE 语句
        /// </summary>
        /// <returns>返回SQL字符串</returns>
        public string GetDelete()
        {
            // Deletes only the row whose key values match the bound object.
            return "DELETE FROM " + mORMap.TableMap.TableName + " " + GetKeyWhere();
        }

        /// <summary>
        /// 生成 删表 语句
        /// </summary>
        /// <returns>返回SQL字符串</returns>
        public string GetDeleteAll()
        {
            // Has no WHERE clause, so every row in the mapped table is removed.
            return "DELETE FROM " + mORMap.TableMap.TableName;
        }

        /// <summary>
        /// 生成 INSERT 语句
        /// </summary>
        /// <returns>返回SQL字符串</returns>
        public IDbCommand GetInsert(IDbCommand cmd)
        {
            FieldMap[] fms = mORMap.GetFieldMaps();
            // The column list and the placeholders come from the same fms array, so each column
            // lines up with its placeholder. Fields ID and NAME give "INSERT INTO T ( ID, NAME)
            // VALUES (  @ID, @NAME )".
            string strSql = " INSERT INTO " + mORMap.TableMap.TableName + " (" + GetColumnNames(fms) + ") VALUES ( " + GetPlanceHolders(fms) + " ) ";

            Log.WriteDebug(strSql);
            cmd.CommandText = strSql;
            // Binds one parameter per placeholder, adding to the command's existing parameter
            // collection, which is not cleared here.
            InitCommands(cmd, fms);
            cmd.CommandTimeout = Const.COMMOND_TIME_OUT;
            cmd.CommandType = CommandType.Text;
            // Returns the same command object the caller passed in, ready for the caller to
            // execute.
            return cmd;
        }

        /// <summary>
        /// 生成 UPDATE 语句
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public IDbCommand GetUpdate(IDbCommand cmd)
        {
            FieldMap[] fms = mORMap.GetFieldMaps();
            // SET covers every mapped field, key fields included, through parameters, while the
            // WHERE clause embeds the key values as literals from the same bound object.
            string strSql = "UPDATE " + mORMap.TableMap.TableName + " SET " + GetColumnNameAndPlanceHolders(fms) + " " + GetKeyWhere();

            Log.WriteDebug(strSql);
            cmd.CommandText = strSql;
            InitCommands(cmd, fms);

            cmd.CommandTimeout = Const.COMMOND_TIME_OUT;
            cmd.CommandType = CommandType.Text;

            return cmd;
        }

        /// <summary>
        /// 生成 UPDATE 语句
        /// </summary>
        /// <param name="strFieldName"></param>
        /// <returns></returns>
        public IDbCommand GetUpdate(IDbCommand cmd, string strFieldName)
        {
            FieldMap fm = GetFieldMap(strFieldName);

            // No separator is needed before GetKeyWhere, because its result begins with " WHERE ".
            string strSql = "UPDATE " + mORMap.TableMap.TableName + " SET " + fm.ColumnName + " = @" + fm.ColumnName + GetKeyWhere();

            Log.WriteDebug(strSql);
            cmd.CommandText = strSql;
            InitCommands(cmd, new FieldMap[] { fm });

            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = Const.COMMOND_TIME_OUT;

            return cmd;
        }

        /// <summary>
        /// 生成 UPDATE 语句
        /// 数据范围：指定的列
        /// </summary>
        /// <param name="strColumnNames">字段名称</param>
        /// <returns>返回SQL字符串</returns>
        public IDbCommand GetUpdate(IDbCommand cmd, string[] strColumnNames)
        {
            FieldMap[] fms = NamesToFieldMaps(strColumnNames);

            // Only the named columns are set, while the key clause still covers every key field.
            string strSql = "UPDATE " + mORMap.TableMap.TableName + " SET " + GetColumnNameAndPlanceHolders(fms) + " " + GetKeyWhere();
            Log.WriteDebug(strSql);
            cmd.CommandText = strSql;
            InitCommands(cmd, fms);

            cmd.CommandTimeout = Const.COMMOND_TIME_OUT;
            cmd.CommandType = CommandType.Text;
            return cmd;
        }


        /// <summary>
        /// 根据指定的查询语句生成返回分页数据SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <param name="strOrderFields">排序字段（如：NAME DESC, ID ASC）</param>
        /// <param name="currPage">当前页（如：1）</param>
        /// <param name="rowsPerPage">每页行数（如：10）</param>
        /// <returns>返回分页数据的SQL</returns>
        public virtual string GetPage(string strSql, string strOrderFields, int currPage, int rowsPerPage)
        {
            // Ordering must come only through strOrderFields; any order by text in the query, in
            // any case, is refused.
            if (strSql.IndexOf("order by", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                throw (new Exception("分页语句中不允许出现 ORDER BY 字句"));
            }
            if (string.IsNullOrEmpty(strOrderFields))
            {
                throw (new Exception("必须提供分页的排序字段（如：NAME DESC, ID ASC）"));
            }

            // Rows are numbered from 1: page 3 with 10 rows per page gives r1 = 21 and r2 = 30,
            // and page 1 gives rows 1 to 10.
            int r1 = (currPage - 1) * rowsPerPage + 1;
            int r2 = r1 + rowsPerPage - 1;
            // The input query becomes derived table a, ROW_NUMBER over strOrderFields numbers its
            // rows, and the outer query keeps rownumber between r1 and r2 inclusive. The rownumber
            // column appears in the result.
            strSql = "select * from (" +
                     " select row_number() over(order by " + strOrderFields + ") as rownumber," +
                     "a.* from (" + strSql + ") as a ) as b where rownumber between " + r1 + " and " + r2 + "";

            return strSql;
        }
        #endregion
    }

    /// <summary>
    /// SqlHelper 的子类
    /// </summary>
    public class SybaseSqlHelper : SqlHelper
    {
        public SybaseSqlHelper() { }

        /// <summary>
        /// 根据指定的查询语句生成返回记录条数的SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <returns>返回记数的SQL</returns>
        public override string GetCountBySql(string strSql)
        {
            // Keeps the base counting logic unchanged.
            return base.GetCountBySql(strSql);
        }


        /// <summary>
        /// 根据指定的查询语句生成返回分页数据SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <param name="strOrderFields">排序字段（如：NAME DESC, ID ASC）</param>
        /// <param name="currPage">当前页（如：1）</param>
        /// <param name="rowsPerPage">每页行数（如：10）</param>
        /// <returns>返回分页数据的SQL</returns>
        public override string GetPage(string strSql, string strOrderFields, int currPage, int rowsPerPage)
        {
            // Keeps the base ROW_NUMBER paging unchanged.
            return base.GetPage(strSql, strOrderFields, currPage, rowsPerPage);

        }
    }

    /// <summary>
    /// SqlHelper 的子类
    /// </summary>
    public class OracleSqlHelper : SqlHelper
    {
        public OracleSqlHelper() { }

        /// <summary>
        /// 根据指定的查询语句生成返回记录条数的SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <returns>返回记数的SQL</returns>
        public override string GetCountBySql(string strSql)
        {
            // Keeps the base counting logic unchanged.
            return base.GetCountBySql(strSql);

        }

        /// <summary>
        /// 根据指定的查询语句生成返回分页数据SQL
        /// </summary>
        /// <param name="strSql">指定的查询语句</param>
        /// <param name="strOrderFields">排序字段（如：NAME DESC, ID ASC）</param>
        /// <param name="currPage">当前页（如：1）</param>
        /// <param name="rowsPerPage">每页行数（如：10）</param>
        /// <returns>返回分页数据的SQL</returns>
        public override string GetPage(string strSql, string strOrderFields, int currPage, int rowsPerPage)
        {
            // Keeps the base ROW_NUMBER paging unchanged.
            return base.GetPage(strSql, strOrderFields, currPage, rowsPerPage);
        }
    }
}
