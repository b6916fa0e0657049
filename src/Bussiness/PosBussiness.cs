/*
 * Sends eight kinds of request to a remote HTTP service and parses each JSON reply into a typed
 * response. Every method first loads endpoint settings with PosDBProc.GetInterfaceParam,
 * serializes the request with JsonHelper, and logs the outgoing payload through
 * CommonUtils.SaveIntetfaceInfo. It then posts the payload and logs it again, this time with the
 * reply and under the same generated id. Each method returns a bool, puts the parsed reply in res
 * and puts any failure text, wrapped by ErrorMsg.E2002, in msg. The last two methods encrypt the
 * JSON with an RSA public key read from disk and post it to a single router path instead of a
 * per-operation URL.
 */
using System;
using CommonService.PubData;
using CommonService.Utils.Common;
using FenlaRa.Data;
using FenlaRa.DBProc;
using FenlaRa.InnerData;
using FenlaRa.Utils;

namespace FenlaRa.Bussiness
{
    /// <summary>
    /// Stateless set of static call wrappers; nothing is shared between calls except the settings
    /// read fresh from PosDBProc on every invocation, so each method can be called in any order.
    /// </summary>
    public class PosBussiness
    {

        /// <summary>
        /// 额度查询
        /// </summary>
        public static bool QryQuotaused(P_Innner_Request reqObj, string interfaceId, Request_QryQuotaused req, out Response_QryQuotaused res, out MsgInfo msg)
        {
            // Outputs are cleared first so that every early return leaves res null and msg either
            // null or set; a true result means the post succeeded and the reply code equalled "1".
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            // When the settings lookup fails, its error text in tmpStr becomes msg and no request
            // is sent or logged.
            bool result = PosDBProc.GetInterfaceParam(reqObj.InterfaceId, out ipara, out tmpStr);            
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            // The message type in the head inherited from BaseRequest is overwritten here, so
            // whatever the caller put there is discarded before serialization.
            req.Message.MessageHead.MessageType = "0106";
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            // The URL is built by plain concatenation, so Url must not end with a slash: base B
            // and key K give B/api/person/qry/QRYQUOTAUSED?keyid=K.
            string address = ipara.Url + "/api/person/qry/QRYQUOTAUSED?keyid=" + ipara.Appkey;
            string gid1 = Guid.NewGuid().ToString("N");
            // The first log record has an empty reply and status -1. The record made after the
            // post reuses gid1 with status 1 on both the success and failure branches, which lets
            // the two rows be matched.
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度查询",sdata,"","","",-1,gid1);
            // A false return means the transport itself failed; in that case strret holds the
            // error text instead of a reply body.
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度查询",sdata,strret,"","",1,gid1);
                res = new Response_QryQuotaused();
                res = JsonHelper.FromJson<Response_QryQuotaused>(strret);
                // Only the reply code "1" counts as success. For any other value, including null,
                // VC_MSGERR becomes msg and res keeps the parsed reply for the caller to inspect.
                if(res.Message.MessageBody.REPLY.VC_MSGREC != "1")
                {
                    msg = ErrorMsg.E2002(res.Message.MessageBody.REPLY.VC_MSGERR);
                    return false;
                }
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "额度查询", sdata, strret, "", "", 1, gid1);
                // A connection-refused error from the transport is replaced with a shorter message
                // saying the port office server cannot be reached. Other transport errors pass
                // through unchanged.
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }
            return result;
        }

        /// <summary>
        /// 黑名单查询
        /// </summary>
        public static bool Shillegal(P_Innner_Request reqObj, string interfaceId, Request_Shillegal req, out Response_Shillegal res, out MsgInfo msg)
        {
            // Same flow as the other per-operation calls, against the SHILLEGAL path, but the
            // reply code is not examined. Any reply that parses returns true, so callers read the
            // outcome from res.Message.MessageBody.REPLY themselves.
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            
            // Unlike the quota query, the message head is serialized exactly as the caller filled
            // it.
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            string address = ipara.Url + "/api/person/qry/SHILLEGAL?keyid=" + ipara.Appkey;

            string gid1 = Guid.NewGuid().ToString("N");
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"黑名单",sdata,"","","",-1,gid1);
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"黑名单",sdata,strret,"","",1,gid1);
                res = new Response_Shillegal();
                res = JsonHelper.FromJson<Response_Shillegal>(strret);
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "黑名单", sdata, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }            
            return result;
        }

        /// <summary>
        /// 修改航班
        /// </summary>
        public static bool ChangeFlight(P_Innner_Request reqObj, string interfaceId, Request_Flight req, out Response_Flight res, out MsgInfo msg)
        {
            // Follows the same lookup, log, post, log and reply-code check as the quota query, but
            // targets the SHCHGFLIGHT path and leaves the message head as supplied.
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            string address = ipara.Url + "/api/person/qry/SHCHGFLIGHT?keyid=" + ipara.Appkey;

            string gid1 = Guid.NewGuid().ToString("N");
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"修改航班",sdata,"","","",-1,gid1);
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"修改航班",sdata,strret,"","",1,gid1);
                res = new Response_Flight();
                res = JsonHelper.FromJson<Response_Flight>(strret);
                // A reply code other than "1" returns false with VC_MSGERR as msg, while res still
                // holds the parsed reply.
                if(res.Message.MessageBody.REPLY.VC_MSGREC != "1")
                {
                    msg = ErrorMsg.E2002(res.Message.MessageBody.REPLY.VC_MSGERR);
                    return false;
                }
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "修改航班", sdata, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }            return result;
        }

        /// <summary>
        /// 额度消费锁定
        /// </summary>
        public static bool Sale(P_Innner_Request reqObj, string interfaceId, Request_Sale req, out Response_Sale res, out MsgInfo msg)
        {
            // Posts to the SHSALES path with the shared lookup, double logging and reply-code
            // check; a true result requires the reply code "1".
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            string address = ipara.Url + "/api/person/qry/SHSALES?keyid=" + ipara.Appkey;
            string gid1 = Guid.NewGuid().ToString("N");
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度销售锁定",sdata,"","","",-1,gid1);
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度销售锁定",sdata,strret,"","",1,gid1);
                res = new Response_Sale();
                res = JsonHelper.FromJson<Response_Sale>(strret);
                if(res.Message.MessageBody.REPLY.VC_MSGREC != "1")
                {
                    msg = ErrorMsg.E2002(res.Message.MessageBody.REPLY.VC_MSGERR);
                    return false;
                }
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "额度销售锁定", sdata, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }            return result;
        }

        /// <summary>
        /// 额度退货
        /// </summary>
        public static bool Refund(P_Innner_Request reqObj, string interfaceId, Request_Refund req, out Response_Refund res, out MsgInfo msg)
        {
            // Posts to the SHRETREAT path. Success, failure and logging behave exactly as in the
            // sale call, with only the log label differing.
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            string address = ipara.Url + "/api/person/qry/SHRETREAT?keyid=" + ipara.Appkey;
            string gid1 = Guid.NewGuid().ToString("N");
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度退货",sdata,"","","",-1,gid1);
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度退货",sdata,strret,"","",1,gid1);
                res = new Response_Refund();
                res = JsonHelper.FromJson<Response_Refund>(strret);
                if(res.Message.MessageBody.REPLY.VC_MSGREC != "1")
                {
                    msg = ErrorMsg.E2002(res.Message.MessageBody.REPLY.VC_MSGERR);
                    return false;
                }
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "额度退货", sdata, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }            return result;
        }

        /// <summary>
        /// 额度冲红
        /// </summary>
        public static bool Cancel(P_Innner_Request reqObj, string interfaceId, Request_Cancel req, out Response_Cancel res, out MsgInfo msg)
        {
            // Posts to the RESCINDED path with the same flow. A reply code other than "1" yields
            // false and the server's error text.
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            string[] keys = new string[] { "interfaceId", "accesskey", "tradeType" };
            string sdata = JsonHelper.ToJson(req, false);
            string strret = string.Empty;
            string address = ipara.Url + "/api/person/qry/RESCINDED?keyid=" + ipara.Appkey;
            string gid1 = Guid.NewGuid().ToString("N");
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度冲红",sdata,"","","",-1,gid1);
            if (NetUtils.PostTrans_Json(address, sdata, ref strret))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"额度冲红",sdata,strret,"","",1,gid1);
                res = new Response_Cancel();
                res = JsonHelper.FromJson<Response_Cancel>(strret);
                if (res.Message.MessageBody.REPLY.VC_MSGREC != "1")
                {
                    msg = ErrorMsg.E2002(res.Message.MessageBody.REPLY.VC_MSGERR);
                    return false;
                }
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "额度冲红", sdata, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }
            return result;
        }

        /// <summary>
        /// 本岛资格查询
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="interfaceId"></param>
        /// <param name="req">请求模型</param>
        /// <param name="res">响应模型</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool QueryLocalUserAcceptable(P_Innner_Request reqObj, string interfaceId, Query_LoacleUserInfoRequest req, out Query_LoacleUserInfoResponse res, out MsgInfo msg)
        {
            // Uses the encrypted route: the request JSON is RSA-encrypted with a public key whose
            // file path is stored in Appsecret, and the ciphertext is posted with the app key. The
            // reply is a generic envelope whose success flag decides the result.
            msg = null;
            bool result = false;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            //读取公钥
            string strPem = System.IO.File.ReadAllText(ipara.Appsecret);
            string finalStr = "";
            //进行加密
            try
            {
                // The key text is converted from its Java-style public key form into the form
                // RSAUtil expects. Any failure in conversion or encryption becomes a signing error
                // in msg, and nothing is posted.
                string outstr = RSAConverter.RSAPublicKeyJava2DotNet(strPem);
                finalStr = RSAUtil.Encrypt(outstr, JsonHelper.ToJson(req));
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("签名发生异常！" + ex.Message);
                return false;
            }

            string strret = string.Empty;
            // One router path serves both encrypted queries and no keyid query string is added;
            // the app key travels as a separate argument to WebUtils.PostTrans_Json.
            string address = ipara.Url + "/api/secure/router";
            string gid1 = Guid.NewGuid().ToString("N");
            // Only the address and the ciphertext are logged for this query, not the plaintext
            // request.
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "本岛资格查询", address + " 数据：" + finalStr, "", "", "", -1, gid1);
            if (WebUtils.PostTrans_Json(address, finalStr, ipara.Appkey, ref strret,""))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "本岛资格查询", address + " 数据：" + finalStr, strret, "", "", 1, gid1);
                BaseRespones_ElbeVel<Query_LoacleUserInfoResponse> res2 = JsonHelper.FromJson<BaseRespones_ElbeVel<Query_LoacleUserInfoResponse>>(strret);
                // A false success flag joins errorCode and errorMsg with a space: code E01 with
                // text "bad id" gives "E01 bad id" as msg.
                if (!res2.success)
                {
                    msg = ErrorMsg.E2002(res2.errorCode + " " + res2.errorMsg);
                    return false;
                }
                res = new Query_LoacleUserInfoResponse();
                // res receives the envelope's data payload rather than the whole envelope, so the
                // success flag and error fields are not visible to the caller.
                res = res2.data;
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "本岛资格查询", address + " 数据：" + finalStr, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }
            return result;
        }

        /// <summary>
        /// 旅客成⾏查询
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="interfaceId"></param>
        /// <param name="req">请求模型</param>
        /// <param name="res">响应模型</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool QueryLeaveComplete(P_Innner_Request reqObj, string interfaceId, Query_LeaveCompleteRequest req, out Query_LeaveCompleteResponse res, out MsgInfo msg)
        {
            // Same encrypted flow as the local qualification query, with its own response type. A
            // missing key file throws, and encryption errors return false.
            msg = null;
            string tmpStr = string.Empty;
            res = null;
            InterfaceParam ipara = null;
            bool result = PosDBProc.GetInterfaceParam(interfaceId, out ipara, out tmpStr);
            if (!result)
            {
                msg = ErrorMsg.E2002(tmpStr);
                return false;
            }
            //读取公钥
            string strPem = System.IO.File.ReadAllText(ipara.Appsecret);
            string finalStr = "";
            //进行加密
            try
            {
                string outstr = RSAConverter.RSAPublicKeyJava2DotNet(strPem);
                finalStr = RSAUtil.Encrypt(outstr, JsonHelper.ToJson(req));
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("签名发生异常！" + ex.Message);
                return false;
            }

            string strret = string.Empty;
            string address = ipara.Url + "/api/secure/router";
            string gid1 = Guid.NewGuid().ToString("N");
            // This log entry holds the plaintext JSON as well as the ciphertext. The request is
            // serialized again for the log, separately from the copy that was encrypted.
            CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"旅客成⾏查询", address + " 加密前数据：" + JsonHelper.ToJson( req ) + " 加密后数据：" + finalStr, "", "", "", -1, gid1);

            if (WebUtils.PostTrans_Json(address, finalStr, ipara.Appkey, ref strret, ""))
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId,reqObj.Jlbh,reqObj.InterfaceId,"旅客成⾏查询", address + " 加密前数据：" + JsonHelper.ToJson(req) + " 加密后数据" + finalStr,strret,"","",1,gid1);
                BaseRespones_ElbeVel<Query_LeaveCompleteResponse> res2 = JsonHelper.FromJson<BaseRespones_ElbeVel<Query_LeaveCompleteResponse>>(strret);
                // A false success flag reports errorCode and errorMsg and leaves res null, because
                // res is only assigned after this check.
                if (!res2.success)
                {
                    msg = ErrorMsg.E2002(res2.errorCode + " " + res2.errorMsg);
                    return false;
                }
                res = new Query_LeaveCompleteResponse();
                res = res2.data;   
                result = true;
            }
            else
            {
                CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.Jlbh, reqObj.InterfaceId, "旅客成⾏查询", address + " 加密前数据：" + JsonHelper.ToJson(req) + " 加密后数据" + finalStr, strret, "", "", 1, gid1);
                if (strret.IndexOf("无法连接到远程服务器") > 0)
                {
                    strret = "口岸办服务器不能访问";
                }
                msg = ErrorMsg.E2002(strret);
                return false;
            }
            return result;
        }
    }

}
