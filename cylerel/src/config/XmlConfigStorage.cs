/*
 * Implements configuration storage over the application's appSettings section. Load returns one
 * entry or all entries as NameValueItem, turning a missing value into an empty string and any
 * exception into null. Save writes through the AppSettings collection and discards any exception.
 * Keys are plain appSettings names with no config-type prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;

namespace cylerel.config
{
    public class XmlConfigStorage : ConfigStorage
    {
        public XmlConfigStorage(string strConfigType)
            : base(strConfigType)
        {
        }

        #region IConfigStorage 成员

        public override NameValueItem Load(string name)
        {
            try
            {
                string value = ConfigurationSettings.AppSettings[name];

                // A missing key gives an item with an empty value rather than null, and
                // CacheConfig treats an empty value as unset.
                if (null == value)
                    return new NameValueItem(name, "");

                // Found values use the three-argument NameValueItem constructor with an empty
                // third argument.
                return new NameValueItem(name, value, ""); 
            }
            catch (Exception)
            {
                return null;
            }
        }


        public override NameValueItem[] Load()
        {
            try
            {
                NameValueCollection nvc = ConfigurationSettings.AppSettings;
                // The array is sized to the collection count and filled by index, so item i pairs
                // Keys[i] with the value at index i.
                NameValueItem[] items = new NameValueItem[nvc.Count];

                for (int i = 0; i < nvc.Count; i++)
                {
                    string value = nvc[i];
                    
                    if (null == value)
                        items[i] = new NameValueItem(nvc.Keys[i], "");
                    else
                        items[i] = new NameValueItem(nvc.Keys[i], value , "");
                }
                return items;
            }
            catch (Exception)
            {
                return null;
            }
        }


        public override void Save(NameValueItem item)
        {
            try
            {
                NameValueCollection nvc = ConfigurationSettings.AppSettings;
                //可能会引起出错
                nvc.Remove(item.Name);
                nvc.Add(item.Name, item.Value);
                return;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Saves the items one at a time. Save(item) swallows a failure on any item and the loop
        /// goes on, but a null array throws here.
        /// </summary>
        public override void Save(NameValueItem[] items)
        {
            foreach (NameValueItem item in items)
            {
                this.Save(item);
            }
        }
 
        #endregion
    }
}
