/*
 * Passes every item while category filtering is disabled; otherwise it keeps only items whose
 * trimmed category exactly equals the configured FilterCategory.
 */
using System;
using cylerel.config;

namespace cylerel.log
{
    /// <summary>
    /// 按日志记录分类进行过滤。
    /// </summary>
    public class CategoryFilter : ILogFilter
    {
        #region ILogFilter 成员

        public bool NeedLog(LogItem logItem)
        {
            if (!cylerel.config.ConfigFactory.LogConfig.EnableCategoryFilter)
                return true;//没启用过滤功能

            return logItem.Category.Trim() == cylerel.config.ConfigFactory.LogConfig.FilterCategory;
        }

        #endregion
    }
}
