/*
 * Message classes serialized to and from JSON by the calls that post to the remote service, along
 * with the endpoint settings those calls read. Request and response wrappers nest as Message, then
 * MessageBody, then a named payload or REPLY, and each constructor builds the next level so a new
 * object never holds a null at these levels. Public fields keep their names because they form the
 * wire format, which means renaming one changes the JSON.
 */
using System;
using System.Collections.Generic;

namespace FenlaRa.Data
{
    //销售信息
    public class Sale_Info
    {
        //海关登记编码
        public string VC_INPUTID = null;
        //销售凭证号
        public string VC_SALESVOTES = null;
        //店铺ID
        public string VC_SHOPID = null;
        // 店铺中文名称
        public string VC_SHOPCNNAME = null;
        //旅客姓名
        public string VC_VISITORSNAME = null;
        //证件类型
        public string VC_VISITORSTYPE = null;
        //证件号码
        public string VC_VISITORSID = null;
        //到达地区
        public string VC_LOCAL = null;
        //航班号
        public string VC_FLIGHTS = null;
        //班机离岛日期 yyyyMMdd
        public string D_LEAVE = null;
        //上传日期 yyyyMMddhhmmss
        public string D_SALETIME = null;
        //申报员
        public string VC_INPUTER = null;
        //商品总货款
        public double N_TOTALPRICES;
        //成功销售次数
        public int I_TAXCOUNT;

    }

    //销售商品
    public class ShSalesGoodsData
    {
        //商品分类代码
        public string VC_CATEGORYID = null;
        //销售总数量
        public int I_FREECOUNT;
        //销售总重量
        public double N_WEIGHT;

    }

    //额度消费锁定响应报文
    public class Response_Sale
    {
        /// <summary>
        /// Creating a response builds the whole chain down to REPLY, so Message.MessageBody.REPLY
        /// can be read on a freshly constructed instance.
        /// </summary>
        public Res_Sale Message;

        public Response_Sale()
        {
            Message = new Res_Sale();
        }
    }
    //响应报文
    public class Res_Sale
    {

        public ResBody_Sale MessageBody;
        public Res_Sale()
        {
            MessageBody = new ResBody_Sale();

        }
    }
    //响应包体
    public class ResBody_Sale
    {
        public REPLY REPLY;

        public ResBody_Sale()
        {
            this.REPLY = new REPLY();
        }
    }

    //黑名单报文对象
    public class Request_Shillegal
    {
        /// <summary>
        /// Serializes as Message, then MessageBody, then SHILLEGAL holding the passenger query
        /// fields; the head fields come from BaseRequest.
        /// </summary>
        public Req_Shillegal Message;

        public Request_Shillegal()
        {
            Message = new Req_Shillegal();
        }
    }

    public class Req_Shillegal : BaseRequest
    {
        public ReqBody_Shillegal MessageBody;

        public Req_Shillegal()
        {
            MessageBody = new ReqBody_Shillegal();
        }


    }
    //包体
    public class ReqBody_Shillegal
    {
        public Visitors_Shillegal SHILLEGAL;

        public ReqBody_Shillegal()
        {
            SHILLEGAL = new Visitors_Shillegal();
        }

    }

    //查询对象
    public class Visitors_Shillegal
    {
        //标识ID
        public string VC_INPUTID = null;
        //旅客姓名
        public string VC_VISITORSNAME = null;
        //证件类型
        public string VC_VISITORSTYPE = null;
        //证件号码
        public string VC_VISITORSID = null;
        //开始时间
        public string D_BEGIN = null;
        //截止时间
        public string D_END = null;
        //操作类型
        public string VC_OPER = null;
    }



    public class Response_Shillegal
    {

        public Res_Shillegal Message;

        public Response_Shillegal()
        {
            Message = new Res_Shillegal();
        }

    }
    //响应报文
    public class Res_Shillegal
    {

        public ResBody_Shillegal MessageBody;
        public Res_Shillegal()
        {
            MessageBody = new ResBody_Shillegal();

        }
    }
    //响应包体
    public class ResBody_Shillegal
    {
        public REPLY REPLY;

        public ResBody_Shillegal()
        {
            this.REPLY = new REPLY();
        }


    }



    /// <summary>
    /// 额度查询
    /// </summary>
    public class Request_QryQuotaused
    {
        public Req_QryQuotaused Message;

