using System;

namespace FenlaRa.Data
{
    #region 防丢货请求数据

    /// <summary>
    /// 基础数据
    /// </summary>
    public class BaseRequest
    {
        /// <summary>
        /// 报文头
        /// </summary>
        public ReqHead MessageHead;

        /// <summary>
        /// The header is built eagerly, so serializing a new request always includes MessageHead.
        /// </summary>
        public BaseRequest()
        {
            MessageHead = new ReqHead();
        }
    }
    /// <summary>
    /// 报文头
    /// </summary>
    public class ReqHead
    {
        /// <summary>                                    
        /// 消息ID                                       
        /// </summary>                                   
        public string MessageId;
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MessageType;
        /// <summary>                                    
        /// 发送方ID                                     
        /// </summary>                                   
        public string SenderId;
        /// <summary>                                    
        /// 接收方ID                                     
        /// </summary>                                   
        public string RecieverId;
        /// <summary>                                    
        /// 发送时间                                     
        /// </summary>                                   
        public string SendTime;
        /// <summary>                                    
        /// 版本号                                       
        /// </summary>                                   
        public string Version;

        public ReqHead()
        {
            // Stamps the local time when the object is built, not when it is sent. Deserializing
            // also runs this, and then the JSON value, if present, replaces it.
            SendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Version = "1.0";
        }

    }

    /// <summary>
    /// 接口回复
    /// </summary>
    public class REPLY
    {
        /// <summary>
        /// 单据录入ID（POS/EXCEL导入传业务ID(线下订单号)；防丢货传订单ID；手工购买点可不传）
        /// </summary>
        public string VC_INPUTID;
        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime D_DEALTIME;
        /// <summary>
        /// 接收信息（成功 NEWORDER）
        /// </summary>
        public string VC_MSGREC;
        /// <summary>
        /// 错误信息（失败后填写）
        /// </summary>
        public string VC_MSGERR;
        /// <summary>
        /// 离境销售单号 
        /// </summary>
        public string VC_SALESVOTES;

    }

    #endregion
}
