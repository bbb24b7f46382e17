/*
 * Turns an eight-character product code into a 13-digit numeric bar code. Generate strips
 * whitespace and checks the length. CharacterToNumber then widens four of the eight positions to
 * two digits each, reaching 12 digits. GetVerifyCode appends one check digit computed from those
 * 12.
 */
using System;
using System.Text.RegularExpressions;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 样式条形码实体
    /// </summary>
    public static class ProductBarCode
    {
        /// <summary>
        /// 产品货号长度(8位)
        /// </summary>
        private const int ProductCodeLength = 8;

        /// <summary>
        /// 生成产品条形码
        /// </summary>
        /// <param name="productItemCode">产品SKU集合</param>
        /// <returns>产品SKU条形码</returns>
        public static string Generate(string productItemCode)
        {
            
            // Null or empty input returns an empty string instead of throwing. Input made only of
            // whitespace passes this test but fails the length check below.
            if (string.IsNullOrEmpty(productItemCode))
            {
                return "" ;
            }

            productItemCode = Regex.Replace(productItemCode, @"\s", "");
            if (productItemCode.Length != ProductCodeLength)
            {
                throw new Exception(string.Format("productItemCode must be {0} byte,the code is {1}", ProductCodeLength, productItemCode));
            }

            string code12 = CharacterToNumber(productItemCode);
            string verifyCode = GetVerifyCode(code12);
            string barCode = code12 + verifyCode;

            return barCode;            
        }


        /// <summary>
        /// 字母更换为数字
        /// </summary>
        /// <param name="productItemCode">产品SKU</param>
        /// <returns>去除字母的条形码</returns>
        private static string CharacterToNumber(string productItemCode)
        {
            char[] itemCodeChar = productItemCode.ToCharArray();

            // Zero-based positions 1, 5, 6 and 7 become two characters each and the other four
            // stay single, giving 1+2+1+1+1+2+2+2 = 12. For example, "1A234B5C" becomes
            // "1"+"10"+"234"+"11"+"05"+"12" = "110234110512".
            string secondCode = SingleToDouble(itemCodeChar[1]);
            string code6 = SingleToDouble(itemCodeChar[5]);
            string code7 = SingleToDouble(itemCodeChar[6]);
            string code8 = SingleToDouble(itemCodeChar[7]);

            string result = itemCodeChar[0] + secondCode + itemCodeChar[2] + itemCodeChar[3] + itemCodeChar[4] + code6 + code7 + code8;
            return result;           
        }

        /// <summary>
        /// 单字母单个Char
        /// </summary>
        /// <param name="singleCode">产品SKU</param>
        /// <returns>去除单字母的条形码SKU</returns>
        private static string SingleToDouble(char singleCode)
        {
            // Upper-case letters map to 10 through 35, so 'A' is 10 and 'Z' is 35. Any other
            // character gets a "0" prefix, so '5' becomes "05". A lower-case letter becomes a
            // non-digit pair, which makes Convert.ToInt32 throw FormatException in GetVerifyCode.
            if (singleCode >= 'A' && singleCode <= 'Z')
            {
                int i = 10 + (singleCode - 'A');
                return i.ToString();
            }
            
            return "0" + singleCode;
        }

        /// <summary>
        /// 计算生成校验码的方法
        /// </summary>
        /// <param name="code12">去除字母的的前12位SKU</param>
        /// <returns>校验码</returns>
        private static string GetVerifyCode(string code12)
        {
            char[] barCode = code12.ToCharArray();

            // Digits at odd zero-based positions are summed and tripled, and digits at even
            // positions are summed plainly. For "110234110512" that is (1+2+4+1+5+2)×3 = 45, plus
            // 1+0+3+1+0+1 = 6, for a total of 51.
            int sum1 = Convert.ToInt32(barCode[11].ToString()) + Convert.ToInt32(barCode[9].ToString()) + Convert.ToInt32(barCode[7].ToString()) + Convert.ToInt32(barCode[5].ToString()) + Convert.ToInt32(barCode[3].ToString()) + Convert.ToInt32(barCode[1].ToString());
            
            sum1 = sum1 * 3;
            int sum2 = Convert.ToInt32(barCode[10].ToString()) + Convert.ToInt32(barCode[8].ToString()) + Convert.ToInt32(barCode[6].ToString()) + Convert.ToInt32(barCode[4].ToString()) + Convert.ToInt32(barCode[2].ToString()) + Convert.ToInt32(barCode[0].ToString());
            
            int remainder = (sum1 + sum2) % 10;
            // The check digit is what lifts the total to a multiple of ten. A total of 51 leaves
            // remainder 1, giving 9 and the bar code "1102341105129". A remainder of 0 gives "0"
            // rather than "10".
            if (remainder == 0) return "0";
            
            return (10 - remainder).ToString();
        }

    }
}
