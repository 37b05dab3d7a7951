/*
 * Adds three stock queries to the kept-beer entity. Each joins a date condition with IsStocked
 * equal to false through LoadByDescribe and returns the matching rows as an array.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [CacheAttribute]
    public class OpKeepBeerEx : OpKeepBeer<OpKeepBeerEx>
    {
        public OpKeepBeerEx()
            : base()
        { }

        /// <summary>
        /// The caller supplies both bounds here, while the two methods below measure from today's
        /// date.
        /// </summary>
        public OpKeepBeerEx[] KeepBeer_GetAll(DateTime start, DateTime end)
        {
            var param = new SqlDescribe("KeepDate", CompareOperator.Between, start, end);
            var param1 = new SqlDescribe("IsStocked", CompareOperator.Equal, false);
            return this.LoadByDescribe(param, param1);
        }

        public OpKeepBeerEx[] KeepBeer_GetAllExpiring(int dates)
        {
            // The window starts at today's midnight. With dates = 7 it covers today through seven
            // days later.
            var param = new SqlDescribe("ExpireDate", CompareOperator.Between,
                new object[] { DateTime.Now.Date, DateTime.Now.Date.AddDays(dates) });
            var param1 = new SqlDescribe("IsStocked", CompareOperator.Equal, false);
            return this.LoadByDescribe(param, param1);
        }

        public OpKeepBeerEx[] KeepBeer_GetAllExpired()
        {
            // Only rows whose ExpireDate is before today's midnight match, so a record expiring
            // during today is not returned here.
            var param = new SqlDescribe("ExpireDate", CompareOperator.Less, DateTime.Now.Date);
            var param1 = new SqlDescribe("IsStocked", CompareOperator.Equal, false);
            return this.LoadByDescribe(param, param1);
        }
    }
}
