/*
 * Closes the generic SmsReceived type with itself, adding only a default constructor and the cache
 * attribute.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    [Serializable()]
    [cylerel.cache.Cache()]
    public class SmsReceivedEx : SmsReceived<SmsReceivedEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SmsReceivedEx()
        {
        }
    }
}
