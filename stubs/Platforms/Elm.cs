// Stand-in for the Elm side of the outside services (see Program.cs); nothing is served here yet.
using System.Net;

namespace Platforms
{
    public static class Elm
    {
        public static string Handle(HttpListenerContext ctx, string path, string body)
        {
            ctx.Response.StatusCode = 404;
            return "not found";
        }
    }
}
