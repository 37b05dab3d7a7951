namespace cylerel.dal
{
    #region 数据类型定义
    /// <summary>
    /// Single-letter type codes used for field mapping, plus record-state codes for add, edit and
    /// delete.
    /// </summary>
    public class Const
    {
        //字符串类型  
        public static string STRING = "S";
        //逻辑类型  
        public static string BOOL = "B";
        //时间戳类型  
        public static string DATETIME = "DT";
        //日期类型  
        public static string DATE = "D";
        //时间类型  
        public static string TIME = "T";
        //整数类型  
        public static string INTEGER = "I";
        //数值类型  
        public static string NUMERIC = "N";
        //二进制类型  
        public static string BINARY = "R";
        //其他  
        public static string OTHER = "O";

        //在框架内使用的常量  
        /// <summary>  
        /// 增加记录  
        /// </summary>  
        public static int RECORD_ADD = 1;
        /// <summary>  
        /// 编辑记录  
        /// </summary>  
        public static int RECORD_EDIT = 2;
        /// <summary>  
        /// 删除记录  
        /// </summary>  
        public static int RECORD_DELETE = 3;

        /// <summary>
        /// Command timeout for database calls, in seconds.
        /// </summary>
        public static int COMMOND_TIME_OUT = 120;
    }
    #endregion

}
