/*
 * Declares two domain object layers with empty bodies. WorkFlowDomainObject extends DomainObject
 * and implements IWorkFlow. MasterDetailDomainObject builds on it and, for IMasterDetail, adds a
 * settable reference to its master DomainObject.
 */
using System.Data.Common;
using cylerel.common;

namespace cylerel.bll
{
    #region --- 工作流 ---
    public class WorkFlowDomainObject : DomainObject, IWorkFlow
    {
        #region --- 构造函数 ---
        public WorkFlowDomainObject()
        {

        }
        #endregion
    }
    #endregion

    #region --- 主从业务对象 ---
    public class MasterDetailDomainObject : WorkFlowDomainObject, IMasterDetail
    {
        #region --- 构造函数 ---
        public MasterDetailDomainObject()
        {

        }
        #endregion

        #region --- 实现 IMasterDetail ---
        /// <summary>
        /// 主领域对象引用
        /// </summary>
        public DomainObject DomainObject { get; set; }
        #endregion
    }
    #endregion
}
