namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 卡角色
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
    public class MbCardTypeEx : MbCardType<MbCardTypeEx>
    {
        #region 构建函数
        /// <summary>
        /// 卡角色
        /// </summary>
        public MbCardTypeEx()
        {
        }
        #endregion
    }
}
