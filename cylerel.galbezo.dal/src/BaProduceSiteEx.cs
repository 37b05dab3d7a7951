/*
 * Closes the generic produce-site type on itself and adds a Store reference loaded lazily from
 * StoreID.
 */
namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 出品点
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
    public class BaProduceSiteEx : BaProduceSite<BaProduceSiteEx>
    {
        #region 构建函数
        /// <summary>
        /// 出品点
        /// </summary>
        public BaProduceSiteEx()
        {
        }
        #endregion

        #region 从属对象
        /// <summary>
        /// 仓库
        /// </summary>
        private StStoreEx _Store;
        /// <summary>
        /// 仓库
        /// </summary>
        public StStoreEx Store
        {
            get
            {
                // Loads once: a null or 0 StoreID yields null; StoreID 5 loads store 5 and keeps
                // it, so later StoreID changes don't reset it.
                if (_Store == null && _StoreID.HasValue && this._StoreID.Value != 0 )
                {
                    _Store = new StStoreEx();
                    _Store.ID = _StoreID.Value;
                    _Store.Load();
                }
                return _Store;
            }
            set { }
        }
        #endregion
    }
}
