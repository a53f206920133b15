// Stand-in for the outside platforms and services the service calls over HTTP (WeChat Pay, the
// Douyin life-service API, SAP, Ele.me and Meituan): one HttpListener on this machine, each platform
// under a path of its own (/wechat/, /douyin/, /sap/, /elm/, /mt/). Each keeps what it is given in
// memory and answers from that.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Platforms
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://" + args[0] + "/");
            listener.Start();
            Console.WriteLine("listening on " + args[0]);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private static void Serve(HttpListenerContext ctx)
        {
            try
            {
                string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split(new[] { '/' }, 2);
                string rest = path.Length > 1 ? path[1] : "";
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer;
                switch (path[0])
                {
                    case "wechat": answer = WeChat.Handle(ctx, rest, body); break;
                    case "douyin": answer = Douyin.Handle(ctx, rest, body); break;
                    case "sap": answer = Sap.Handle(ctx, rest, body); break;
                    case "elm": answer = Elm.Handle(ctx, rest, body); break;
                    case "mt": answer = Mt.Handle(ctx, rest, body); break;
                    default: ctx.Response.StatusCode = 404; answer = "not found"; break;
                }
                Write(ctx, answer);
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                Write(ctx, ex.Message);
            }
        }

        private static void Write(HttpListenerContext ctx, string answer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
