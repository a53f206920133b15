// Stand-in for the outside TWays framework: conversions, compression and encryption helpers
// that the service calls as TWays.Utils and TWays.ZipLib.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace TWays
{
    public static class Utils
    {
        // The framework's built-in key: connection strings in Web.config are encrypted with it.
        private static readonly byte[] AesKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("TWays.Utils.AES"));
        private static readonly byte[] AesIV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("TWays.Utils.AES.IV"));

        /// <summary>Null-safe text of a value: null and DBNull give "", a JSON value its plain text.</summary>
        public static string ToString(object value)
        {
            if (value == null || value is DBNull) return "";
            if (value is DateTime dt) return dt.ToString("yyyy-MM-dd HH:mm:ss");
            if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        /// <summary>Reads back a string[] serialized into bytes.</summary>
        public static string[] ToString(byte[] data)
        {
            return data == null ? null : (string[])Deserialize(data);
        }

        /// <summary>Null-safe decimal: null, DBNull and blank text give 0.</summary>
        public static decimal ToDecimal(object value)
        {
            string s = ToString(value).Trim();
            if (s.Length == 0) return 0m;
            if (value is IConvertible && !(value is string)) return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object value, int decimals)
        {
            return Math.Round(ToDecimal(value), decimals, MidpointRounding.AwayFromZero);
        }

        public static List<object> DecompressionList(byte[] data)
        {
            return (List<object>)Deserialize(ZipLib.Decompress(data));
        }

        public static byte[] CompressionDataSet(DataSet ds)
        {
            return ZipLib.Compress(Serialize(ds));
        }

        public static byte[] DeCompressBytes(byte[] data)
        {
            return ZipLib.Decompress(data);
        }

        public static object[][] ToObjects(byte[] data)
        {
            return data == null ? null : (object[][])Deserialize(data);
        }

        public static string AESEncrypt(string plain)
        {
            if (string.IsNullOrEmpty(plain)) return plain;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform enc = aes.CreateEncryptor(AesKey, AesIV))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(plain);
                return Convert.ToBase64String(enc.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string AESDecrypt(string cipher)
        {
            if (string.IsNullOrEmpty(cipher)) return cipher;
            using (Aes aes = Aes.Create())
            using (ICryptoTransform dec = aes.CreateDecryptor(AesKey, AesIV))
            {
                byte[] bytes = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>One-way password text for storage: MD5, upper-case hex.</summary>
        public static string EncryptString(string s)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
            return BitConverter.ToString(hash).Replace("-", "");
        }

        public static string GZipCompressString(string s)
        {
            return Convert.ToBase64String(ZipLib.Compress(Encoding.UTF8.GetBytes(s ?? "")));
        }

        public static string GZipDecompressString(string s)
        {
            return Encoding.UTF8.GetString(ZipLib.Decompress(Convert.FromBase64String(s)));
        }

        /// <summary>The current time as "yyyy-MM-dd HH:mm:ss".</summary>
        public static string SysDate
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        internal static byte[] Serialize(object o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, o);
                return ms.ToArray();
            }
        }

        internal static object Deserialize(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
                return new BinaryFormatter().Deserialize(ms);
        }
    }

    /// <summary>GZip compression of byte arrays.</summary>
    public static class ZipLib
    {
        public static byte[] Compress(byte[] data)
        {
            if (data == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                    gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            if (data == null) return null;
            using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }

    /// <summary>Reads and writes keys of a Windows-style INI file.</summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string ReadInivalue(string section, string key)
        {
            string current = null;
            foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) current = line.Substring(1, line.Length - 2);
                else if (current == section && line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            }
            return "";
        }

        public void WriteInivalue(string section, string key, string value)
        {
            List<string> lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
            int sectionAt = lines.FindIndex(l => l.Trim() == "[" + section + "]");
            if (sectionAt < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = lines.FindIndex(sectionAt + 1, l => l.Trim().StartsWith("["));
                if (end < 0) end = lines.Count;
                int keyAt = lines.FindIndex(sectionAt + 1, end - sectionAt - 1, l => l.Trim().StartsWith(key + "="));
                if (keyAt >= 0) lines[keyAt] = key + "=" + value;
                else lines.Insert(end, key + "=" + value);
            }
            File.WriteAllLines(path, lines);
        }
    }
}
