namespace FenlaRa.InnerData
{
    /// <summary>
    /// Trade-type constants and a channel mapper. The constants are not the codes that
    /// PosProc.General dispatches on.
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 交易类型：销售
        /// </summary>
        public const string TRADETYPE_SALE = "SALE";

        /// <summary>
        /// 交易类型：查询订单
        /// </summary>
        public const string TRADETYPE_QUERY = "SALEQUERY";

        /// <summary>
        /// 交易类型：退款
        /// </summary>
        public const string TRADETYPE_REFUND = "REFUND";
        /// <summary>
        /// 交易类型：退款查询
        /// </summary>
        public const string TRADETYPE_REFUNDQUERY = "REFUNDQUERY";
        /// <summary>
        /// 获取支付类型
        /// </summary>
        /// <param name="channelType"></param>
        /// <returns></returns>
        public static string GetChannelType(ChannelType channelType)
        {
            // Maps a payment channel to the string code used outward. Any enum value not listed
            // falls through to an empty string rather than an error.
            switch (channelType)
            {
                case ChannelType.CT_BANK:
                    return "BANK";
                case ChannelType.CT_WX:
                    return "WECHAT";
                case ChannelType.CT_ZFB:
                    return "ALIPAY";
                case ChannelType.CT_OTHERS:
                    return "OTHER";
            }
            return "";
        }
    }

    /// <summary>
    /// 内部接口请求参数
    /// </summary>
    public class P_Innner_Request
    {
        /// <summary>
        /// 接口号
        /// </summary>
        private string interfaceId;
        /// <summary>
        /// 交易类型
        /// </summary>
        private string tradeType;
        /// <summary>
        /// 收款机号
        /// </summary>
        private string sktno;
        /// <summary>
        /// 交易流水号
        /// </summary>
        private string jlbh;
        /// <summary>
        /// 商户门店标部
        /// </summary>
        private string storeId;
        /// <summary>
        /// 业务数据
        /// </summary>
        private object data;

        /// <summary>
        /// 接口号 1 支付 2 查询 3 退款 4 退款查询
        /// </summary>
        public string InterfaceId
        {
            get { return interfaceId; }
            set { interfaceId = value; }
        }
        /// <summary>
        /// 交易类型：见内部接口定义文档
        /// </summary>
        public string TradeType
        {
            get { return tradeType; }
            set { tradeType = value; }
        }
        /// <summary>
        /// 收款机号
        /// </summary>
        public string Sktno
        {
            get { return sktno; }
            set { sktno = value; }
        }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string Jlbh
        {
            get { return jlbh; }
            set { jlbh = value; }
        }
        /// <summary>
        /// 业务数据
        /// </summary>
        public object Data
        {
            get { return data; }
            set { data = value; }
        }
        /// <summary>
        /// 商户门店标部
        /// </summary>
        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }
    }
    /// <summary>
    /// 内部接口响应参数
    /// </summary>
    public class R_Innner_Resp
    {
        /// <summary>
        /// 返回码
        /// </summary>
        private string returnCode;
        /// <summary>
        /// 返回描述
        /// </summary>
        private string returnMsg;
        /// <summary>
        /// 交易状态：业务接口有此字段：2（订单完成）、3（退款完成）
        /// </summary>
        private string status;
        /// <summary>
        /// 返回内部业务数据
        /// </summary>
        private object data;
        /// <summary>
        /// 返回码 -1（失败）、0（成功）、1（撤销成功）、-2(失败-数据重复), 5(接口传入成功)
        /// </summary>
        public string ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }
        /// <summary>
        /// 返回描述
        /// </summary>
        public string ReturnMsg
        {
            get { return returnMsg; }
            set { returnMsg = value; }
        }

        public object Data
        {
            get { return data; }
            set { data = value; }
        }
        /// <summary>
        /// 交易状态：业务接口有此字段：2（订单完成）、3（退款完成）
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
    } 
}
