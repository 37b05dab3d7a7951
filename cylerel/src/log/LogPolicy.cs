/*
 * Decides which log filters and storages apply, reading the LogConfig switches anew on every
 * property read. Filters are added in the order priority, severity, category; storages in the
 * order text, SQL, console. Each read builds new filter and storage objects. The virtual storage
 * getters let a subclass supply other instances.
 */
using System.Collections.Generic;
using cylerel.config;

namespace cylerel.log
{
    public class LogPolicy
    {
        public List<ILogFilter> LogFilters
        {
            get
            {
                // Capacity 2 is only a starting size; the list grows to hold all three filters
                // when all are enabled.
                List<ILogFilter> filters = new List<ILogFilter>(2);

                if (ConfigFactory.LogConfig.EnablePriorityFilter)
                    filters.Add(new PriorityFilter());

                if (ConfigFactory.LogConfig.EnableSeverityFilter)
                    filters.Add(new SeverityFilter());

                if (ConfigFactory.LogConfig.EnableCategoryFilter)
                    filters.Add(new CategoryFilter());

                return filters;
            }
        }

        public List<ILogStorage> LogStorages
        {
            get
            {
                List<ILogStorage> storages = new List<ILogStorage>(5);

                if (ConfigFactory.LogConfig.EnableTxtStorage)
                    storages.Add(TxtLogStorage);

                if (ConfigFactory.LogConfig.EnableSqlStorage)
                    storages.Add(SqlLogStorage);

                if (ConfigFactory.LogConfig.EnableConsoleStorage)
                    storages.Add(ConsoleLogStorage);

                return storages;
            }
        }
        protected virtual SqlLogStorage SqlLogStorage { get { return new SqlLogStorage(); } }
        protected virtual TxtLogStorage TxtLogStorage { get { return new TxtLogStorage(); } }
        protected virtual ConsoleLogStorage ConsoleLogStorage { get { return new ConsoleLogStorage(); } }
    }
}
