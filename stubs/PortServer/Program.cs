// Working replacement of the port office's duty-free quota service (the real one can't be had here).
// It keeps a quota ledger per traveller in memory, answers the plain trade types under
// /api/person/qry/{type}?keyid= and the RSA-encrypted router under /api/secure/router.
// Blacklist, residents and departures come from data.json. Settings: --AppKey, --PublicKeyFile,
// --DataFile, --urls.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

const double YearlyAllowance = 100000;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
string appKey = app.Configuration["AppKey"];
JsonNode data = JsonNode.Parse(File.ReadAllText(app.Configuration["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json")));

// The key pair lives as long as the process; the public half goes out in Java's form.
RSA rsa = RSA.Create(2048);
string keyFile = app.Configuration["PublicKeyFile"];
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(keyFile)));
File.WriteAllText(keyFile, Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()));

var sales = new List<Sale>();
int lastNumber = 0;

double Left(string visitor) =>
    YearlyAllowance - sales.Where(s => s.Live && s.Visitor == visitor && s.Time.Year == DateTime.Now.Year).Sum(s => s.Amount);

object Reply(string rec, string err, string inputId = null, string votes = null, object head = null, object detail = null) => new
{
    Message = new
    {
        MessageBody = new
        {
            REPLY = new { VC_INPUTID = inputId, D_DEALTIME = DateTime.Now, VC_MSGREC = rec, VC_MSGERR = err, VC_SALESVOTES = votes },
            HEAD = head,
            DETAIL = detail,
        }
    }
};

// Refund and cancellation both end a live sale and so give its amount back.
object EndSale(JsonNode order)
{
    string votes = (string)order?["VC_SALESVOTES"], inputId = (string)order?["VC_INPUTID"];
    Sale sale = sales.FirstOrDefault(s => s.Number == votes);
    if (sale == null) return Reply("0", "销售单号不存在", inputId, votes);
    if (!sale.Live) return Reply("0", "销售单已退货或撤销", inputId, votes);
    sale.Live = false;
    return Reply("1", null, inputId, votes);
}

object Trade(string type, JsonNode body)
{
    switch (type)
    {
        case "QRYQUOTAUSED":
        {
            string visitor = (string)body["QRYQUOTAUSED"]?["VC_VISITORSID"];
            if (string.IsNullOrEmpty(visitor)) return Reply("0", "证件号码为空");
            var live = sales.Where(s => s.Live && s.Visitor == visitor).ToList();
            var detail = live.SelectMany(s => s.Goods).GroupBy(g => (string)g?["VC_CATEGORYID"])
                .Select(g => new { VC_CATEGORY = g.Key, N_AMOUNT = g.Sum(x => (int?)x["I_FREECOUNT"] ?? 0), N_WEIGHT = g.Sum(x => (double?)x["N_WEIGHT"] ?? 0) })
                .ToList();
            var head = new { VC_LOCAL = (string)body["QRYQUOTAUSED"]["VC_LOCAL"], I_TAXCOUNT = live.Count, N_LIMIT = Left(visitor) };
            return Reply("1", null, head: head, detail: detail);
        }
        case "SHSALES":
        {
            JsonNode sale = body["SHSALES"];
            string visitor = (string)sale?["VC_VISITORSID"];
            if (string.IsNullOrEmpty(visitor)) return Reply("0", "证件号码为空");
            double amount = (double?)sale["N_TOTALPRICES"] ?? 0;
            double left = Left(visitor);
            if (amount > left) return Reply("0", "额度不足，剩余额度" + left, (string)sale["VC_INPUTID"]);
            string number = "SV" + DateTime.Now.ToString("yyyyMMdd") + (++lastNumber).ToString("D6");
            sales.Add(new Sale
            {
                Number = number, Visitor = visitor, Amount = amount, Time = DateTime.Now,
                Flight = (string)sale["VC_FLIGHTS"], Leave = (string)sale["D_LEAVE"],
                Goods = body["shsalesGoodsData"]?.AsArray().ToList() ?? new List<JsonNode>(),
            });
            return Reply("1", null, (string)sale["VC_INPUTID"], number);
        }
        case "SHRETREAT":
            return EndSale(body["SHRETREAT"]);
        case "RESCINDED":
            return EndSale(body["RESCINDED"]);
        case "SHCHGFLIGHT":
        {
            JsonNode change = body["SHCHGFLIGHT"];
            string visitor = (string)change?["VC_VISITORSID"], oldFlight = (string)change?["VC_OLDFLIGHTS"];
            var moved = sales.Where(s => s.Live && s.Visitor == visitor && s.Flight == oldFlight).ToList();
            if (moved.Count == 0) return Reply("0", "未找到该航班的销售记录", (string)change?["VC_INPUTID"]);
            foreach (Sale s in moved)
            {
                s.Flight = (string)change["VC_FLIGHTS"];
                s.Leave = (string)change["D_LEAVE"];
            }
            return Reply("1", null, (string)change["VC_INPUTID"]);
        }
        case "SHILLEGAL":
        {
            JsonNode visitor = body["SHILLEGAL"];
            JsonNode listed = data["blacklist"].AsArray().FirstOrDefault(b => (string)b["id"] == (string)visitor?["VC_VISITORSID"]);
            if (listed != null) return Reply("0", "旅客在黑名单中：" + (string)listed["reason"], (string)visitor["VC_INPUTID"]);
            return Reply("1", null, (string)visitor?["VC_INPUTID"]);
        }
    }
    return Reply("0", "不支持的交易类型" + type);
}

