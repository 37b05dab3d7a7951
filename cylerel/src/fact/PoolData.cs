using cylerel.excep;

namespace cylerel.fact
{
    /// <summary>
    /// 对象池中的数据
    /// </summary>
    public class PoolData
    {
        /// <summary>
        /// 存在池中的对象
        /// </summary>
        public object obj;
        /// <summary>
        /// Starts false, so a new entry is not marked in use.
        /// </summary>
        public  bool InUse = false;
        /// <summary>
        /// 数据池对象,
        /// </summary>
        public PoolData()
        {
        }
    }
}
