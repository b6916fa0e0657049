/*
 * Tests PosProc.General's checks on the request envelope and a few FenlaRa helpers, using the
 * database and the port office replacement that the test command has already started. Bad request
 * strings go straight into General, and the tests compare the returned message text.
 * SaveOfflineData is checked by reading its KAB_OFFLINE row back. The config lookup, channel
 * mapping and link-string builder are called directly with fixed inputs.
 */
using System.Collections.Generic;
using System.Data;
using CommonService.Dal;
using CommonService.PubData;
using FenlaRa.DBProc;
using FenlaRa.InnerData;
using FenlaRa.Proc;
using FenlaRa.Utils;
using Xunit;

namespace FenlaRa.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void General_RejectsBadRequests()
        {
            // Each key is a raw request and each value is the msg General is expected to give. The
            // cases run from unparseable text, to a missing TradeType, to a missing InterfaceId,
            // to a lower-case trade type, which the test expects to be refused as unsupported.
            var cases = new Dictionary<string, string>
            {
                ["not json"] = "入参转化失败",
                ["{\"InterfaceId\":\"1\"}"] = "交易类型错误",
                ["{\"TradeType\":\"QRYQUOTAUSED\"}"] = "接口号错误",
                ["{\"InterfaceId\":\"1\",\"TradeType\":\"qryquotaused\"}"] = "不支持此交易类型",
            };
            foreach (var c in cases)
            {
                // A refused request is expected to give false and a null resObj, with the reason
                // in msgInfo.msg.
                Assert.False(PosProc.General(c.Key, out object resObj, out MsgInfo msgInfo));
                Assert.Null(resObj);
                Assert.Equal(c.Value, msgInfo.msg);
            }
        }

        [Fact]
        public void UnknownInterface_IsUndefined()
        {
            // Interface "99" is not set up, yet the test expects resObj to be a response with
            // ReturnCode "-1" rather than a refusal through msgInfo; Pos.Call casts resObj.
            var res = Pos.Call("QRYQUOTAUSED", new { Message = new { MessageBody = new { QRYQUOTAUSED = new { VC_VISITORSID = "X" } } } }, "99");
            Assert.Equal("-1", res.ReturnCode);
            Assert.Equal("此接口参数未定义", res.ReturnMsg);
        }

        [Fact]
        public void SaveOfflineData_LeavesRow()
        {
            // A fresh order number means the select below finds only this test's row, even if rows
            // from earlier runs remain.
            string orderNo = Pos.NewTraveller();
            Assert.True(PosDBProc.SaveOfflineData(orderNo, "http://port/SHSALES", 2, "{\"a\":1}"));
            DataTable dt = DbHelper.SelectAll("select URL,STATUS,TYPE,INFO from KAB_OFFLINE where ORDERNO=:ORDERNO", new { ORDERNO = orderNo });
            Assert.Single(dt.Rows);
            Assert.Equal("http://port/SHSALES", dt.Rows[0]["URL"]);
            // The row is expected to start with STATUS 0, whatever TYPE is passed.
            Assert.Equal(0, dt.Rows[0]["STATUS"]);
            Assert.Equal(2, dt.Rows[0]["TYPE"]);
            Assert.Equal("{\"a\":1}", dt.Rows[0]["INFO"]);
        }

        [Fact]
        public void GetConfig_FREETAX_PicksRowsByIdLxAndContent()
        {
            // The row is found by id "1" with lx -100, but not with lx 2 (the last case), so a
            // given lx must also match. An id with no row, such as "999", gives null.
            Assert.Equal("HU", PosDBProc.GetConfig_FREETAX("1", -100, "", out _).content3);
            Assert.Equal(3, PosDBProc.GetConfig_FREETAX("", 2, "", out _).id);
            Assert.Equal("三亚凤凰", PosDBProc.GetConfig_FREETAX(null, -100, "SYX", out _).cname);
            Assert.Null(PosDBProc.GetConfig_FREETAX("999", -100, "", out _));
            Assert.Null(PosDBProc.GetConfig_FREETAX("1", 2, "", out _));
        }

        [Fact]
        public void GetChannelType_MapsListedChannelsOnly()
        {
            // A channel with no mapping, such as CT_YLEWM, is expected to give an empty string
            // rather than throw.
            Assert.Equal("WECHAT", CommonData.GetChannelType(ChannelType.CT_WX));
            Assert.Equal("", CommonData.GetChannelType(ChannelType.CT_YLEWM));
        }

        [Fact]
        public void CreateLinkString_JoinsInKeyOrder()
        {
            // The SortedDictionary orders its keys, so "b" added first still comes after "a". An
            // empty dictionary gives "" with no stray "&".
            Assert.Equal("a=1&b=2", WebUtils.CreateLinkString(new SortedDictionary<string, string> { ["b"] = "2", ["a"] = "1" }));
            Assert.Equal("", WebUtils.CreateLinkString(new SortedDictionary<string, string>()));
        }
    }
}
