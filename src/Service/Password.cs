/*
 * Replaces each character found in a lookup table with its mapped value, keeps every other
 * character unchanged, and can reverse the result. The default constructor fills a forward table
 * of digit pairs and a second table holding the same pairs swapped. The other constructor takes
 * the caller's forward table instead and leaves the swapped table empty.
 */
using System;
using System.Collections;

namespace Soldafen.Service
{
    public class Password
    {
        private Hashtable _HtPassword = new Hashtable();

        private Hashtable _HtPasswordReverse = new Hashtable();

        public Password()
        {
            _HtPassword.Clear();
            _HtPassword.Add("0","3");
            _HtPassword.Add("1","5");
            _HtPassword.Add("2","8");
            _HtPassword.Add("3","4");
            _HtPassword.Add("4","7");
            _HtPassword.Add("5","9");
            _HtPassword.Add("6","2");
            _HtPassword.Add("7","1");
            _HtPassword.Add("8","0");
            _HtPassword.Add("9","6");

            _HtPasswordReverse.Clear();
            // Holds every forward pair with key and value swapped, so looking up a mapped digit
            // here returns the digit it came from.
            _HtPasswordReverse.Add("3" ,"0");
            _HtPasswordReverse.Add("5" ,"1");
            _HtPasswordReverse.Add("8" ,"2");
            _HtPasswordReverse.Add("4" ,"3");
            _HtPasswordReverse.Add("7" ,"4");
            _HtPasswordReverse.Add("9" ,"5");
            _HtPasswordReverse.Add("2" ,"6");
            _HtPasswordReverse.Add("1" ,"7");
            _HtPasswordReverse.Add("0" ,"8");
            _HtPasswordReverse.Add("6", "9");
        }

        public Password(Hashtable htPassword)
        {
             // Only the forward table is replaced. Lookups are by one-character strings, so only
             // such keys can ever match.
             _HtPassword = htPassword;
        }



        /// <summary>
        /// 获取加密后的密码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetEncryptValue(string code)
        {
            return GetEncryptValue(code, false);
        }

        /// <summary>
        /// 获取加密后的密码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="reverse"></param>
        /// <returns></returns>
        public string GetEncryptValue(string code, bool reverse)
        {
            //获取密码参数
            //账户+密码+身份证（或者股东卡）
            var value = string.Empty;
            // Each character is looked up as a one-character string. With the default table, "12a"
            // becomes "58a", and with reverse set it is returned as "a85". An empty code gives an
            // empty string, and a null code throws on Length.
            for (var i = 0; i < code.Length; i++)
            {
                var subValue = code[i].ToString();
                if (_HtPassword.Contains(subValue))
                {
                    value += _HtPassword[subValue].ToString();
                }
                else
                {
                    value += subValue;
                }
            }

            //密码反转
            if (reverse)
            {
                value = Reverse(value);
            }
            return value;
        }

        /// <summary>
        /// 反转string字符串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string Reverse(string text)
        {
            string result = string.Empty;
            // Appends characters from last to first, so "abc" gives "cba" and an empty text gives
            // an empty string.
            for (int i = text.Length - 1; i >= 0;i-- )
            {
                result += text[i].ToString();
            }
            return result;
        }
    }
}
