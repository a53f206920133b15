// Stand-in for SAP (see Program.cs): its SOAP function ZPOS_SD_CREATE_VOUCHER, which the dispatch and
// store-return pushes call (POST /sap/zpos_sd_create_voucher, with Basic auth). It books one voucher
// per sheet code for a sheet with at least one item of a positive REALQTY (CHARGEBACK X: a return)
// and answers STATUS S and the voucher number, else STATUS E and why, in SAP's SOAP answer. It keeps
// every request it was given: GET /sap/vouchers[?sheetCode=...] lists them as JSON.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml;
using Newtonsoft.Json;

namespace Platforms
{
    public static class Sap
    {
        private const string Rfc = "urn:sap-com:document:sap:rfc:functions";

        public class Item
        {
            public string ItemCode, RealQty, ValidPrice, Memo;
        }

        public class Voucher
        {
            public string SheetCode, Chargeback, CreateDate, OperDate, OrgCode, OrgType, SapSaleCode, StorageCode, Memo;
            public List<Item> Items = new List<Item>();
            public string Status, Message, VoucherNo;
        }

        private static readonly List<Voucher> Received = new List<Voucher>();
        private static int next = 40000000;

        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            lock (Received)
            {
                string function = path.Trim('/').ToLowerInvariant();
                if (function == "vouchers" && ctx.Request.HttpMethod == "GET")
                {
                    string sheet = ctx.Request.QueryString["sheetCode"];
                    return JsonConvert.SerializeObject(Received.Where(v => sheet == null || v.SheetCode == sheet));
                }
                if (function != "zpos_sd_create_voucher")
                {
                    ctx.Response.StatusCode = 404;
                    return "not found";
                }
                // Only the scheme is checked: any Basic credentials pass here, where SAP rejects
                // wrong ones.
                string auth = ctx.Request.Headers["Authorization"];
                if (auth == null || !auth.StartsWith("Basic "))
                {
                    ctx.Response.StatusCode = 401;
                    return "Unauthorized";
                }
                return Answer(Book(Read(body)));
            }
        }

        private static Voucher Read(string body)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(body);
            XmlNode call = doc.GetElementsByTagName("ZPOS_SD_CREATE_VOUCHER", Rfc).Cast<XmlNode>().First();
            System.Func<string, string> field = name => call[name] == null ? "" : call[name].InnerText;
            Voucher v = new Voucher
            {
                SheetCode = field("SHEETCODE"), Chargeback = field("CHARGEBACK"), CreateDate = field("CREATEDATE"),
                OperDate = field("OPERDATE"), OrgCode = field("ORGCODE"), OrgType = field("ORGTYPE"),
                SapSaleCode = field("SAPSALECODE"), StorageCode = field("STORAGECODE"), Memo = field("MEMO")
            };
            if (call["ITEM"] != null)
                foreach (XmlNode item in call["ITEM"].SelectNodes("item"))
                    v.Items.Add(new Item
                    {
                        ItemCode = item["ITEMCODE"]?.InnerText, RealQty = item["REALQTY"]?.InnerText,
                        ValidPrice = item["VALIDPRICE"]?.InnerText, Memo = item["MONO"]?.InnerText
                    });
            return v;
        }

        private static Voucher Book(Voucher v)
        {
            Voucher booked = Received.FirstOrDefault(r => r.Status == "S" && r.SheetCode == v.SheetCode);
            decimal qty;
            v.Status = "E";
            if (v.SheetCode == "") v.Message = "SHEETCODE is empty";
            else if (booked != null) v.Message = "sheet " + v.SheetCode + " already posted as " + booked.VoucherNo;
            else if (v.Items.Count == 0) v.Message = "no items";
            else if (v.Items.Any(i => string.IsNullOrEmpty(i.ItemCode) || !decimal.TryParse(i.RealQty, out qty) || qty <= 0))
                v.Message = "an item without code or with no quantity";
            else
            {
                v.Status = "S";
                v.VoucherNo = (v.Chargeback == "X" ? "6" : "8") + (++next);
                v.Message = (v.Chargeback == "X" ? "return " : "delivery ") + v.VoucherNo + " created";
            }
            Received.Add(v);
            return v;
        }

        private static string Answer(Voucher v)
        {
            return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap-env:Header/><soap-env:Body>"
                + "<n0:ZPOS_SD_CREATE_VOUCHERResponse xmlns:n0=\"" + Rfc + "\">"
                + "<MESSAGE>" + SecurityElement.Escape(v.Message) + "</MESSAGE><STATUS>" + v.Status + "</STATUS>"
                + "<VOUCHERNO>" + v.VoucherNo + "</VOUCHERNO></n0:ZPOS_SD_CREATE_VOUCHERResponse></soap-env:Body></soap-env:Envelope>";
        }
    }
}
