/*
 * Takes the last path segment as a method name, matched case-insensitively, such as "GetOrders"
 * from "/api/GetOrders". It binds form or query values to that method's parameters by name and
 * invokes it on a new WebService. The result is written as UTF-8 text, and a name with no usable
 * overload gives 404.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Services;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service
{
    /// <summary>
    /// api/&lt;method&gt;：调用WebService中同名的非WebMethod公共方法(平台推送、订单拉取等)，
    /// 参数按名取自请求的字段(缺少的guid新生成)，原样写回其结果
    /// </summary>
    public class ApiRouteHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            string name = request.Path.Substring(request.Path.LastIndexOf('/') + 1);
            // A form field wins over a query-string value of the same name.
            Func<ParameterInfo, string> field = p => request.Form[p.Name] ?? request.QueryString[p.Name];
            // Among the overloads, an overload qualifies only when each of its parameters is
            // supplied, optional or named guid. The one with the most supplied parameters wins,
            // and on a tie the one with fewer JObject parameters wins, so f(string a) beats
            // f(JObject a).
            MethodInfo method = typeof(WebService).GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && m.GetCustomAttribute<WebMethodAttribute>() == null && m.DeclaringType == typeof(WebService))
                .Where(m => m.GetParameters().All(p => field(p) != null || p.IsOptional || p.Name == "guid"))
                .OrderByDescending(m => m.GetParameters().Count(p => field(p) != null))
                .ThenBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(JObject)))
                .FirstOrDefault();
            if (method == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            object[] args = method.GetParameters().Select(p =>
            {
                string value = field(p);
                // A missing guid gets a fresh GUID, and any other missing parameter gets its
                // declared default. Invalid JSON for a JObject parameter makes JObject.Parse
                // throw.
                if (value == null) return p.Name == "guid" ? Guid.NewGuid().ToString() : p.DefaultValue;
                return p.ParameterType == typeof(JObject) ? (object)JObject.Parse(value) : value;
            }).ToArray();
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.Write(method.Invoke(new WebService(), args));
        }
    }
}
