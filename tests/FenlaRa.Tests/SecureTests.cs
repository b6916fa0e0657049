/*
 * Runs the two secure router queries through General and checks the answers the replacement builds
 * from data.json. The acceptable answer comes from its residents list. The leaveComplete answer
 * comes from its departures, matched on id number, flights and leave date together.
 * Pos.AddInterface adds interface rows with a wrong key or an unreachable address. The router's
 * errors are expected back as ReturnCode "-1", with errorCode and errorMsg joined by a space.
 */
using FenlaRa.Data;
using FenlaRa.InnerData;
using Xunit;

namespace FenlaRa.Tests
{
    public class SecureTests
    {
        /// <summary>
        /// Only the id number, depPort and interface vary between calls. "7181" carries no airline,
        /// so whether a departure matches depends on what the library puts in front of it for the
        /// given port.
        /// </summary>
        static R_Innner_Resp Leave(string idNumber, string depPort, string interfaceId = "1")
        {
            return Pos.Call("QUERYLEAVECOMPLETE", new Query_LeaveCompleteRequest1 { idNumber = idNumber, flights = "7181", leaveDate = "2026-12-20", depPort = depPort }, interfaceId);
        }

        [Fact]
        public void LocalUser_AcceptableOnlyWhenListedResident()
        {
            // This id is in the replacement's residents list, so it gets "1". Any other id gets
            // "0" with reason code R01 and the reason checked below.
            var listed = Pos.Call("QUERYLOCALUSERACCEPTABLE", new Query_LoacleUserInfoRequest { idType = "01", idNumber = "460100199001011234" });
            Assert.Equal("1", ((Query_LoacleUserInfoResponse)listed.Data).acceptable);
            var other = (Query_LoacleUserInfoResponse)Pos.Call("QUERYLOCALUSERACCEPTABLE", new Query_LoacleUserInfoRequest { idType = "01", idNumber = "110100199001011234" }).Data;
            Assert.Equal(("0", "非本岛居民"), (other.acceptable, other.reason));
        }

        [Fact]
        public void LocalUser_EmptyIdNumberIsServiceError()
        {
            // The replacement checks the method name first, then answers an empty idNumber with
            // Fail("E400", ...). The test expects that answer as "E400 " plus the message.
            var res = Pos.Call("QUERYLOCALUSERACCEPTABLE", new Query_LoacleUserInfoRequest { idType = "01", idNumber = "" });
            Assert.Equal("-1", res.ReturnCode);
            Assert.Equal("E400 证件号码不能为空", res.ReturnMsg);
        }

        [Fact]
        public void LeaveComplete_MatchesOnlyWithPortPrefix()
        {
            Assert.Equal("1", ((Query_LeaveCompleteResponse)Leave("E12345678", "1").Data).leaveComplete);
            // Port "3" is expected to give flights that no departure lists. An unknown id gives
            // "0", not an error.
            Assert.Equal("0", ((Query_LeaveCompleteResponse)Leave("E12345678", "3").Data).leaveComplete);
            Assert.Equal("0", ((Query_LeaveCompleteResponse)Leave("E99999999", "1").Data).leaveComplete);
            // No port given: the flights go out without any port's prefix.
            Assert.Equal("0", ((Query_LeaveCompleteResponse)Leave("E12345678", "").Data).leaveComplete);
        }

        [Fact]
        public void WrongAppKey_IsRefused()
        {
            // Row 902 copies the local URL and secret but carries a wrong key. The router compares
            // the x-app-key header before decrypting anything, so it answers E401.
            var res = Leave("E12345678", "1", Pos.AddInterface(902, null, "wrong-key"));
            Assert.Equal("-1", res.ReturnCode);
            Assert.Equal("E401 x-app-key错误", res.ReturnMsg);
        }

        [Fact]
        public void UnreachableRouter_IsAnError()
        {
            // The test assumes nothing listens on port 9 of the loopback, so the post fails. The
            // test expects the failure text to come back prefixed with "访问失败：".
            var res = Leave("E12345678", "1", Pos.AddInterface(903, "http://127.0.0.1:9", null));
            Assert.Equal("-1", res.ReturnCode);
            Assert.StartsWith("访问失败：", res.ReturnMsg);
        }
    }
}
