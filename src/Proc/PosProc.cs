/*
 * Serves as the single entry point for POS interface calls. General logs the raw request and
 * parses it as JSON into P_Innner_Request. It checks that TradeType and InterfaceId are present
 * and then hands the request to one handler chosen by an exact TradeType match. Each handler turns
 * the untyped Data into its own request class, calls the matching PosBussiness method and wraps
 * the outcome in an R_Innner_Resp: code "0" with the business response, or "-1" with the business
 * message. The boolean result matches that code. General's finally block logs whatever response
 * object was produced, or notes that there was none.
 */
using CommonService;
using CommonService.Cache;
using CommonService.Dal;
using CommonService.PubData;
using CommonService.Utils.Common;
using FenlaRa.Bussiness;
using FenlaRa.Data;
using FenlaRa.DBProc;
using FenlaRa.InnerData;
using System;

namespace FenlaRa.Proc
{
    /// <summary>
    /// 功能、参数获取处理类
    /// </summary>
    public class PosProc
    {
        /// <summary>
        /// 统一处理入口
        /// </summary>
        /// <param name="reqObj"></param>
        /// <returns></returns>
        public static bool General(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            // Both outs start as null so the finally block can tell whether a handler produced a
            // response.
            resObj = null;
            msgInfo = null;
            P_Innner_Request innerReq = null;
            try
            {
                // The raw request is logged before anything else. A null reqObj throws here and
                // ends in the generic exception branch below.
                LogHelper.InfoInterface("HNKAB接口传入！", reqObj.ToString());
                //解析入参
                try
                {
                    // A parse failure is reported as an input-conversion error, not as the generic
                    // one. If parsing returns null instead, the next dereference throws and lands
                    // in the outer catch.
                    innerReq = JsonHelper.FromJson<P_Innner_Request>(reqObj.ToString());
                }
                catch (Exception ex)
                {
                    msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                    return false;
                } 
                //POS机交易类型
                string tradeType = innerReq.TradeType;
                //交易类型错误
                if (string.IsNullOrEmpty(tradeType))
                {
                    // TradeType and InterfaceId must both be non-empty before dispatch;
                    // InterfaceId is not checked further here and goes to the business layer
                    // unchanged.
                    msgInfo = ErrorMsg.E2001(string.Format("交易类型错误"));
                    return false;
                }
                //接口号错误
                if (string.IsNullOrEmpty(innerReq.InterfaceId))
                {
                    msgInfo = ErrorMsg.E2001(string.Format("接口号错误"));
                    return false;
                } 
                // string.Equals is ordinal and case-sensitive, so the trade type must match
                // exactly; "shsales" or "ShSales" fall through to the unsupported-type error.
                if (tradeType.Equals("QRYQUOTAUSED"))
                {
                    return Func_QRYQUOTAUSED(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("SHCHGFLIGHT"))
                {
                    return Func_SHCHGFLIGHT(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("SHILLEGAL"))
                {
                    return Func_SHILLEGAL(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("SHSALES"))
                {
                    return Func_SHSALES(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("SHRETREAT"))//退货
                {
                    return Func_SHRETREAT(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("RESCINDED"))//撤销销售
                {
                    return Func_RESCINDED(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("QueryLocalUserAcceptable".ToUpper()))
                {
                    // These two names are compared after ToUpper, so only the all-caps spelling
                    // matches: "QUERYLOCALUSERACCEPTABLE" is routed here, while
                    // "QueryLocalUserAcceptable" as written is rejected.
                    return Func_QueryLocalUserAcceptable(innerReq, out resObj, out msgInfo);
                }
                else if (tradeType.Equals("QueryLeaveComplete".ToUpper()))
                {
                    return Func_QueryLeaveComplete(innerReq, out resObj, out msgInfo);
                }
                // Reached only when no trade type matched; resObj is still null, so the caller
                // gets false with no R_Innner_Resp.
                msgInfo = ErrorMsg.E2001(string.Format("不支持此交易类型"));
                return false; 
            }
            catch (Exception ex)
            {
                // Any exception from parsing, validation or a handler becomes the same generic
                // message, and the exception detail is not logged here.
                msgInfo = ErrorMsg.E2001("接口处理异常！");
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns. When a handler fails before its
                // business call, resObj is null. When the business call itself fails, resObj holds
                // an R_Innner_Resp with code "-1". The log shows which case happened.
                if (resObj != null)
                {
                    LogHelper.InfoInterface("HNKAB接口传出！", JsonHelper.ToJson(resObj));
                }
                else
                {
                    LogHelper.InfoInterface("HNKAB接口传出！", "resObj为空");
                }
            }
        }
        /// <summary>
        /// 查询当前有货运行人授权额度
        /// </summary>
        /// <param name="reqObj"></param>
        /// <returns></returns>
        public static bool Func_QRYQUOTAUSED(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null; 
            Request_QryQuotaused req = new Request_QryQuotaused();
            try
            {
                // Data is typed as object, so it is turned back into JSON text and parsed again as
                // the concrete request class; every handler below uses this same two-step
                // conversion.
                req = JsonHelper.FromJson<Request_QryQuotaused>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            // A null parse result gets the same message as a thrown parse error.
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            } 

            bool bRet = false;

            Response_QryQuotaused res = new Response_QryQuotaused(); 

            // The whole inner request, its InterfaceId and the typed request all go to the
            // business layer; res and msgInfo are whatever that call sets.
            bRet = PosBussiness.QryQuotaused(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            // The handlers only ever produce ReturnCode "0" or "-1". On success Data carries the
            // business response; on failure ReturnMsg copies the business message and Data stays
            // null.
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            // resObj is set only after the business call, so the returned boolean and ReturnCode
            // always agree.
            resObj = innerRes; 
            return bRet;
        }
        /// <summary>
        /// 上海离境退税商店有货物境外旅客更改机票信息
        /// </summary>
        /// <param name="reqObj"></param>
        /// <returns></returns>
        public static bool Func_SHCHGFLIGHT(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Request_Flight req = new Request_Flight();
            try
            {
                req = JsonHelper.FromJson<Request_Flight>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;

            Response_Flight res = new Response_Flight();

            // The pre-built res is replaced by the out value of the flight-change call; a handler
            // failure before this point leaves resObj null.
            bRet = PosBussiness.ChangeFlight(reqObj, reqObj.InterfaceId, req, out res, out msgInfo);

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 上海离境退税商店有货物境外旅客非法提取离境退税商品申报口岸
        /// </summary>
        /// <param name="reqObj"></param>
        /// <returns></returns>
        public static bool Func_SHILLEGAL(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Request_Shillegal req = new Request_Shillegal();
            try
            {
                req = JsonHelper.FromJson<Request_Shillegal>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;

            Response_Shillegal res = new Response_Shillegal();

            // Same flow as the other handlers, with the Shillegal request and response types.
            bRet = PosBussiness.Shillegal(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 上海离境退税商店有货物境外旅客销售离境退税商品
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="resObj"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool Func_SHSALES(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Request_Sale req = new Request_Sale();
            try
            {
                req = JsonHelper.FromJson<Request_Sale>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;

            Response_Sale res = new Response_Sale();

            // The sale body's goods list goes along inside req; this method adds or checks no
            // goods.
            bRet = PosBussiness.Sale(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 上海离境退税商店有货物境外旅客退货
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="resObj"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool Func_SHRETREAT(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Request_Refund req = new Request_Refund();
            try
            {
                req = JsonHelper.FromJson<Request_Refund>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;

            Response_Refund res = new Response_Refund();

            // The refund request has no goods list; only the SHRETREAT identifiers are passed on.
            bRet = PosBussiness.Refund(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 撤销销售
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="resObj"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool Func_RESCINDED(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Request_Cancel req = new Request_Cancel();
            try
            {
                req = JsonHelper.FromJson<Request_Cancel>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;

            Response_Cancel res = new Response_Cancel();

            // Cancel is routed by the RESCINDED trade type, and its request carries both the
            // cancel info and a goods list.
            bRet = PosBussiness.Cancel(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 盗刷卡查询
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="resObj"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool Func_QueryLocalUserAcceptable(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Query_LoacleUserInfoRequest req = new Query_LoacleUserInfoRequest();
            try
            {
                req = JsonHelper.FromJson<Query_LoacleUserInfoRequest>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;
            // Names the caller supplies take priority; defaults are filled in only when a field is
            // null or empty.
            if (string.IsNullOrEmpty(req.interfaceName))
            {
                req.interfaceName = "com.hndt.service.api.DutyFreeService";
            }
            if (string.IsNullOrEmpty(req.methodName))
            {
                req.methodName = "queryLocalUserAcceptable";
            }
            Query_LoacleUserInfoResponse res = new Query_LoacleUserInfoResponse();

            bRet = PosBussiness.QueryLocalUserAcceptable(reqObj, reqObj.InterfaceId, req, out res, out msgInfo); 

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 是否办理离境，返回当前离境人有货运行授权额度；当天销售总额；当年销售总额
        /// </summary>
        /// <param name="reqObj"></param>
        /// <param name="resObj"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool Func_QueryLeaveComplete(P_Innner_Request reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            Query_LeaveCompleteRequest1 req = new Query_LeaveCompleteRequest1();
            try
            {
                // The inbound type includes depPort, which the outgoing copy below cannot carry.
                req = JsonHelper.FromJson<Query_LeaveCompleteRequest1>(JsonHelper.ToJson(reqObj.Data), true);
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }
            if (req == null)
            {
                msgInfo = ErrorMsg.E2001(string.Format("入参转化失败"));
                return false;
            }

            bool bRet = false;
            // A second copy, of the outgoing type, is made by a JSON round trip. That type has no
            // depPort field, so the port ID is not passed on.
            Query_LeaveCompleteRequest req1 = JsonHelper.FromJson<Query_LeaveCompleteRequest>(JsonHelper.ToJson(req), true);
            // Emptiness is tested on the inbound request, but the default is written into the
            // copy, which holds the same values.
            if (string.IsNullOrEmpty(req.interfaceName))
            {
                req1.interfaceName = "com.hndt.service.api.DutyFreeService";
            }
            if (string.IsNullOrEmpty(req.methodName))
            {
                req1.methodName = "queryLeaveComplete";
            }
            MsgInfo configMsg;
            // lx = -100 turns off the LX filter and content "" turns off the CONTENT filter, so
            // this looks the port up by ID only; an empty depPort would remove every filter, so
            // no port is looked up then.
            CommonService.Utils.Common.ConfigData.FREETAX_ConfigInfo depPort = string.IsNullOrEmpty(req.depPort) ? null : PosDBProc.GetConfig_FREETAX(req.depPort, -100, "", out configMsg);
            // A failed, empty or skipped port lookup is not an error; the flights then go out
            // unchanged, and configMsg is ignored.
            if (depPort != null && !string.IsNullOrEmpty(depPort.content3))
            {
                // Example: content3 "AB" and flights "123" send "AB123"; if flights is null, just
                // "AB" is sent.
                req1.flights = depPort.content3 + req1.flights;
            }

            Query_LeaveCompleteResponse res = new Query_LeaveCompleteResponse();

            // The rewritten copy is sent instead of req, so the prefixed flights and the filled-in
            // defaults reach the business layer.
            bRet = PosBussiness.QueryLeaveComplete(reqObj, reqObj.InterfaceId, req1, out res, out msgInfo);

            R_Innner_Resp innerRes = new R_Innner_Resp();
            if (bRet)
            {
                innerRes.ReturnCode = "0";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = "成功";
                innerRes.Data = res;
            }
            else
            {
                innerRes.ReturnCode = "-1";//0成功 -1失败 1 撤销成功 -2数据重复 5 接口传入成功
                innerRes.ReturnMsg = msgInfo.msg;
            }
            resObj = innerRes;
            return bRet;
        }
        /// <summary>
        /// 组装入参
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private static bool MakeRequest(P_Innner_Request reqObj, out object req, out MsgInfo msgInfo)
        {
            req = null;
            msgInfo = null;
            return true;
        }

        /// <summary>
        /// 组装出参
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        private static bool MakeResponse(P_Innner_Request _Innner_Request, object resObj, out R_Innner_Resp _Innner_Resp, out MsgInfo msgInfo)
        {
            msgInfo = null;
            _Innner_Resp = new R_Innner_Resp();
            return true;
        }
    }
}
