// Does the POS web-API host's part: each line of standard input is one request JSON handed to
// PosProc.General, and one JSON line is printed back (resObj, or msgInfo where resObj is null).
using System;
using CommonService.PubData;
using CommonService.Utils.Common;
using FenlaRa.Proc;

string line;
while ((line = Console.ReadLine()) != null)
{
    PosProc.General(line, out object resObj, out MsgInfo msgInfo);
    Console.WriteLine(JsonHelper.ToJson(resObj ?? msgInfo));
}
