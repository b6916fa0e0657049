using System;
using CommonService.Dal;
using CommonService.PubData;
using CommonService.Utils.Common;
using FenlaRa.Data;
using FenlaRa.DBProc;
using FenlaRa.InnerData;
using FenlaRa.Proc;

namespace FenlaRa.Tests
{
    /// <summary>
    /// Calls the library as the host does; the test command has loaded db/ and started the port office replacement.
    /// </summary>
    static class Pos
    {
        public static R_Innner_Resp Call(string tradeType, object data, string interfaceId = "1")
        {
            string req = JsonHelper.ToJson(new { InterfaceId = interfaceId, TradeType = tradeType, Sktno = "01", Jlbh = "1", StoreId = "S1", Data = data });
            PosProc.General(req, out object resObj, out MsgInfo msgInfo);
            return (R_Innner_Resp)resObj;
        }

        public static string NewTraveller()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// A copy of the local interface row under another id, with the given URL or key.
        /// </summary>
        public static string AddInterface(int id, string url, string appkey)
        {
            PosDBProc.GetInterfaceParam("1", out InterfaceParam local, out _);
            DbHelper.InsertOrUpdateSqlWithTran("delete from POS_INTERFACE where ID=:ID", new { ID = id });
            DbHelper.InsertOrUpdateSqlWithTran("insert into POS_INTERFACE(ID,NAME,APPKEY,APPSECRET,URL) values (:ID,:NAME,:APPKEY,:APPSECRET,:URL)",
                new { ID = id, NAME = "test", APPKEY = appkey ?? local.Appkey, APPSECRET = local.Appsecret, URL = url ?? local.Url });
            return id.ToString();
        }
    }
}
