/*
 * Defines the request and response message classes that PosProc parses from the inner request's
 * Data and passes to the business layer. There are two shapes. The flat one is
 * BaseRequest_ElbeVel, which carries version, interfaceName and methodName, and the generic
 * BaseRespones_ElbeVel<T> reply. The nested one wraps each operation in Message, then MessageHead
 * and MessageBody, then an info object. Each constructor in the nested classes creates the next
 * level, so a new request or response is fully built with empty objects and a head whose SendTime
 * and Version ReqHead has already set. Every nested response ends in a REPLY.
 */
using System.Collections.Generic;

namespace FenlaRa.Data
{
    #region 请求数据

    /// <summary>
    /// 基础数据
    /// </summary>
    public class BaseRequest_ElbeVel
    {
        /// <summary>
        /// 报文头
        /// </summary>
        public string version;
        /// <summary>
        /// The service and method names for the call. PosProc fills in defaults only when these
        /// arrive null or empty.
        /// </summary>
        public string interfaceName;
        public string methodName;

        /// <summary>
        /// Every derived request starts with version "1.0".
        /// </summary>
        public BaseRequest_ElbeVel()
        {
            version = "1.0"; 
        }
    }
    /// <summary>
    /// The common reply shape: a success flag, an error code and message, and a payload whose type
    /// T each call chooses.
    /// </summary>
    public class BaseRespones_ElbeVel<T>
    {
        /// <summary>
        /// 请求处理状态
        /// </summary>
        public bool success;
        /// <summary>
        /// 响应代码，Header.Status为0时返回
        /// </summary>
        public string errorCode;
        /// <summary>
        /// 响应消息，Header.Status为0时返回
        /// </summary>
        public string errorMsg;
        /// <summary>
        /// Payload of type T; its shape depends on the operation.
        /// </summary>
        public T data;
       
    }
    /// <summary>
    /// PosProc.Func_QueryLocalUserAcceptable parses this directly from the inner request's Data and
    /// forwards it after filling in default names.
    /// </summary>
    public class Query_LoacleUserInfoRequest : BaseRequest_ElbeVel
    {
        public string idType;
        public string idNumber;
        public string name;
        public string shopId;
    }

    public class Query_LoacleUserInfoResponse
    {
        public string idType;
        public string acceptable;
        public string reasonCode;
        public string reason;
    }

    /// <summary>
    /// This is the form that arrives for the leave-complete query: the fields of
    /// Query_LeaveCompleteRequest plus depPort. PosProc uses depPort to look up a port
    /// configuration and then copies the other fields into Query_LeaveCompleteRequest. That type
    /// has no depPort field, so the port itself is never sent on.
    /// </summary>
    public class Query_LeaveCompleteRequest1 : BaseRequest_ElbeVel
    {
        public string shopId;
        /// <summary>
        /// 支付订单号
        /// </summary>
        public string orderNo;
        public string name;
        public string idType;
        public string idNumber;
        /// <summary>
        /// In the outgoing copy this may be prefixed with the port configuration's content3 value
        /// when depPort resolves.
        /// </summary>
        public string flights;
        public string leaveDate;
        public string leaveType;
        /// <summary>
        /// A port ID, used as the ID filter of PosDBProc.GetConfig_FREETAX; when it is empty, no
        /// port lookup is made.
        /// </summary>
        public string depPort;
    }
    /// <summary>
    /// The form actually passed to PosBussiness.QueryLeaveComplete.
    /// </summary>
    public class Query_LeaveCompleteRequest : BaseRequest_ElbeVel
    {
        public string shopId;
        /// <summary>
        /// 支付订单号
        /// </summary>
        public string orderNo;
        public string name;
        public string idType;
        public string idNumber;
        public string flights;
        public string leaveDate;
        public string leaveType;
    }

    public class Query_LeaveCompleteResponse
    {
        /// <summary>
        /// A string, not a bool; PosProc places the whole response in the inner reply's Data
        /// without reading this field.
        /// </summary>
        public string leaveComplete;
    }

    /// <summary>
    /// 航班修改请求
    /// </summary>
    public class Request_Flight
    {
        /// <summary>
        /// 消息
        /// </summary>
        public Req_Flight Message;

