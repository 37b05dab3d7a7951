/*
 * Loads SmsLoged rows whose balancedate lies between two bounds, both inclusive under SQL BETWEEN.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cache.Cache]
    public class SmsLogedEx : SmsLoged<SmsLogedEx>
    {
        public SmsLogedEx()
        {
        }

        private static string SqlText(string value)
        {
            // Doubling quotes keeps a bound such as it's inside its literal as it''s. A null value
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }
        
        public SmsLogedEx[] LoadSended(string start,string end)
        {
            string sql = "select * from SmsLoged where balancedate between '"+SqlText(start)+"' and '"+SqlText(end)+"'";
            return LoadBySql(sql);
        }
    }
}
