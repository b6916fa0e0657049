/*
 * Drives each plain trade type through General against the port office replacement, which keeps
 * its sales ledger in memory for as long as the server runs. Each test works on a fresh traveller
 * from Pos.NewTraveller, so sales made by other tests or earlier runs against the same server
 * never touch its quota. A trade the port accepts is expected as ReturnCode "0". A port refusal is
 * expected as "-1" with the port's VC_MSGERR as ReturnMsg. SHILLEGAL is the exception, as its test
 * shows.
 */
using FenlaRa.Data;
using Xunit;

namespace FenlaRa.Tests
{
    public class TradeTests
    {
        /// <summary>
        /// The ReturnCode assert sits inside the helper, so any caller stops at a failed query
        /// instead of failing on a bad cast.
        /// </summary>
        static ResBody_QryQuotaused Quota(string traveller)
        {
            var req = new Request_QryQuotaused();
            req.Message.MessageBody.QRYQUOTAUSED.VC_VISITORSID = traveller;
            var res = Pos.Call("QRYQUOTAUSED", req);
            Assert.Equal("0", res.ReturnCode);
            return ((Response_QryQuotaused)res.Data).Message.MessageBody;
        }

        /// <summary>
        /// Every sale carries one goods line (category "01", count 2, weight 1.5) and leaves on
        /// 20261220. The flight defaults to HU7181 so the flight-change test can find the sale.
        /// </summary>
        static SaleResult Sale(string traveller, double amount, string flight = "HU7181")
        {
            var req = new Request_Sale();
            req.Message.MessageBody.SHSALES.VC_VISITORSID = traveller;
            req.Message.MessageBody.SHSALES.N_TOTALPRICES = amount;
            req.Message.MessageBody.SHSALES.VC_FLIGHTS = flight;
            req.Message.MessageBody.SHSALES.D_LEAVE = "20261220";
            req.Message.MessageBody.shsalesGoodsData.Add(new ShSalesGoodsData { VC_CATEGORYID = "01", I_FREECOUNT = 2, N_WEIGHT = 1.5 });
            var res = Pos.Call("SHSALES", req);
            // A refused sale has no Response_Sale in Data, so the "as" cast with "?." gives a null
            // Number instead of throwing.
            return new SaleResult(res.ReturnCode, res.ReturnMsg, (res.Data as Response_Sale)?.Message.MessageBody.REPLY.VC_SALESVOTES);
        }

        record SaleResult(string ReturnCode, string ReturnMsg, string Number);

        [Fact]
        public void Quota_OfNewTravellerIsWholeAllowance()
        {
            var quota = Quota(Pos.NewTraveller());
            // N_LIMIT is the replacement's 100000 yearly allowance minus this year's live sales,
            // which a new traveller doesn't have.
            Assert.Equal(100000, quota.HEAD.N_LIMIT);
            Assert.Equal(0, quota.HEAD.I_TAXCOUNT);
            Assert.Empty(quota.DETAIL);
        }

        [Fact]
        public void Sale_LowersQuotaAndShowsGoods()
        {
            string t = Pos.NewTraveller();
            var sale = Sale(t, 3000);
            Assert.Equal("0", sale.ReturnCode);
            Assert.False(string.IsNullOrEmpty(sale.Number));
            var quota = Quota(t);
            // 100000 - 3000 = 97000. DETAIL groups the goods of live sales by category, adding
            // I_FREECOUNT and N_WEIGHT, so one sale gives the single line ("01", 2, 1.5).
            Assert.Equal(97000, quota.HEAD.N_LIMIT);
            Assert.Equal(1, quota.HEAD.I_TAXCOUNT);
            var goods = Assert.Single(quota.DETAIL);
            Assert.Equal(("01", 2, 1.5), (goods.VC_CATEGORY, goods.N_AMOUNT, goods.N_WEIGHT));
        }

        [Fact]
        public void Sale_PastAllowanceIsRefused()
        {
            string t = Pos.NewTraveller();
            Assert.Equal("0", Sale(t, 60000).ReturnCode);
            // After 60000 is spent, 40000 is left. The check is amount > left, so 40001 is refused
            // while 40000 would pass. The refused sale is not recorded, so the limit stays 40000.
            var sale = Sale(t, 40001);
            Assert.Equal("-1", sale.ReturnCode);
            Assert.StartsWith("额度不足", sale.ReturnMsg);
            Assert.Equal(40000, Quota(t).HEAD.N_LIMIT);
        }

