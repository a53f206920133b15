/*
 * Wraps four RedisCommon string-key operations in static methods that create a new RedisCommon on
 * every call and return their results as strings. A read maps a null or empty value to "", so a
 * missing key and an empty value look the same, and RedisKeyExists is needed to tell them apart.
 * The set, exists and delete calls turn their boolean outcome into "1" for true and "0" for false,
 * which callers must compare as text.
 */
using TWays.Redis.RedisHelper;

namespace Soldafen.Service
{
    public class Redis
    {
        /// <summary>
        /// 读取Redis缓存中的Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetRedisValue(string key)
        {
            RedisCommon redis = new RedisCommon();
            string temp = redis.StringGet(key);
            if (string.IsNullOrEmpty(temp))
                temp = "";
            return temp;
        }
        /// <summary>
        /// 将值存储在Redis缓存中
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string SetRedisValue(string key,string value)
        {
            RedisCommon redis = new RedisCommon();
            bool result = redis.StringSet(key, value);
            if (result)
                return "1";
            return "0";
        }
        /// <summary>
        /// 判断key是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string RedisKeyExists(string key)
        {
            RedisCommon redis = new RedisCommon();
            bool result = redis.KeyExists(key);
            if (result)
                return "1";
            return "0";
        }
        /// <summary>
        /// 删除key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string RedisKeyDelete(string key)
        {
            RedisCommon redis = new RedisCommon();
            bool result = redis.KeyDelete(key);
            if (result)
                return "1";
            return "0";
        }
    }
}
