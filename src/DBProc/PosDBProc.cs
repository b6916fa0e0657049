/*
 * Reads and writes the POS layer's database tables. GetInterfaceParam loads one interface's
 * parameter row by numeric ID and keeps it in a cache, so repeat lookups skip the database.
 * SaveOfflineData inserts one record into KAB_OFFLINE with status 0. GetConfig_FREETAX builds a
 * CUSTOMSPORT query from whichever filters are set and maps the first row; PosProc uses it to look
 * up a departure port. Failures come back as a false or null result, with a message, log entry or
 * MsgInfo instead of an exception.
 */
using CommonService;
using CommonService.Cache;
using CommonService.Dal;
using CommonService.PubData;
using CommonService.Utils.Db;
using FenlaRa.Data;
using FenlaRa.InnerData;
using System;
using System.Data;
using System.Text;

namespace FenlaRa.DBProc
{
    /// <summary>
    /// The methods are static and keep no fields; the only state that lasts between calls is the
    /// cache entry written by GetInterfaceParam.
    /// </summary>
    public class PosDBProc
    {
        /// <summary>
        /// 获取参数配置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetInterfaceParam(string id, out InterfaceParam res, out string msg)
        {
            msg = string.Empty;
            res = null;
            // This parse runs before the try block, so a null or non-numeric id throws out of the
            // method instead of returning false with msg; the parsed number is both the query
            // parameter and res.Id.
            int iType = int.Parse(id);
            //读缓存
            res = CacheProc.GetCache<InterfaceParam>("PosWebApi_BLL_GetInterfaceParam", new string[] { id });
            if (res != null)
            {
                return true;
            }
            StringBuilder sbSql = new StringBuilder();
            try
            {
                sbSql.Append("select ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2 from POS_INTERFACE WHERE ID=:ID ");
                object objParm = new
                {
                    ID = iType,
                };
                // Only row 0 of the result is mapped if more than one row has this ID.
                DataTable dt = DbHelper.SelectAll(sbSql.ToString(), objParm);
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new InterfaceParam();
                    res.Id = iType;
                    res.Name = DbUtils.GetString(dt.Rows[0]["NAME"]);
                    res.Url = DbUtils.GetString(dt.Rows[0]["URL"]);
                    res.Appkey = DbUtils.GetString(dt.Rows[0]["APPKEY"]);
                    res.Appsecret = DbUtils.GetString(dt.Rows[0]["APPSECRET"]);
                    res.Val1 = DbUtils.GetString(dt.Rows[0]["VAL1"]);
                    res.Val2 = DbUtils.GetString(dt.Rows[0]["VAL2"]);
                }
                else
                {
                    // This branch handles both a null table and zero rows. Nothing is cached for
                    // it, so the next call with the same id queries the database again.
                    msg = "此接口参数未定义";
                    return false;
                }
                //写缓存
                if (res != null)
                {
                    // The entry is written only after a successful read, with a lifetime argument
                    // of 240 (60 * 4). Later calls with the same id string are answered from the
                    // cache until the entry expires.
                    CacheProc.AddCache("PosWebApi_BLL_GetInterfaceParam", 60 * 4, res, new string[] { id });
                }
                return true;
            }
            catch (Exception ex)
            {
                // A database error becomes a false return with the exception text in msg; res
                // stays null.
                msg = "查询接口参数异常:" + ex.Message;
                LogHelper.Info(msg + ":" + ex.Message, "");
                return false;
            }
        }
        /// <summary>
        /// 保存支付明细表
        /// </summary>
        /// <param name="tradeType"></param>
        /// <param name="channelType"></param>
        /// <param name="payCode"></param>
        /// <param name="sktno"></param>
        /// <param name="jlbh"></param>
        /// <param name="res"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool SavePaymentDetail(string tradeType, string channelType, string payCode, string sktno, string jlbh, R_Innner_Resp res, out MsgInfo msgInfo)
        {
            msgInfo = null;
            string serial_num = sktno + jlbh.PadRight(7, '0') + DateTime.Now.ToString("hhmmss");
            return true;
        }
        /// <summary>
        /// 保存脱机数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dataStr"></param>
        /// <returns></returns>
        public static bool SaveOfflineData(string orderNo, string url, int lx, string dataStr)
        { 
            try
            {
                StringBuilder sbSql = new StringBuilder();
                object objParm = new { };
                sbSql.Length = 0;

                // Each call inserts a new row with STATUS 0; nothing here looks for an existing
                // row with the same ORDERNO.
                sbSql.Append("insert into KAB_OFFLINE(ORDERNO,URL,STATUS,TYPE,INFO)");
                sbSql.Append("values (:ORDERNO,:URL,:STATUS,:TYPE,:INFO)");
                objParm = new
                {
                    ORDERNO = orderNo,
                    URL = url,
                    STATUS = 0,
                    TYPE = lx,
                    INFO = dataStr,
                };
                // Success requires exactly one affected row. Any other count is logged against the
                // order number and returned as false.
                int iRet = DbHelper.InsertOrUpdateSqlWithTran(sbSql.ToString(), objParm);
                if (iRet != 1)
                {
                    LogHelper.InfoInterface("口岸脱机保存错误!" + orderNo, "口岸脱机保存错误");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged with its message and not rethrown, so callers only see
                // false.
                LogHelper.InfoInterface("口岸脱机保存异常!"+ orderNo, ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lx"></param>
        /// <param name="content"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static CommonService.Utils.Common.ConfigData.FREETAX_ConfigInfo GetConfig_FREETAX( string id, int lx, string content, out MsgInfo msgInfo)
        {
            // Null is returned both when no row matches and on an exception. msgInfo is set only
            // on an exception, which is how a caller tells the two cases apart.
            CommonService.Utils.Common.ConfigData.FREETAX_ConfigInfo res = null;
            msgInfo = null;
            StringBuilder sbSql = new StringBuilder();
            object objParm = new { };
            try
            {
                sbSql.Append("select LX,ID,NAME,CNAME,CONTENT,CONTENT1,CONTENT3,CONTENT4,CONTENT5,CONTENT6");
                sbSql.Append(" from CUSTOMSPORT ");
                // "1=1" lets every optional filter below begin with AND, whichever of them are
                // present.
                sbSql.Append(" where 1=1 ");
                // An lx of -100 or below leaves out the LX filter, and a null or empty content or
                // id leaves out its column. Example: id "12", lx -100 and content "" give "...
                // where 1=1 AND ID=:ID ORDER BY ID". With all three left out, every row qualifies.
                if (lx > -100)
                {
                    sbSql.Append(" AND LX=:LX ");
                }
                if (!string.IsNullOrEmpty(content))
                {
                    sbSql.Append(" AND CONTENT=:CONTENT ");
                }
                if (!string.IsNullOrEmpty(id))
                {
                    sbSql.Append(" AND ID=:ID ");
                }
                sbSql.Append(" ORDER BY ID ");
               
                // All three values are bound whether or not their placeholder was appended to the
                // SQL.
                objParm = new
                {
                    LX = lx,
                    CONTENT = content,
                    ID = id,
                }; 

                DataTable dt = DbHelper.SelectAll(sbSql.ToString(), objParm);
                // Only the first row in ID order is mapped, so if several rows match, the one that
                // sorts first by ID wins. LX is read as int and ID as Int64.
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new CommonService.Utils.Common.ConfigData.FREETAX_ConfigInfo();
                    res.lx = DbUtils.GetInt(dt.Rows[0]["LX"]);
                    res.id = DbUtils.GetInt64(dt.Rows[0]["ID"]);
                    res.name = DbUtils.GetString(dt.Rows[0]["NAME"]);
                    res.cname = DbUtils.GetString(dt.Rows[0]["CNAME"]);
                    res.content = DbUtils.GetString(dt.Rows[0]["CONTENT"]);
                    res.content1 = DbUtils.GetString(dt.Rows[0]["CONTENT1"]);
                    res.content3 = DbUtils.GetString(dt.Rows[0]["CONTENT3"]);
                    res.content4 = DbUtils.GetString(dt.Rows[0]["CONTENT4"]);
                    res.content5 = DbUtils.GetString(dt.Rows[0]["CONTENT5"]);
                    res.content6 = DbUtils.GetString(dt.Rows[0]["CONTENT6"]);
                }
            }
            catch (Exception ex)
            {
                res = null;
                msgInfo = ErrorMsg.E1002("获取免税店配置失败", "", ex, "");
                return res;
            }
            return res;
        }
    }
}