        [Fact]
        public void Refund_GivesAmountBackOnce()
        {
            string t = Pos.NewTraveller();
            var refund = new Request_Refund();
            refund.Message.MessageBody.SHRETREAT.VC_SALESVOTES = Sale(t, 3000).Number;
            // The refund request carries only the sales number. The replacement marks the sale not
            // live, and Left sums only live sales, so the whole allowance is back. The repeat
            // finds the same sale already ended and is refused.
            Assert.Equal("0", Pos.Call("SHRETREAT", refund).ReturnCode);
            Assert.Equal(100000, Quota(t).HEAD.N_LIMIT);
            var again = Pos.Call("SHRETREAT", refund);
            Assert.Equal("-1", again.ReturnCode);
            Assert.Equal("销售单已退货或撤销", again.ReturnMsg);
        }

        [Fact]
        public void Cancel_GivesAmountBack()
        {
            string t = Pos.NewTraveller();
            var cancel = new Request_Cancel();
            cancel.Message.MessageBody.RESCINDED.VC_SALESVOTES = Sale(t, 5000).Number;
            // RESCINDED goes through the same EndSale path as a refund, so it restores the amount
            // in the same way.
            Assert.Equal("0", Pos.Call("RESCINDED", cancel).ReturnCode);
            Assert.Equal(100000, Quota(t).HEAD.N_LIMIT);
        }

        [Fact]
        public void ChangeFlight_MovesSalesOnTheOldFlightOnly()
        {
            string t = Pos.NewTraveller();
            Sale(t, 1000, "HU7181");
            var change = new Request_Flight();
            change.Message.MessageBody.SHCHGFLIGHT.VC_VISITORSID = t;
            change.Message.MessageBody.SHCHGFLIGHT.VC_OLDFLIGHTS = "HU7181";
            change.Message.MessageBody.SHCHGFLIGHT.VC_FLIGHTS = "HU7183";
            change.Message.MessageBody.SHCHGFLIGHT.D_LEAVE = "20261221";
            // The first call moves the HU7181 sale to HU7183. The repeat still names HU7181 as the
            // old flight, where no live sale is left, so it is refused.
            Assert.Equal("0", Pos.Call("SHCHGFLIGHT", change).ReturnCode);
            var none = Pos.Call("SHCHGFLIGHT", change);
            Assert.Equal("-1", none.ReturnCode);
            Assert.Equal("未找到该航班的销售记录", none.ReturnMsg);
        }

        [Fact]
        public void Shillegal_AnswersFromBlacklist()
        {
            var req = new Request_Shillegal();
            req.Message.MessageBody.SHILLEGAL.VC_VISITORSID = "BL20260001";
            var listed = Pos.Call("SHILLEGAL", req);
            // The blacklist refusal is expected inside the reply (VC_MSGREC "0") while ReturnCode
            // stays "0". SHSALES, by contrast, surfaces a port refusal as "-1".
            Assert.Equal("0", listed.ReturnCode);
            var reply = ((Response_Shillegal)listed.Data).Message.MessageBody.REPLY;
            Assert.Equal(("0", "旅客在黑名单中：非法提取离境退税商品"), (reply.VC_MSGREC, reply.VC_MSGERR));
            req.Message.MessageBody.SHILLEGAL.VC_VISITORSID = Pos.NewTraveller();
            Assert.Equal("1", ((Response_Shillegal)Pos.Call("SHILLEGAL", req).Data).Message.MessageBody.REPLY.VC_MSGREC);
        }

        [Fact]
        public void UnreachableService_IsAnError()
        {
            var req = new Request_QryQuotaused();
            req.Message.MessageBody.QRYQUOTAUSED.VC_VISITORSID = Pos.NewTraveller();
            // Row 901 keeps the local key but points where the test assumes nothing listens. The
            // expected text "Connection refused" is the socket error's own wording, which can
            // differ by platform.
            var res = Pos.Call("QRYQUOTAUSED", req, Pos.AddInterface(901, "http://127.0.0.1:9", null));
            Assert.Equal("-1", res.ReturnCode);
            Assert.Contains("Connection refused", res.ReturnMsg);
        }
    }
}
