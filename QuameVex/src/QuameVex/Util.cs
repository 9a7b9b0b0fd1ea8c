/*
 * Static string checks for input validation. They cover a search for listed special characters,
 * two phone-number patterns, and a digit-count test for plain or decimal numbers.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace QuameVex
{
    public class Util
    {
        /// <summary>
        /// Returns the first listed token found in itemStr, checked in array order, or an empty
        /// string when none occur. A null itemStr throws.
        /// </summary>
        public static string CheckSql(string itemStr)
        {
            string[] sqlStrArray = new string[] { "'", "\"", "&", "||", "@", "%", "*", "(", ")", "--", "[", "]" };
            foreach (var item in sqlStrArray)
            {
                if (itemStr.Contains(item))
                    return item;
            }
            return string.Empty;
        }

        /// <summary>
        /// 校验手机号码
        /// </summary>
        /// <param name="itemStr"></param>
        /// <returns></returns>
        public static bool CheckPhone(string itemStr)
        {
            // Accepts exactly 11 digits: a 1, then 3, 4, 5, 7 or 8, then nine more digits, e.g.
            // "13812345678".
            Regex mobile = new Regex(@"^1[34578]\d{9}$");
            return mobile.IsMatch(itemStr);

        }

        /// <summary>
        /// 国际手机号校验
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public static bool CheckWorldMobileFormat(string mobile)
        {
            // Requires a plus sign, 1 to 5 digits, a single whitespace character, then 1 to 14
            // digits, e.g. "+86 13812345678".
            if (Regex.IsMatch(mobile, @"^\+[\d]{1,5}\s[\d]{1,14}$"))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 是否为数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsNumber(string s)
        {
            // Up to six integer digits and no fractional part.
            return IsNumber(s, 6, 0);
        }

        /// <summary>
        /// 是否为数字
        /// </summary>
        /// <param name="s"></param>
        /// <param name="precision"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static bool IsNumber(string s, int precision, int scale)
        {
            if (precision == 0 && scale == 0)
            {
                return false;
            }

            // With precision 6 and scale 2 the pattern becomes (^\d{1,6}\.\d{0,2}$)|(^\d{1,6}$),
            // so "123", "12.5" and even "12." match, while "1234567" does not.
            string reg = "(^\\d{1," + precision + "}";
            if (scale > 0)
            {
                reg += "\\.\\d{0," + scale + "}$)|" + reg;
            }
            reg += "$)";
            return Regex.IsMatch(s, reg);
        }

    }
}
