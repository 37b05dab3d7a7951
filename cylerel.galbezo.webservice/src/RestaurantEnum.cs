using System.Web;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 餐厅管理系统中所用枚举类
    /// </summary>
    public enum EnumRights
    {
        /// <summary>
        /// 记账和签单
        /// </summary>
       记账和签单=1001,
       /// <summary>
       /// 修改最低消
       /// </summary>
       修改最低消 = 1003,
       /// <summary>
       /// 换单
       /// </summary>
       换单 = 1004,
       /// <summary>
       /// 开房后修改订房人
       /// </summary>
       开房后修改订房人 = 1005,
       /// <summary>
       /// 取消单
       /// </summary>
       取消单 = 1006,
       /// <summary>
       /// 赠送
       /// </summary>
       赠送 = 1007,
       /// <summary>
       /// 打折
       /// </summary>
       打折 = 1009,
       /// <summary>
       /// 免最低消
       /// </summary>
       免最低消 = 1015,
       /// <summary>
       /// 免服务费
       /// </summary>
       免服务费 = 1016,
       /// <summary>
       /// 全单折
       /// </summary>
       全单折 = 1020,
       /// <summary>
       /// 抹零
       /// </summary>
       抹零 = 1025,
       /// <summary>
       /// 落单改赠送
       /// </summary>
       落单改赠送 = 1030,
       /// <summary>
       /// 赠送其它房台
       /// </summary>
       赠送其它房台 = 1035,
       /// <summary>
       /// 超出房台比例
       /// </summary>
       超出房台比例 = 1036,
       /// <summary>
       /// 超出房台物品数量
       /// </summary>
       超出房台物品数量 = 1037,
       /// <summary>
       /// 超出房台起步消费额
       /// </summary>
       超出房台起步消费额 = 1038,
       /// <summary>
       /// 会员赠送
       /// </summary>
       会员赠送 = 1039,
       /// <summary>
       /// 存酒
       /// </summary>
       存酒 = 1040,
       /// <summary>
       /// 取酒
       /// </summary>
       取酒 = 1041,
       /// <summary>
       /// 积分兑换
       /// </summary>
       积分兑换 = 1042,
       /// <summary>
       /// 重印出品单
       /// </summary>
       重印出品单 = 1043,
       /// <summary>
       /// 回收酒
       /// </summary>
       回收酒 = 1044,
       /// <summary>
       /// 出库
       /// </summary>
       出库=1081,
       /// <summary>
       /// 会员手动扣款
       /// </summary>
       会员手动扣款=1091
    }

    /// <summary>
    /// 房台状态
    /// </summary>
    public enum EnumRoomState
    {
        /// <summary>
        /// The states start at 1, so the default value 0 is not a defined room state.
        /// </summary>
        空房 = 1,
        订房 = 2,
        带位 = 3,
        开房 = 4,
        消费 = 5,
        打单 = 6,
        收银 = 7,
        坏房 = 8,
        /// <summary>
        /// 已收银，继续消费时另开新单
        /// </summary>
        续单 = 9,
    }

    /// <summary>
    /// 结账方式
    /// </summary>
    public enum EnumCheckOutMode
    {
        后结,
        点单即出品,
        先收银后出品
    }

    /// <summary>
    /// 落单明细状态
    /// </summary>
    public enum EnumOrderStatus
    {
        已落单,
        已出单
    }

    /// <summary>
    /// 房台价格方案（rmRoom.PriceScheme）
    /// </summary>
    public enum GoodsHallVisibleType
    {
        大厅类型 = 0,
        包房类型 = 1,
        会员类型 = 2
    }
}
