// Stand-in for the outside TWays framework: the Redis helper the service calls, handed on to the
// Redis server that the AppSettings key RedisServer names (host:port).
using System.Web.Configuration;
using FreeRedis;

namespace TWays.Redis
{
    public class RedisAccess { }
}

namespace TWays.Redis.RedisHelper
{
    public class RedisCommon
    {
        private static readonly object Sync = new object();
        private static RedisClient client;

        public RedisCommon()
        {
            lock (Sync)
                if (client == null) client = new RedisClient(WebConfigurationManager.AppSettings["RedisServer"] ?? "127.0.0.1:6379");
        }

        public string StringGet(string key) { return client.Get(key); }

        public bool StringSet(string key, string value) { client.Set(key, value); return true; }

        public bool KeyExists(string key) { return client.Exists(key); }

        public bool KeyDelete(string key) { return client.Del(key) > 0; }
    }
}