app.MapPost("/api/person/qry/{type}", async (string type, string keyid, HttpRequest request) =>
{
    if (keyid != appKey) return Results.Json(Reply("0", "keyid错误"));
    JsonNode body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    lock (sales)
    {
        return Results.Json(Trade(type, body?["Message"]?["MessageBody"]));
    }
});

object Fail(string code, string msg) => new { success = false, errorCode = code, errorMsg = msg, data = (object)null };

object Secure(JsonNode req)
{
    string idNumber = (string)req["idNumber"];
    string method = (string)req["methodName"];
    if (method != "queryLocalUserAcceptable" && method != "queryLeaveComplete") return Fail("E404", "不支持的方法" + method);
    if (string.IsNullOrEmpty(idNumber)) return Fail("E400", "证件号码不能为空");
    if (method == "queryLocalUserAcceptable")
    {
        bool resident = data["residents"].AsArray().Any(r => (string)r == idNumber);
        return new
        {
            success = true,
            data = new { idType = (string)req["idType"], acceptable = resident ? "1" : "0", reasonCode = resident ? "" : "R01", reason = resident ? "" : "非本岛居民" }
        };
    }
    bool left = data["departures"].AsArray().Any(d => (string)d["idNumber"] == idNumber
        && (string)d["flights"] == (string)req["flights"] && (string)d["leaveDate"] == (string)req["leaveDate"]);
    return new { success = true, data = new { leaveComplete = left ? "1" : "0" } };
}

app.MapPost("/api/secure/router", async (HttpRequest request) =>
{
    if (request.Headers["x-app-key"] != appKey) return Results.Json(Fail("E401", "x-app-key错误"));
    JsonNode req;
    try
    {
        // The body is Base64 of RSA blocks of the key's size, each PKCS#1 v1.5 over a piece of the UTF-8 JSON.
        byte[] cipher = Convert.FromBase64String(await new StreamReader(request.Body).ReadToEndAsync());
        int size = rsa.KeySize / 8;
        var plain = new List<byte>();
        for (int i = 0; i < cipher.Length; i += size)
        {
            plain.AddRange(rsa.Decrypt(cipher.AsSpan(i, size).ToArray(), RSAEncryptionPadding.Pkcs1));
        }
        req = JsonNode.Parse(Encoding.UTF8.GetString(plain.ToArray()));
    }
    catch (Exception ex)
    {
        return Results.Json(Fail("E402", "解密失败：" + ex.Message));
    }
    return Results.Json(Secure(req));
});

app.Run();

class Sale
{
    public string Number, Visitor, Flight, Leave;
    public double Amount;
    public DateTime Time;
    public bool Live = true;
    public List<JsonNode> Goods;
}