        /// <summary>
        /// Builds the full chain Message, then MessageBody and SHCHGFLIGHT, plus MessageHead from
        /// BaseRequest, so fields can be set right after construction without null checks.
        /// </summary>
        public Request_Flight()
        {
            Message = new Req_Flight();
        }
    }
    /// <summary>
    /// 航班修改请求
    /// </summary>
    public class Req_Flight : BaseRequest
    {
        /// <summary>
        /// 信息主体
        /// </summary>
        public ReqBody_Flight MessageBody;

        public Req_Flight()
        {
            MessageBody = new ReqBody_Flight();
        }
    }
    /// <summary>
    /// 航班修改消息体
    /// </summary>
    public class ReqBody_Flight
    {
        /// <summary>
        /// 商店到港离境退税旅客 旅客信息
        /// </summary>
        public Visitors_Flight SHCHGFLIGHT;

        public ReqBody_Flight()
        {
            // The field name matches the SHCHGFLIGHT trade type that PosProc.General sends to
            // Func_SHCHGFLIGHT.
            SHCHGFLIGHT = new Visitors_Flight();
        }
    }
    /// <summary>
    /// 商店到港离境退税旅客 旅客航班信息
    /// </summary>
    public class Visitors_Flight
    {
        /// <summary>
        /// 单据录入ID（POS/EXCEL导入传业务ID(线下订单号)；防丢货传订单ID；手工购买点可不传）
        /// </summary>
        public string VC_INPUTID;
        /// <summary>
        /// 旅客姓名
        /// </summary>
        public string VC_VISITORSNAME;
        /// <summary>
        /// 旅客证件类型  01-身份证 05-中国旅行证  49-居住证（居住证号，暂无编码） A02-新疆少数民族（人员在识别身份证前，先作自然人是否为新疆73个少数民族的识别，开启新疆购物功能）
        /// </summary>
        public string VC_VISITORSTYPE;
        /// <summary>
        /// 旅客证件号
        /// </summary>
        public string VC_VISITORSID;
        /// <summary>
        /// 之前的 航班号，需提前确认离岛客人的航班状态， 如果是延误情况，可以修改成账本里面离岛的航班
        /// </summary>
        public string VC_OLDFLIGHTS;
        /// <summary>
        /// 之前的离境日期
        /// </summary>
        public string D_OLDLEAVE;
        /// <summary>
        /// 商户门店标识 
        /// </summary>
        public string VC_SHOPID;
        /// <summary>
        /// 处理时间
        /// </summary>
        public string D_DEALTIME;
        /// <summary>
        /// 返程机票航班号 
        /// </summary>
        public string VC_FLIGHTS;
        /// <summary>
        /// 离境日期 
        /// </summary>
        public string D_LEAVE;
    }
    /// <summary>
    /// 航班修改相应
    /// </summary>
    public class Response_Flight
    {
        /// <summary>
        /// 消息
        /// </summary>
        public Res_Flight Message;

        /// <summary>
        /// The response chains mirror the requests but end in a REPLY and have no message head.
        /// </summary>
        public Response_Flight()
        {
            Message = new Res_Flight();
        }
    }
    /// <summary>
    /// 航班修改相应
    /// </summary>
    public class Res_Flight
    {
        /// <summary>
        /// 信息主体
        /// </summary>
        public ResBody_Flight MessageBody;

        public Res_Flight()
        {
            MessageBody = new ResBody_Flight();
        }
    }
    public class ResBody_Flight
    {
        /// <summary>
        /// 接口回复
        /// </summary>
        public REPLY REPLY;

        public ResBody_Flight()
        {
            REPLY = new REPLY();
        }
    }

    /// <summary>
    /// 撤销交易请求
    /// </summary>
    public class Request_Cancel
    {

        /// <summary>
        /// The cancel request uses the same layering as the flight request; RESCINDED matches the
        /// trade type sent to Func_RESCINDED.
        /// </summary>
        public Req_Cancel Message;

        public Request_Cancel()
        {
            Message = new Req_Cancel();
        }
    }
    /// <summary>
    /// 撤销交易请求消息体
    /// </summary>
    public class Req_Cancel : BaseRequest
    {

        public ReqBody_Cancel MessageBody;

