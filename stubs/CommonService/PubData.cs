// Replacement of the CommonService library: message carrier and the error builders the handlers call.
using System;

namespace CommonService.PubData
{
    /// <summary>
    /// 消息
    /// </summary>
    public class MsgInfo
    {
        public string msg;
    }

    public class ErrorMsg
    {
        public static MsgInfo E2001(string msg)
        {
            return new MsgInfo { msg = msg };
        }

        public static MsgInfo E2002(string msg)
        {
            return new MsgInfo { msg = msg };
        }

        /// <summary>
        /// The exception's message follows the text, e.g. "获取免税店配置失败:timeout".
        /// </summary>
        public static MsgInfo E1002(string msg, string method, Exception ex, string remark)
        {
            return new MsgInfo { msg = msg + ":" + ex.Message };
        }
    }
}