        public Request_QryQuotaused()
        {
            Message = new Req_QryQuotaused();
        }

    }
    /// <summary>
    /// Its MessageHead comes from BaseRequest, and the quota query call overwrites its message type
    /// before sending.
    /// </summary>
    public class Req_QryQuotaused : BaseRequest
    {
        //包体
        public ReqBody_QryQuotaused MessageBody;

        public Req_QryQuotaused()
        {
            MessageBody = new ReqBody_QryQuotaused();
        }

    }
    public class ReqBody_QryQuotaused
    {
        //额度查询
        public Visitors QRYQUOTAUSED;

        public ReqBody_QryQuotaused()
        {
            QRYQUOTAUSED = new Visitors();
        }

    }
    public class Visitors
    {
        //证件类型
        public string VC_VISITORSTYPE = null;
        //证件号码
        public string VC_VISITORSID = null;
        //到达地区
        public string VC_LOCAL = null;

    }

    //额度查询响应报文
    public class Response_QryQuotaused
    {

        public Res_QryQuotaused Message;

        public Response_QryQuotaused()
        {
            Message = new Res_QryQuotaused();
        }

    }
    //响应报文
    public class Res_QryQuotaused
    {

        public ResBody_QryQuotaused MessageBody;

        public Res_QryQuotaused()
        {
            MessageBody = new ResBody_QryQuotaused();


        }


    }
    //响应包体
    public class ResBody_QryQuotaused
    {

        /// <summary>
        /// The quota query call only checks REPLY; HEAD carries the summary figures and DETAIL the
        /// per-category amounts and weights.
        /// </summary>
        public REPLY REPLY;
        public HEAD HEAD;
        public List<DETAIL_QryQuotaused> DETAIL;

        /// <summary>
        /// Relies on the constructor having created DETAIL; an instance whose DETAIL was later set
        /// to null would throw here.
        /// </summary>
        public void Add(DETAIL_QryQuotaused obj)
        {
            DETAIL.Add(obj);
        }
        public ResBody_QryQuotaused()
        {
            this.REPLY = new REPLY();
            this.HEAD = new HEAD();
            DETAIL = new List<DETAIL_QryQuotaused>();
        }


    }

    public class HEAD
    {

        //旅客违章信息
        public string VC_ILLEGAL = null;
        //查询地区
        public string VC_LOCAL = null;
        //次数
        public int I_TIMES;
        //旅客离岛次数
        public int I_TAXCOUNT;
        //离岛次数,暂时废弃
        public int I_TAXCOUNT_YEAR;
        //查询地区额度
        public double N_LIMIT;


    }


    public class DETAIL_QryQuotaused
    {
        //商品类别
        public string VC_CATEGORY = null;
        //商品数量
        public int N_AMOUNT;
        //商品重量
        public double N_WEIGHT;



    }







    /// <summary>
    /// 接口参数配置
    /// </summary>
    public class InterfaceParam
    {

        /// <summary>
        /// 参数ID
        /// </summary>
        private int id;

        /// <summary>
        /// Holds the settings loaded by PosDBProc.GetInterfaceParam. Url is the base that the calls
        /// append their paths to, and Appkey is sent as the keyid query value or passed to the
        /// secure router. Appsecret is read by the encrypted queries as the path of a public key
        /// file.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 参数名称
        /// </summary>
        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 接口URL
        /// </summary>
        private String url;

        public String Url
        {
            get { return url; }
            set { url = value; }
        }


        /// <summary>
        /// 接入方KEY
        /// </summary>
        private String appkey;

        public String Appkey
        {
            get { return appkey; }
            set { appkey = value; }
        }


        /// <summary>
        /// 接入方密匙
        /// </summary>
        private String appsecret;

        /// <summary>
        /// Used as a file path, not as key material: the encrypted queries pass it to
        /// File.ReadAllText and convert the file's contents into an RSA public key.
        /// </summary>
        public String Appsecret
        {
            get { return appsecret; }
            set { appsecret = value; }
        }


        /// <summary>
        /// 备用1
        /// </summary>
        private String val1;

        public String Val1
        {
            get { return val1; }
            set { val1 = value; }
        }


        /// <summary>
        /// 备用2
        /// </summary>
        private String val2;

        public String Val2
        {
            get { return val2; }
            set { val2 = value; }
        }




    }
}