        public Req_Cancel()
        {
            MessageBody = new ReqBody_Cancel();
        }
    }
    public class ReqBody_Cancel
    {

        public Cancel_Info RESCINDED;

        /// <summary>
        /// 销售商品列表
        /// </summary>
        public List<ShSalesGoodsData> shsalesGoodsData;

        public ReqBody_Cancel()
        {

            RESCINDED = new Cancel_Info();
            // Starts as an empty list, not null, so goods can be added right after construction.
            shsalesGoodsData = new List<ShSalesGoodsData>();
        }
    }
    public class Cancel_Info
    {
        /// <summary>
        /// 单据录入ID
        /// </summary>
        public string VC_INPUTID;
        /// <summary>
        /// 离境销售单号 
        /// </summary>
        public string VC_SALESVOTES;
        /// <summary>
        /// 销售时间
        /// </summary>
        public string D_SALETIME;
        /// <summary>
        /// 商户设备ID 
        /// </summary>
        public string VC_SHOPID;


    }
    public class Response_Cancel
    {

        public Res_Cancel Message;

        public Response_Cancel()
        {
            Message = new Res_Cancel();
        }
    }
    public class Res_Cancel
    {

        public ResBody_Cancel MessageBody;

        public Res_Cancel()
        {
            MessageBody = new ResBody_Cancel();
        }
    }
    public class ResBody_Cancel
    {
        /// <summary>
        /// 接口回复
        /// </summary>
        public REPLY REPLY;

        public ResBody_Cancel()
        {
            REPLY = new REPLY();
        }
    }

    /// <summary>
    /// 退货请求
    /// </summary>
    public class Request_Refund
    {

        public Req_Refund Message;

        public Request_Refund()
        {
            Message = new Req_Refund();
        }
    }
    /// <summary>
    /// 退货请求消息体
    /// </summary>
    public class Req_Refund : BaseRequest
    {

        public ReqBody_Refund MessageBody;

        public Req_Refund()
        {
            MessageBody = new ReqBody_Refund();
        }
    }
    public class ReqBody_Refund
    {

        /// <summary>
        /// SHRETREAT matches the trade type sent to Func_SHRETREAT; unlike the sale and cancel
        /// bodies, the refund body has no goods list.
        /// </summary>
        public Refund_Info SHRETREAT;

        public ReqBody_Refund()
        {

            SHRETREAT = new Refund_Info();
        }
    }
    public class Refund_Info
    {
        /// <summary>
        /// 单据录入ID
        /// </summary>
        public string VC_INPUTID;
        /// <summary>
        /// 离境销售单号 
        /// </summary>
        public string VC_SALESVOTES;
        /// <summary>
        /// 商户设备ID 
        /// </summary>
        public string VC_SHOPID;
    }
    public class Response_Refund
    {
        public Res_Refund Message;

        public Response_Refund()
        {
            Message = new Res_Refund();
        }
    }
    public class Res_Refund
    {
        public ResBody_Refund MessageBody;

        public Res_Refund()
        {
            MessageBody = new ResBody_Refund();
        }
    }
    public class ResBody_Refund
    {
        /// <summary>
        /// 接口回复
        /// </summary>
        public REPLY REPLY;

        public ResBody_Refund()
        {
            REPLY = new REPLY();
        }
    }
    /// <summary>
    /// 销售请求
    /// </summary>
    public class Request_Sale
    {

        public Req_Sale Message;

        public Request_Sale()
        {
            Message = new Req_Sale();
        }
    }
    /// <summary>
    /// 销售请求消息体
    /// </summary>
    public class Req_Sale : BaseRequest
    {

        public ReqBody_Sale MessageBody;

        public Req_Sale()
        {
            MessageBody = new ReqBody_Sale();
        }
    }
    public class ReqBody_Sale
    {

        /// <summary>
        /// SHSALES matches the trade type sent to Func_SHSALES.
        /// </summary>
        public Sale_Info SHSALES;

        /// <summary>
        /// 销售商品列表
        /// </summary>
        public List<ShSalesGoodsData> shsalesGoodsData;

        public ReqBody_Sale()
        {

            SHSALES = new Sale_Info();
            // An empty list, not null, until goods are added.
            shsalesGoodsData = new List<ShSalesGoodsData>();
        }
    }

    #endregion

}
