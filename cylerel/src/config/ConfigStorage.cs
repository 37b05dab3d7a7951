/*
 * Abstract base for configuration storage: it keeps the config type name given at construction and
 * leaves loading and saving name/value items to subclasses such as XmlConfigStorage.
 */
namespace cylerel.config
{
    /// <summary>
    /// 抽象配置信息存储
    /// </summary>
    public abstract class ConfigStorage : IConfigStorage 
    {
        protected string mstrConfigType;

        public ConfigStorage(string strConfigType)
        {
            mstrConfigType = strConfigType;
        }
        #region IConfigStorage 成员

        public abstract NameValueItem Load(string name);

        public abstract NameValueItem[] Load();

        public abstract void Save(NameValueItem item);

        public abstract void Save(NameValueItem[] items);

        #endregion
    }
}
