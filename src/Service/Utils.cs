/*
 * Static helpers for a service host: they check and convert strings, numbers, JSON and enums, run
 * a character-shift cipher and AES and DES string ciphers, reduce Chinese text to pinyin initials,
 * and read and write logs, data files, CSVs and marker files. Nearly every file helper starts from
 * GetRootPath, which returns the web application's mapped root when an HTTP context exists and the
 * app domain base directory otherwise, so the same call writes to different folders in web and
 * non-web hosts. Per-order data files are written by SaveServiceData, listed oldest first by
 * GetServiceData, and moved between folders by ArchiveDataFile through MoveApiDataFile.
 * GetOrgWhereCondition reads JSON through GetJsonObject and GetJsonValue and turns the org codes
 * it finds into an SQL IN filter. The class holds no fields, so calls share state only through the
 * clock and files on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Mail;
using TWays;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
namespace Soldafen.Service
{
    /// <summary>
    /// 实用方法帮助类
    /// </summary>
    public class Utils
    {
        #region 检验数字
        /// <summary>
        /// 检验输入的日期信息的合法性
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        public static bool CheckDate(string strDate)
        {
            // The result depends only on whether Convert.ToDateTime throws under the current
            // culture. A null string converts to DateTime.MinValue without throwing, so null
            // counts as a valid date.
            try
            {
                DateTime tmpDate = Convert.ToDateTime(strDate);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检验输入的数字的合法性
        /// </summary>
        /// <param name="strNum"></param>
        /// <returns></returns>
        public static bool CheckNumber(string strNum)
        {
            // Same pattern as CheckDate, using Convert.ToDecimal. Null converts to zero and
            // passes, while text such as "abc" throws and yields false.
            try
            {
                decimal Num = Convert.ToDecimal(strNum);
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion 检验数字

        #region 检测json字符串是否合法
        /// <summary>
        /// Any parse failure yields null instead of an exception, including well-formed JSON whose
        /// root is an array. Callers such as GetOrgWhereCondition test for null rather than
        /// catching.
        /// </summary>
        public static JObject GetJsonObject(string json)
        {
            JObject jo = null;
            try
            {
                jo = JObject.Parse(json);
            }
            catch
            {

            }
            return jo;
        }
        public static JArray GetJsonArray(string json)
        {
            JArray jo = null;
            try
            {
                jo = JArray.Parse(json);
                // An empty array such as "[]" is reported as null, just like text that fails to
                // parse, so callers cannot tell an empty list from invalid input.
                if (jo == null || jo.Count == 0)
                    return null;
            }
            catch
            {

            }
            return jo;
        }
        /// <summary>
        /// Returns null when jo is null or the key is absent. With ignoreCase the lookup uses
        /// ordinal case-insensitive matching, so "orgcodes" finds a property named "orgCodes".
        /// </summary>
        public static string GetJsonValue(JObject jo, string key,bool ignoreCase = false)
        {
            if (jo == null) return null;
            JToken jt = null;
            if (ignoreCase)
            {
                jt = jo.GetValue(key, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                jt = jo.GetValue(key);
            }
            // JToken.ToString returns a string value without its quotes, but renders an object or
            // array value as indented JSON text.
            if (jt == null)
                return null;
            else return jt.ToString();
        }

        #endregion 检测json字符串是否合法

        #region 密匙转换
        /// <summary>
        /// 密匙转换
        /// </summary>
        /// <param name="input">原字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="mode">类型(0加密,1为解密)</param>
        /// <returns></returns>
        public static string PasswordOfKey(string input, string key, int mode)
        {
            // Position-keyed shift cipher over the 95 printable ASCII codes 32..126. Mode 0 adds
            // the key character's offset and mode 1 subtracts it, so
            // PasswordOfKey(PasswordOfKey(s, k, 0), k, 1) returns s for printable input. An empty
            // key makes the modulo on the next step divide by zero once the input has at least one
            // character.
            string result = string.Empty;

            int lenInput = input.Length;
            int lenKey = key.Length;

            result = input;

            int iKeyAscii = 0;
            string sChar = string.Empty;
            string sKeyChar = string.Empty;
            int iKeyFetchPosition;
            string sCharResult = string.Empty;
            string sResult = string.Empty;

            for (int i = 0; i < lenInput; i++)
            {

                sChar = result.Substring(i, 1);//从原始密码中截取一个字符 

                // The key is reused cyclically: (i + 1) % lenKey with 0 mapped to lenKey makes the
                // index read at i equal to i % lenKey. With a 3-character key, positions 0,1,2,3
                // use key characters 0,1,2,0.
                iKeyFetchPosition = (i + 1) % lenKey;
                if (iKeyFetchPosition == 0) iKeyFetchPosition = lenKey;
                sKeyChar = key.Substring(iKeyFetchPosition - 1, 1);//从key中取一个字符 

                //从key中取出字符 + 从原始密码中取出字符  = 两个数之和 
                if (mode == 0)// 加密算法 
                {
                    // Each character becomes an offset from 31, so space is 1 and '~' is 95. For
                    // example, 'A' (65) with key 'B' (66) gives 34 + 35 = 69.
                    iKeyAscii = Asc(sChar) - 31 + (Asc(sKeyChar) - 31);
                }
                else if (mode == 1)//解密 算法 
                {
                    // Decryption reverses that step. 'd' (100) with key 'B' gives 69 - 35 = 34,
                    // which later becomes 34 + 31 = 65, that is 'A'.
                    iKeyAscii = Asc(sChar) - 31 - (Asc(sKeyChar) - 31);
                }

                // For printable input the difference is at least 1 - 95 = -94, so adding 95 once
                // brings every decrypt result into 1..94.
                if (iKeyAscii < 0) iKeyAscii = iKeyAscii + 95;//负数 即 上面的数小于key中取出字符 ，采取从127往前退的方法 

                // After the modulo the value is 0..94. The encrypt example 69 stays 69 and becomes
                // 69 + 31 = 100 ('d'), while '~' with key '~' gives 95 + 95 = 190, which becomes
                // 0.
                iKeyAscii = iKeyAscii % 95;//用95求余 保证最终得到的字符在ASCII码可见的 32-126 之间 为什么要求余呢：你两个数求和后不可能还在32-126之间吧，ascii吗表就错了。 

                // Zero stands for offset 95, so it maps to '~' (126); every other value maps to
                // 32..125. This keeps the output printable, and decrypting '~' with key '~' gives
                // 0 again and returns '~'.
                if (iKeyAscii == 0) iKeyAscii = 126;
                else iKeyAscii = iKeyAscii + 31;//最终将得到的数转换成字符，因为95不在可见范围之内用31补位 

                sCharResult = Char(iKeyAscii);//转换成字符 

                sResult = sResult + sCharResult;//得到转换后的密码 

            }

            return sResult;
        }


        /// <summary>
        /// 将字符转换成ASCII码
        /// </summary>
        /// <param name="character">字符串</param>
        /// <returns></returns>
        public static int Asc(string character)
        {
            // ASCIIEncoding replaces any character above 127 with '?', so non-ASCII input is read
            // as 63 and cannot be recovered by PasswordOfKey. A string longer than one character
            // throws.
            if (character.Length == 1)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                int intAsciiCode = (int)asciiEncoding.GetBytes(character)[0];
                return (intAsciiCode);
            }
            else
            {
                throw new System.Exception("Character is not valid.");
            }
        }

        /// <summary>
        /// 将ASCII码转换成字符
        /// </summary>
        /// <param name="asciiCode">ASCII码</param>
        /// <returns></returns>
        public static string Char(int asciiCode)
        {
            // Codes 128..255 pass the range check, but ASCII decoding turns them into '?'. Only
            // 0..127 round-trip through Asc.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new System.Exception("ASCII Code is not valid.");
            }
        }

        #endregion 密匙转换

        #region 格式装换

        /// <summary>
        /// 将字节流转换为字符
        /// </summary>
        /// <param name="btSource"></param>
        /// <returns></returns>
        public static string[] ByteToString(byte[] btSource)
        {
            // The bytes must hold a BinaryFormatter-serialized string[]. DeSerializeBinary rewinds
            // and closes the stream, and the cast throws InvalidCastException for any other
            // payload type.
            MemoryStream ms = new MemoryStream(btSource);
            return (string[])DeSerializeBinary(ms);
        }

        /// <summary>
        /// 将字节流转换为字符
        /// </summary>
        /// <param name="btSource"></param>
        /// <returns></returns>
        public static string[][] ByteToStrings(byte[] btSource)
        {
            // Same as ByteToString, but the payload must be a jagged string[][].
            MemoryStream ms = new MemoryStream(btSource);
            return (string[][])DeSerializeBinary(ms);
        }

        /// <summary>
        /// Utility method. Used to deserialize a memory string into an object.
        /// </summary>
        /// <param name="ms">The memorystream holding the data.</param>
        /// <returns>Object created from data.</returns>
        public static object DeSerializeBinary(MemoryStream ms)
        {
            // Reset the stream's position to the start
            ms.Position = 0;
            // Create a new BinaryFormatter object to de-serialize the stream.
            BinaryFormatter bFormatter = new BinaryFormatter();
            //Call the formatter's Deserialize method to create the object.
            object data = bFormatter.Deserialize(ms);
            // Close the stream to release its resources.
            ms.Close();
            // Return the newly created object.
            return data;
        }


        #endregion 格式装换

        #region 查找字符在数组的位置

        /// <summary>
        /// 查找字符在数组的位置
        /// </summary>
        /// <param name="arys"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int IndexOfAry(string[] arys, string value)
        {
            // A null array throws here. Matching uses string equality (ordinal and case-sensitive)
            // and returns the first matching index, or -1 if none matches.
            if (arys.Length == 0)
            {
                return -1;
            }

            for (int i = 0; i < arys.Length; i++)
            {
                if (arys[i] == value) return i;
            }

            return -1;
        }

        #endregion

        #region 数组转换
        /// <summary>
        /// 数组转换为逗号分隔字符串
        /// </summary>
        /// <param name="Params"></param>
        /// <returns></returns>
        public static string CvToParamsString(string[] Params)
        {
            // Every element, including the last, is followed by a comma, so {"a","b"} gives
            // "a,b,". Null and empty arrays both give "".
            if (Params == null) return "";

            StringBuilder Result = new StringBuilder();
            foreach (string tmp in Params)
            {
                Result.Append(tmp);
                Result.Append(",");
            }

            return Result.ToString();
        }

        /// <summary>
        /// 数组转换为字符字符串
        /// </summary>
        /// <param name="strings"></param>
        /// <returns></returns>
        public static string CvToString(string[] strings)
        {
            // Each element ends with "\n", so {"a","b"} gives "a\nb\n". A null array throws,
            // unlike CvToParamsString.
            string Result = string.Empty;

            foreach (string tmp in strings)
            {
                Result += tmp + "\n";
            }

            return Result;
        }

        #endregion 数组转换

        #region Object转String

        /// <summary>
        /// 将Object转换为String,并处理回车换行转换
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToString(Object obj)
        {
            // Null becomes "". Double quotes, single quotes, CR and LF are then deleted rather
            // than escaped, so "a\"b\r\n" becomes "ab".
            string str = string.Empty;
            if (obj != null)
            {
                str = obj.ToString();
            }
            str = str.Replace("\"", "").Replace("\r", "").Replace("\n", "").Replace("\'", "");
            return str;
        }

        /// <summary>
        /// Same null handling as ToString, but the text is returned unchanged.
        /// </summary>
        public static string ToStringNew(Object obj)
        {
            string str = string.Empty;
            if (obj != null)
            {
                str = obj.ToString();
            }
            return str;
        }

        /// <summary>
        /// Returns at most length characters of the object's text; null or empty text gives "". A
        /// negative length makes the Substring call throw whenever the text is non-empty.
        /// </summary>
        public static string Substring(object strs, int length)
        {
            if (strs == null) return "";
            else if (string.IsNullOrEmpty(strs.ToString())) return "";
            else
            {
                if (strs.ToString().Length > length)
                {
                    strs = strs.ToString().Substring(0, length);
                }

                return strs.ToString();
            }
        }

        public static decimal ConvertToDecimal(string str)
        {
            decimal amount;
            amount = 0;
            if (!string.IsNullOrEmpty(str))
            {
                // The pattern allows an optional sign, digits and at most one dot, so "12.5" and
                // "-3" convert. Text with letters, spaces or thousands separators fails the match,
                // and the method then returns 0 instead of throwing.
                Regex reg = new Regex(@"^[+-]?\d*[.]?\d*$");//精度匹配的正则表达式（用"^[+-]?\d*$"只能匹配数字）
                if (reg.IsMatch(str))
                {
                    amount = Convert.ToDecimal(str);
                }
            }

            return amount;
        }

        public static decimal ConvertToDecimal(object obj)
        {
            decimal amount;
            amount = 0;
            if ((obj != null) && (!string.IsNullOrEmpty(obj.ToString())))
            {
                // The pattern is tested against obj.ToString(), but Convert.ToDecimal receives the
                // original object. A boxed int 5 converts directly, while a double whose text is
                // "1E-05" fails the pattern and gives 0.
                Regex reg = new Regex(@"^[+-]?\d*[.]?\d*$");//精度匹配的正则表达式（用"^[+-]?\d*$"只能匹配数字）
                if (reg.IsMatch(obj.ToString()))
                {
                    amount = Convert.ToDecimal(obj);
                }
            }

            return amount;
        }

        /// <summary>
        /// 判断是否为数字类型
        /// </summary>
        /// <param name="strNumber"></param>
        /// <returns></returns>
        public static bool IsNumber(string strNumber)
        {
            // decimal.TryParse with the current culture accepts thousands separators and
            // surrounding spaces. "1,000" is therefore a number here, although
            // ConvertToDecimal("1,000") returns 0.
            if (string.IsNullOrEmpty(strNumber))
            {
                return false;
            }

            decimal pDecimalNumber = 0;

            return decimal.TryParse(strNumber, out pDecimalNumber);
        }

        /// <summary>
        /// 截取保留小数点后的精度,并且不按系统截取采用第七第八个参数,
        /// </summary>
        /// <param name="objNumber">字符</param>
        /// <param name="decimals">小数精度</param>
        /// <returns></returns>
        public static decimal ToDecimal(object objNumber, int decimals = 0)
        {
            // A null objNumber throws NullReferenceException, and non-numeric text throws
            // FormatException.
            decimal decimalNumber = Convert.ToDecimal(objNumber.ToString());
            // decimals = 0 means no rounding at all, not rounding to a whole number. Otherwise
            // midpoints round away from zero: 2.345 with decimals 2 gives 2.35, where the default
            // banker's rounding would give 2.34.
            if (decimals != 0)
            {
                decimalNumber = Math.Round(decimalNumber, (int)decimals, MidpointRounding.AwayFromZero);
            }
            return decimalNumber;
        }

        /// <summary>
        /// 截取decimal类型
        /// <paramref name="value">数值</paramref>
        /// <paramref name="decimals">小数点位数</paramref>
        /// </summary>
        public static string ToStringX(decimal value, int decimals)
        {
            // Builds a custom format with one "0" per decimal place, for example "0.00" when
            // decimals is 2, so 1.5 prints as "1.50" and trailing zeros are always shown.
            string tmp = "0.";
            for (int i = 0; i < decimals; i++)
            {
                tmp += "0";
            }
            return value.ToString(tmp);
        }


        public static object ToEnum(Type enumType, string strValue)
        {
            // strValue must be an integer string, or int.Parse throws. If no member has that
            // value, Enum.GetName returns null and Enum.Parse throws, so undefined values never
            // yield an enum.
            int value = int.Parse(strValue);

            return Enum.Parse(enumType, Enum.GetName(enumType, value));
        }

        #endregion Object转String

        #region AES加密和解密

        /// <summary>
        ///AES加密
        /// </summary>
        /// <param name="toEncrypt">字符明文</param>
        /// <returns>密文</returns>
        public static string AESEncrypt(string toEncrypt)
        {
            // The key is the UTF-8 bytes of a fixed string. RijndaelManaged accepts only 16, 24 or
            // 32 bytes, and AESDecrypt must use the same text, or earlier ciphertext can no longer
            // be decrypted.
            byte[] key = System.Text.Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_000");
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

            System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
            rDel.Key = key;
            // ECB needs no IV, so equal plaintexts always give equal ciphertexts. PKCS7 pads to
            // the next 16-byte block: 5 bytes become 16, and 16 bytes become 32.
            rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // The result is Base64 text, which is the form AESDecrypt expects.
            return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>
        ///AES解密
        /// </summary>
        /// <param name="toDecrypt">密文</param>
        /// <returns>明文</returns>
        public static string AESDecrypt(string toDecrypt)
        {
            byte[] key = System.Text.Encoding.UTF8.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_000");
            // Invalid Base64 throws FormatException. Wrong key bytes or truncated data usually
            // surface as a CryptographicException from the padding check.
            byte[] toEncryptArray = System.Convert.FromBase64String(toDecrypt);

            System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
            rDel.Key = key;
            rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
            rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // The bytes are read back as UTF-8, the inverse of the encoding AESEncrypt used.
            return System.Text.Encoding.UTF8.GetString(resultArray);
        }
        #endregion AES加密和解密

        #region 汉字转拼音

        /// <summary>
        /// 汉字转拼音
        /// </summary>
        /// <param name="strChinese"></param>
        /// <returns></returns>
        public static string GetFirstSpell(string strChinese)
        {
            char Temp;

            string returnstr = "";

            // Outer spaces are trimmed first, while inner spaces are copied through by the first
            // branch.
            string strnew = strChinese.Trim();

            for (int i = 0; i < strnew.Length; i++)
            {
                Temp = Convert.ToChar(strnew.Substring(i, 1));

                // Printable ASCII from '!' to '~' is copied unchanged. Other characters are
                // compared by their GB18030 code from Ascii. GB2312 level-one hanzi are ordered by
                // pinyin, so each range from one boundary character up to the next maps to one
                // initial letter. I, U and V have no range because no standard pinyin syllable
                // starts with them.
                if (Temp.Equals(' '))

                    returnstr += Temp.ToString();
                else if (Ascii(Temp) >= Ascii('!') && Ascii(Temp) <= Ascii('~'))

                    returnstr += Temp.ToString();

                else if (Ascii(Temp) >= Ascii('啊') && Ascii(Temp) < Ascii('芭'))

                    returnstr += "A";

                else if (Ascii(Temp) >= Ascii('芭') && Ascii(Temp) < Ascii('擦'))

                    returnstr += "B";

                else if (Ascii(Temp) >= Ascii('擦') && Ascii(Temp) < Ascii('搭'))

                    returnstr += "C";

                else if (Ascii(Temp) >= Ascii('搭') && Ascii(Temp) < Ascii('蛾'))

                    returnstr += "D";

                else if (Ascii(Temp) >= Ascii('蛾') && Ascii(Temp) < Ascii('发'))

                    returnstr += "E";

                else if (Ascii(Temp) >= Ascii('发') && Ascii(Temp) < Ascii('噶'))

                    returnstr += "F";

                else if (Ascii(Temp) >= Ascii('噶') && Ascii(Temp) < Ascii('哈'))

                    returnstr += "G";

                else if (Ascii(Temp) >= Ascii('哈') && Ascii(Temp) < Ascii('击'))

                    returnstr += "H";

                else if (Ascii(Temp) >= Ascii('击') && Ascii(Temp) < Ascii('喀'))

                    returnstr += "J";

                else if (Ascii(Temp) >= Ascii('喀') && Ascii(Temp) < Ascii('拉'))

                    returnstr += "K";

                else if (Ascii(Temp) >= Ascii('拉') && Ascii(Temp) < Ascii('妈'))

                    returnstr += "L";

                else if (Ascii(Temp) >= Ascii('妈') && Ascii(Temp) < Ascii('拿'))

                    returnstr += "M";

                else if (Ascii(Temp) >= Ascii('拿') && Ascii(Temp) < Ascii('哦'))

                    returnstr += "N";

                else if (Ascii(Temp) >= Ascii('哦') && Ascii(Temp) < Ascii('啪'))

                    returnstr += "O";

                else if (Ascii(Temp) >= Ascii('啪') && Ascii(Temp) < Ascii('期'))

                    returnstr += "P";

                else if (Ascii(Temp) >= Ascii('期') && Ascii(Temp) < Ascii('然'))

                    returnstr += "Q";

                else if (Ascii(Temp) >= Ascii('然') && Ascii(Temp) < Ascii('撒'))

                    returnstr += "R";

                else if (Ascii(Temp) >= Ascii('撒') && Ascii(Temp) < Ascii('塌'))

                    returnstr += "S";

                else if (Ascii(Temp) >= Ascii('塌') && Ascii(Temp) < Ascii('挖'))

                    returnstr += "T";

                else if (Ascii(Temp) >= Ascii('挖') && Ascii(Temp) < Ascii('昔'))

                    returnstr += "W";

                else if (Ascii(Temp) >= Ascii('昔') && Ascii(Temp) < Ascii('压'))

                    returnstr += "X";

                else if (Ascii(Temp) >= Ascii('压') && Ascii(Temp) < Ascii('匝'))

                    returnstr += "Y";

                else if (Ascii(Temp) >= Ascii('匝')) returnstr += "Z";
                else returnstr += Temp.ToString();
            }

            // One output character is produced per input character, so "中文 ab" yields a
            // 5-character result.
            return returnstr;
        }

        /// <summary>
        /// ASCII码转换
        /// </summary>
        /// <param name="chr"></param>
        /// <returns></returns>
        private static int Ascii(char chr)
        {
            // Single-byte GB18030 codes are ASCII and are returned as 0..127. Two-byte codes are
            // made negative: first byte 0xB0 and second byte 0xA1 give 176*256 + 161 - 65536 =
            // -20319. Hanzi therefore compare among themselves in code order, and all of them sort
            // below ASCII.
            System.Text.Encoding asciiEncoding = System.Text.Encoding.GetEncoding("GB18030");
            byte[] byteArray = asciiEncoding.GetBytes(chr.ToString().Trim());
            if (byteArray.Length == 2)
            {
                return byteArray[0] * 256 + byteArray[1] - 65536;
            }
            else if (byteArray.Length == 1)
            {
                return (int)(byteArray[0]);
            }
            else
            {
                // Any other byte count, such as a four-byte GB18030 sequence or an empty string,
                // yields 0.
                return 0;
            }
        }
        #endregion 汉字转拼音


        #region 记日志

        /// <summary>
        /// 记日志
        /// </summary>
        /// <param name="fullFileName">日志路径</param>
        /// <param name="strMsg">日志内容</param>
        /// <param name="IsAppend">是否追加</param>
        public static void LogMessage(string fullFileName, string strMsg, bool IsAppend)
        {
            // Each entry is the message, then "--", a timestamp whose time part uses hyphens
            // (HH-mm-ss) so it stays file-name friendly, and then CRLF.
            string message = strMsg + "--" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "\r\n";
            if (IsAppend)
            {
                // AppendAllText creates the file if it is missing. WriteAllText below replaces the
                // whole file with this one entry. Neither creates missing directories, so callers
                // such as SaveLog create them first.
                File.AppendAllText(fullFileName, message);
            }
            else
            {
                File.WriteAllText(fullFileName, message);
            }
        }

        #endregion 记日志

        #region 获取应用程序根目录
        /// <summary>
        /// 获取应用程序根目录
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath()
        {
            string rootPath = string.Empty;
            // Under ASP.NET, MapPath("~/") gives the site's physical root. Without a request
            // context, such as on a background thread or in a service host, the app domain base
            // directory is used.
            if (HttpContext.Current != null)
            {
                rootPath = HttpContext.Current.Server.MapPath("~/");
            }
            else
            {
                rootPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            return rootPath;
        }
        #endregion 获取应用程序根目录

        #region 记录日志
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="fileName"></param>
        public static void SaveLog(string dir, string fileName, string message)
        {
            try
            {
                // The log lands at root\dir\fileName.log. The directory is created on demand, and
                // every write appends.
                string savePath = GetRootPath();
                savePath = Path.Combine(savePath, dir);
                if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);
                LogMessage(savePath + "\\" + fileName + ".log", message, true);
            }
            catch (Exception ex)
            {
                // Any failure is recorded in SysError.log at the root, and a failure of that
                // fallback is swallowed too, so SaveLog never throws to its caller.
                try
                {
                    string dyPath = GetRootPath();
                    LogMessage(dyPath + "//SysError.log", "记录本地日志出错" + ex.Message, true);
                }
                catch
                {

                }
            }
        }
        #endregion 记录日志

        #region 格式转换

        public static string GetTableToJson(DataSet ds)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");

            // Only the first table is serialized; a DataSet with no tables throws. The output is
            // {"LIST": [ ...rows... ]} with indented row objects.
            string jsonT = JsonConvert.SerializeObject(ds.Tables[0], Newtonsoft.Json.Formatting.Indented);
            sb.Append("\"LIST\":");
            sb.Append(jsonT);

            sb.Append("}");
            return sb.ToString();
        }
        #endregion 格式转换

        #region 从配置文件中读键和写键
        /// <summary>
        /// 从配置文件中读键
        /// </summary>
        /// <param name="fileName">文件名称不带后缀</param>
        /// <param name="section">部分</param>
        /// <param name="key">键</param>
        /// <returns>返回值</returns>
        public static string ReadIniFile(string iniFileName,string section, string key)
        {
            // The file is looked up directly under the root returned by GetRootPath. An empty file
            // is created when it is missing, so IniFile always receives an existing path.
            string iniPath = GetRootPath()+"\\"+iniFileName;

            if (!File.Exists(iniPath))
            {
                FileStream fs = File.Create(iniPath);
                fs.Close();
            }

            // IniFile.ReadInivalue produces the returned value from the section and key.
            IniFile configFile = new IniFile(iniPath);
            //读取键值
            return configFile.ReadInivalue(section, key);
        }

        /// <summary>
        /// 在配置文件中写键值
        /// </summary>
        /// <param name="fileName">文件名称不带后缀</param>
        /// <param name="section">部分</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public static void WriteIniFile(string iniFileName,string section, string key, string value)
        {
            // Same path rule and empty-file creation as ReadIniFile, so a write to a new file name
            // starts from an empty file.
            string iniPath = GetRootPath() + "\\" + iniFileName;
            
            if (!File.Exists(iniPath))
            {
                FileStream fs = File.Create(iniPath);
                fs.Close();
            }

            IniFile configFile = new IniFile(iniPath);
            configFile.WriteInivalue(section, key, value);
        }
        #endregion

        #region 随机数

        public static string Random()
        {
            // Produces 26 characters: 14 for the date and time to the second, six sub-second
            // digits, and six digits from RandomN. Two calls in the same clock tick still differ
            // only by the six random digits.
            return DateTime.Now.ToString("yyyyMMddHHmmssffffff") + RandomN("NNNNNN");
        }

        public static int RandomNumber
        {
            get
            {
                // This is a sum of clock fields, not a random draw, and each field reads
                // DateTime.Now separately. Different moments can give the same sum: second 1 with
                // minute 2 adds up the same as second 2 with minute 1.
                return DateTime.Now.Millisecond + DateTime.Now.Second + DateTime.Now.Minute + DateTime.Now.Hour + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Year;
            }
        }

        /// <summary>
        /// <para>返回随机含指定模板的随机数,值越小随机性越强</para>
        /// </summary>
        /// <param name="inTemplate">
        /// <para>U:大写英文字母</para>
        /// <para>L:小写英文字母</para>
        /// <para>N:数字</para>
        /// <para>A:英数</para>
        /// <para>S:字符</para>
        /// <para>ANY OTHER CHAR:ANY OTHER CHAR TO GENERATE</para>
        /// <para>EXAMPLE:NNNN-YYYY-AASS-NN</para>
        /// </param>
        /// <param name="notInChar">尽量不使用的字符串</param>
        /// <returns></returns>
        public static string RandomN(string inTemplate = "NNNNNN", string notInChar = "")
        {
            string template = "";
            string charCol = "";
            string toGuid = "";
            int iCnt = 0;

            // One output character is produced per template character. Matching ignores case, so
            // "n" acts like "N".
            for (int i = 0; i != inTemplate.Length; i++)
            {
                template = inTemplate.Substring(i, 1);
                if (template.ToUpper() == "U")
                {
                    charCol = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                }
                else if (template.ToUpper() == "L")
                {
                    charCol = "abcdefghijklmnopqrstuvwxyz";
                }
                else if (template.ToUpper() == "N")
                {
                    charCol = "0123456789";
                }
                else if (template.ToUpper() == "A")
                {
                    charCol = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
                }
                else if (template.ToUpper() == "S")
                {
                    charCol = "~!@#$%^&*()_+-}{|\":;?.,<>[] /\\";
                }
                else
                {
                    // Any other template character, including separators such as '-', draws from
                    // this combined set rather than being copied into the output.
                    charCol = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789~!@#$%^&*()_+-}{|\":;?.,<>[] /\\";
                }

                if (!string.IsNullOrEmpty(notInChar))
                {
                    // notInChar is removed as one whole substring, not character by character.
                    // "01" removes the "01" run from the digits and leaves "23456789", while "10"
                    // removes nothing. If the removal empties the set, the Substring call below
                    // throws.
                    charCol = charCol.Replace(notInChar, "");
                }

                // A fresh Random is seeded from the first four bytes of a new GUID for every
                // character. This avoids identical sequences from Random instances created within
                // the same clock tick.
                byte[] b = Guid.NewGuid().ToByteArray();
                int seed = BitConverter.ToInt32(b, 0);
                Random rnd = new Random(seed);
                // NextDouble is below 1, so the floor lies in 0..Length-1 and always indexes a
                // valid character.
                iCnt = Convert.ToInt32(Math.Floor(charCol.Length * rnd.NextDouble()));
                toGuid += charCol.Substring(iCnt, 1);
            }

            return toGuid;
        }

        #endregion 随机数


        #region DES加密解密

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="input">密码</param>
        /// <returns></returns>
        public static string DecryptString(string input)
        {
            // Empty input is returned as is, and null input throws. The key and IV below must
            // match those in EncryptString byte for byte.
            if (input.Equals(string.Empty))
            { return input; }

            byte[] rgbKeys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            byte[] rgbIVs = { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };
            byte[] inputByteArray = new byte[input.Length];

            // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the fixed IV is
            // used to decrypt the first block.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // The input must be the Base64 text produced by EncryptString. Otherwise this throws
            // FormatException, or the final flush throws on bad padding.
            inputByteArray = Convert.FromBase64String(input);//将输入的字符串转换为Base64String
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(rgbKeys, rgbIVs), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock processes the last block and strips the padding before the buffer is
            // read.
            cs.FlushFinalBlock();
            Encoding encoding = new UTF8Encoding();
            return encoding.GetString(ms.ToArray());//转为string返回
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="input">密码</param>
        /// <returns></returns>
        public static string EncryptString(string input)
        {
            // Mirrors DecryptString: UTF-8 bytes are encrypted with the same fixed key and IV, and
            // the ciphertext is returned as Base64.
            if (input.Equals(string.Empty))//如果为空，则返回空
            { return input; }

            byte[] rgbKeys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            byte[] rgbIVs = { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18 };

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.UTF8.GetBytes(input);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(rgbKeys, rgbIVs), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            return Convert.ToBase64String(ms.ToArray());
        }
        #endregion DES加密解密

        #region JSON转Datatable
        public static System.Data.DataTable JsonToTable(string json)
        {
            // The text is parsed twice: once as a JArray for the row values and once as a
            // DataTable so Newtonsoft infers the columns. Input whose root is not an array leaves
            // jsonarr null, and the loop below then throws.
            JArray jsonarr = JsonConvert.DeserializeObject(json) as JArray;
            System.Data.DataTable dt = JsonConvert.DeserializeObject(json, (typeof(System.Data.DataTable))) as System.Data.DataTable;
            // Only the inferred schema is kept. Clone copies columns without rows, and
            // DataColumn.DataType can be changed only while a table holds no data.
            dt.Rows.Clear();

            System.Data.DataTable dtNew = dt.Clone();
            dtNew.TableName = "Table1";
            foreach (DataColumn var in dtNew.Columns)
            {
                Type data = var.DataType;
                // Integer and floating columns are widened to decimal, so values such as 1 and 1.5
                // in one column both fit.
                if (data == typeof(sbyte) || data == typeof(byte) || data == typeof(short) || data == typeof(ushort) || data == typeof(int) ||
            data == typeof(uint) || data == typeof(long) || data == typeof(ulong) || data == typeof(float) || data == typeof(double))//数值型的统统转为decimal类型
                {
                    var.DataType = typeof(decimal);
                }
            }

            foreach (JObject jo in jsonarr)
            {
                DataRow row = dtNew.NewRow();
                foreach (JProperty jp in jo.AsJEnumerable())
                {
                    string name = jp.Name;
                    // Each property value becomes text through TWays.Utils.ToString, and assigning
                    // text to the row lets the DataTable convert it to the column type.
                    string value = TWays.Utils.ToString(jp.Value);
                    if (!string.IsNullOrEmpty(value))
                    {

                        // Empty values stay DBNull. Properties without a column in the inferred
                        // schema are skipped instead of adding columns.
                        if (dt.Columns.Contains(name))
                        {
                            row[name] = value;
                        }
                    }
                }

                dtNew.Rows.Add(row);
            }

            // AcceptChanges marks every added row as Unchanged, so the table does not report them
            // as pending inserts.
            dtNew.AcceptChanges();
            return dtNew;
        }
        #endregion JSON转Datatable

        #region 参数工具类
        /// <summary>
        /// 返回交易编码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetParamTaskCode(object param)
        {
            string Code = string.Empty;
            //先取交易编码
            Hashtable htb = new Hashtable();
            // Only an exact Hashtable type is read; subclasses and other types give "". A
            // Hashtable without "SERVICE_TYPE" throws NullReferenceException when ToString is
            // called on the missing value, and a null param throws as well.
            if (param.GetType() == htb.GetType())
            {
                htb = param as Hashtable;
                Code = htb["SERVICE_TYPE"].ToString();
            }

            return Code;
        }
        #endregion 参数工具类

        #region 截取字符（汉字占2个字节,英文字符1个字节）
        /// <summary>
        /// 截取字符（汉字占2个字节,英文字符1个字节）
        /// </summary>
        /// <param name="str"></param>
        /// <param name="byteCount"></param>
        /// <returns></returns>
        public static string CutStringByte(string str, int byteCount)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            // The early return compares the byte count under Encoding.Default, while the loop
            // below weighs each character above 127 as 2 and every other character as 1.
            if (System.Text.Encoding.Default.GetByteCount(str) < byteCount)
            {
                return str;
            }
            int j = 0;
            int i = 0;
            foreach (Char c in str)
            {
                if (c > 127)
                {
                    // 如果是汉字 
                    j += 2;
                }
                else
                {
                    j++;
                }

                // i counts the characters whose running weight stays below byteCount. For
                // "abcdefghij" with byteCount 5, the weight reaches 5 at 'e', so i is 4.
                if (j < byteCount)
                    i++;
                else
                {
                    break;
                }
            }
            // Three more characters are removed to make room for "...". In the example above,
            // Substring(0, 1) gives "a...". When i is below 3 the length is negative and Substring
            // throws.
            str = str.Substring(0, i - 3) + "...";
            return str;

        }
        #endregion 截取字符（汉字占2个字节,英文字符1个字节）

        #region 将数据存到服务日志目录

        public static bool SaveServiceData(string dataDir, string ArchiveErrDir, string orderId, string fileName, string content)
        {
            // savePath is already rooted, so Path.Combine with the root again returns savePath
            // unchanged. The file ends up at root\dataDir\ArchiveErrDir\orderId\fileName and
            // replaces any existing file.
            string savePath = Path.Combine(GetRootPath(), dataDir, ArchiveErrDir, orderId);
            string pathTarge = GetRootPath();
            pathTarge = Path.Combine(pathTarge, savePath);
            if (!Directory.Exists(pathTarge)) Directory.CreateDirectory(pathTarge);

            File.WriteAllText(pathTarge + "\\" + fileName, content);
            return true;
        }

        public static bool SaveServiceData(string dataDir, string orderId, string fileName, string content)
        {
            // Files without an order id go to the ArchiveErr subfolder, which GetServiceData
            // skips, so they are never listed for processing.
            if (string.IsNullOrEmpty(orderId)) orderId = "ArchiveErr";
            string savePath = Path.Combine(GetRootPath(), dataDir, orderId);
            string pathTarge = GetRootPath();
           

            pathTarge = Path.Combine(pathTarge, savePath);
            if (!Directory.Exists(pathTarge)) Directory.CreateDirectory(pathTarge);

            File.WriteAllText(pathTarge + "\\" + fileName, content);
            return true;
        }

        /// <summary>
        /// Only files directly inside first-level subfolders of root\dataDir are collected,
        /// skipping Archive and ArchiveErr. A missing dataDir gives an empty list.
        /// </summary>
        public static List<FileInfo> GetServiceData(string dataDir)
        {
            List<FileInfo> rltList = new List<FileInfo>();
            string pathRoot = Path.Combine(GetRootPath(), dataDir);
            if (Directory.Exists(pathRoot))
            {
                DirectoryInfo dirRoot = new DirectoryInfo(pathRoot);
                DirectoryInfo[] subDirs = dirRoot.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                {
                    if (subDir.Name != "Archive" && subDir.Name != "ArchiveErr")
                    {
                        rltList.AddRange(subDir.GetFiles());
                    }
                }
                // Files are sorted oldest first by creation time, so callers handle them in
                // arrival order.
                rltList.Sort(delegate (FileInfo x, FileInfo y) { return x.CreationTime.CompareTo(y.CreationTime); });
            }

            return rltList;
        }

        /// <summary>
        /// Chooses source and target folders under dataDir from isOk and passes them to
        /// MoveApiDataFile, with orderId as the subfolder and tag and guid forming the file name.
        /// </summary>
        public static void ArchiveDataFile(string dataDir, string orderId, string tag, string guid, bool isOk)
        {
            string pathSource = Path.Combine(GetRootPath(), dataDir);

            string pathTargeArchive = Path.Combine(GetRootPath(), dataDir + "\\Archive");
            string pathTargeArchiveErr = Path.Combine(GetRootPath(), dataDir + "\\ArchiveErr");

            string pathTarge = pathTargeArchive;
            bool rlt = false;
            if (isOk)
            {
                pathSource = pathTargeArchiveErr;
                rlt = Utils.MoveApiDataFile(orderId, tag, guid, pathSource, pathTarge);
            }
            else
            {
                pathTarge = pathTargeArchiveErr;
                rlt = Utils.MoveApiDataFile(orderId, tag, guid, pathSource, pathTarge);
            }
        }
        #endregion 将数据存到服务日志目录

        #region API文件移动
        /// <summary>
        /// API文件移动
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="cmd"></param>
        /// <param name="guid"></param>
        /// <param name="pathSource"></param>
        /// <param name="pathTarge"></param>
        /// <returns></returns>
        public static bool MoveApiDataFile(string dir, string cmd, string guid, string pathSource, string pathTarge)
        {
            // The file name is cmd + "#" + guid + ".dat"; for example cmd "PAY" and guid "abc"
            // give "PAY#abc.dat".
            string fileName = cmd + "#" + guid + ".dat";
            return MoveApiDataFile(dir, fileName, pathSource, pathTarge);
        }

        public static bool MoveApiDataFile(string dir, string fileName, string pathSource, string pathTarge)
        {
            string sourceFilePath = string.Empty;
            string targeFilePath = string.Empty;
            // Path resolution uses substring tests. A path that contains the file name is taken as
            // the full file path. A path that contains dir gets only the file name appended.
            // Otherwise both dir and the file name are appended, so "root\data\ArchiveErr" with
            // dir "A1" becomes "root\data\ArchiveErr\A1\PAY#abc.dat". An empty dir always matches
            // the second test.
            if (pathSource.Contains(fileName)) sourceFilePath = pathSource;
            else if (pathSource.Contains(dir) && !pathSource.Contains(fileName)) sourceFilePath = Path.Combine(pathSource, fileName);
            else sourceFilePath = Path.Combine(pathSource, dir, fileName);

            // A missing source returns false without touching the target. File.Move throws if the
            // target file already exists.
            if (File.Exists(sourceFilePath))
            {
                if (pathTarge.Contains(fileName)) targeFilePath = pathTarge;
                else if (pathTarge.Contains(dir) && !pathTarge.Contains(fileName)) targeFilePath = Path.Combine(pathTarge, fileName);
                else targeFilePath = Path.Combine(pathTarge, dir, fileName);

                string tmpPath = Path.GetDirectoryName(targeFilePath);
                // The target folder is created first because File.Move does not create
                // directories.
                if (!Directory.Exists(tmpPath)) Directory.CreateDirectory(tmpPath);
                File.Move(sourceFilePath, targeFilePath);
                return true;
            }
            else
                return false;
        }
        #endregion API文件移动

        #region 递归删除内容以及文件夹
        /// <summary>
        /// 递归删除内容以及文件夹
        /// </summary>
        /// <param name="dir"></param>
        public static void DeleteFolder(string dir)
        {
            if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
            {
                // Files are deleted one by one and subfolders are handled by recursion before the
                // folder itself is removed. A missing folder is ignored, and a file that cannot be
                // deleted, such as a read-only one, throws.
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(d))
                        File.Delete(d); //直接删除其中的文件
                    else
                        DeleteFolder(d); //递归删除子文件夹
                }
                Directory.Delete(dir, true); //删除已空文件夹
            }
        }
        #endregion

        #region 保存消息
        /// <summary>
        /// 保存消息
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fileName"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public static bool SaveMessage(string dir, string fileName, string message)
        {
            string savePath = GetRootPath();
            savePath = Path.Combine(savePath, dir);
            // Writes root\dir\fileName.dat and overwrites any earlier content. The method returns
            // true or throws.
            if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);

            File.WriteAllText(savePath + "\\" + fileName + ".dat", message);
            return true;
        }

        #endregion 保存消息

        #region 保存CSV
        /// <summary>
        /// 保存CSV文件
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="fileName"></param>
        /// <param name="content"></param>
        public static void SaveCsv(string dir, string fileName, string content)
        {
            try
            {
                string savePath = GetRootPath();
                savePath = Path.Combine(savePath, dir);
                if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);
                string filePath = savePath + "\\" + fileName + ".csv";
                // Content is appended in GBK encoding, so repeated calls add rows to the same
                // file. The caller supplies line endings and separators.
                File.AppendAllText(filePath, content, Encoding.GetEncoding("GBK"));
            }
            catch (Exception ex)
            {
                // Failures are handled as in SaveLog: they are logged to SysError.log, and a
                // failure of that fallback is swallowed, so SaveCsv never throws.
                try
                {
                    string dyPath = GetRootPath();
                    LogMessage(dyPath + "//SysError.log", "记录本地日志出错" + ex.Message, true);
                }
                catch
                {

                }
            }
        }

        #endregion 保存CSV

        #region 标记文件完成
        /// <summary>
        /// 标记文件完成
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orgCode"></param>
        public static void MarkComplate(string type, string orgCode)
        {
            // The marker folder name carries the type plus month and day only, for example "X0315"
            // for type "X". HasComplate therefore sees only markers created on the same calendar
            // day of the month.
            string path = Path.Combine(GetRootPath(), "Archive", type + DateTime.Now.ToString("MMdd"));
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            string path2 = Path.Combine(path, orgCode + ".TXT");
            if (!File.Exists(path2))
            {
                // Creates an empty marker file; its existence alone is what HasComplate checks.
                // Close releases the handle so later checks and deletes are not blocked.
                File.Create(path2).Close();
            }
        }

        /// <summary>
        /// 是否文件已完成
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        public static bool HasComplate(string type, string orgCode)
        {
            bool complate = false;

            string path = Path.Combine(GetRootPath(), "Archive", type + DateTime.Now.ToString("MMdd"));
            string path2 = Path.Combine(path, orgCode + ".TXT");
            if (File.Exists(path2))
            {
                complate = true;
            }

            return complate;
        }

        public static bool HasFlowControlLog(string type)
        {
            string pathLog = Path.Combine(GetRootPath(), "Archive", type + "FlowControlLog");
            // The file name has minute precision, so the check is true only if WriteFlowControlLog
            // wrote during the current minute.
            string pathDateLog = Path.Combine(pathLog, DateTime.Now.ToString("yyyy-MM-dd HH-mm") + ".TXT");

            if (File.Exists(pathDateLog)) return true;
            else return false;
        }

        public static void WriteFlowControlLog(string type, DateTime date, string result)
        {
            string pathLog = Path.Combine(GetRootPath(), "Archive", type + "FlowControlLog");
            if (!Directory.Exists(pathLog)) Directory.CreateDirectory(pathLog);

            // The file name comes from DateTime.Now at minute precision rather than from the date
            // argument, so it matches what HasFlowControlLog checks in the same minute.
            string pathDateLog = Path.Combine(pathLog, DateTime.Now.ToString("yyyy-MM-dd HH-mm") + ".TXT");
            File.AppendAllText(pathDateLog, result, Encoding.GetEncoding("GBK"));
        }
        #endregion 标记文件完成

        #region 获取应用程序在指定目录下下的Org子目录
        /// <summary>
        /// 获取应用程序在指定目录下的Org子目录
        /// </summary>
        /// <returns></returns>
        public static List<string>  GetOrgCodes(string pathRoot)
        {
            List<string> orgCodeList = new List<string>();
            if (Directory.Exists(pathRoot))
            {
                DirectoryInfo dirRoot = new DirectoryInfo(pathRoot);
                DirectoryInfo[] subDirs = dirRoot.GetDirectories();
                foreach (DirectoryInfo subDir in subDirs)
                {
                    // Only subfolders that hold at least one file directly (not in deeper folders)
                    // count. A missing root gives an empty list.
                    if (subDir.GetFiles().Length > 0)
                    {
                        if (!orgCodeList.Contains(subDir.Name)) orgCodeList.Add(subDir.Name);
                    }
                }
            }

            return orgCodeList;
        }
        #endregion 获取应用程序目录下的Org子目录

        #region 根据JSON对象过滤OrgCode数据
        /// <summary>
        /// 根据JSON对象过滤OrgCode数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetOrgWhereCondition(object param)
        {
            string DATA = string.Empty;
            Hashtable node = new Hashtable();
            // A Hashtable supplies its "DATA" entry, and a missing entry throws. Any other object
            // is used through its ToString text, and a null param throws.
            if (param.GetType() == node.GetType())
            {
                node = param as Hashtable;
                DATA = node["DATA"].ToString();
            }
            else
                DATA = param.ToString();

            string result = string.Empty;
            if (!string.IsNullOrEmpty(DATA))
            {
                JObject jData = Utils.GetJsonObject(DATA);
                if (jData != null)
                {
                    // Looks up "orgCodes" case-insensitively. Invalid JSON, a missing key or an
                    // empty value gives "", which adds no filter.
                    string orgStr = Utils.GetJsonValue(jData, "orgCodes", true);
                    result = GetOrgWhereConditionByStr(orgStr);
                }
            }

            return result;
        }

        private static string GetOrgWhereConditionByStr(string orgCodes)
        {
            string where = string.Empty;
            if (!string.IsNullOrEmpty(orgCodes))
            {
                // Codes may be separated by commas or pipes, and empty pieces are dropped:
                // "A01|B02,,C03" gives three codes.
                List<string> orgList = new List<string>(orgCodes.Split(new string[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries));
                where = GetOrgWhereConditionByList(orgList);
            }

            return where;
        }

        /// <summary>
        /// 根据OrgCodes集合参数,生成可用于复制到DS文件中查询的SQL语句WHERE部分. 查询时亦用此where.
        /// </summary>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public static string GetOrgWhereConditionByList(List<string> orgCodes)
        {
            string result = string.Empty;
            if (orgCodes.Count > 0)
            {
                // The column name is fixed, so the caller's query must alias the org table as GOR.
                // An empty list returns "" and leaves the query unfiltered, and a null list
                // throws.
                string key = "GOR.ORG_CODE";
                StringBuilder sbd = new StringBuilder("");
                sbd.Append(" ").Append(key).Append(" IN (");
                for (int i = 0; i < orgCodes.Count; i++)
                {
                    // Single quotes are doubled for SQL literals, and a null entry becomes ''.
                    // ["A","B'"] produces " AND ( GOR.ORG_CODE IN ('A','B''') )".
                    sbd.Append("'").Append((orgCodes[i] ?? "").Replace("'", "''") + "',");
                    // 防止ORG_CODE过多超出上限,现按1000个分批查询
                    if ((i + 1) % 1000 == 0 && (i + 1) < orgCodes.Count)
                    {
                        // After every 1000th code, the trailing comma is dropped and a new IN list
                        // joined by OR is opened, so 2500 codes give three IN lists. The (i + 1) <
                        // Count test stops an empty IN () from opening when the count is an exact
                        // multiple of 1000.
                        sbd.Remove(sbd.Length - 1, 1);
                        sbd.Append(") OR ").Append(key).Append(" IN (");
                    }
                }
                // Removes the comma after the last code before closing the final IN list.
                sbd.Remove(sbd.Length - 1, 1);
                sbd.Append(") ");
                result = " AND (" + sbd.ToString() + ")";
            }

            return result;
        }
        #endregion 根据JSON对象过滤OrgCode数据
    }

}
