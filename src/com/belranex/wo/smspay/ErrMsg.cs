/*
 * Maps integer error codes to short text labels through a fixed dictionary.
 */
using System;
using System.Collections.Generic;

namespace com.belranex.wo.smspay
{
    public static class ErrMsg
    {
        /// <summary>
        /// The keys are not contiguous: they run from 5 to 31 with gaps, then jump to 101010 and
        /// 101011.
        /// </summary>
        private static Dictionary<int, String> dict = new Dictionary<int, String>()
        {
            { 5, "SMS_SEND"},
            { 8, "VAC_SEND"},
            { 11, "MONTH_SEND"},
            { 12, "UNMONTH_SEND"},
            { 13, "DX_SMS_SEND"},
            { 20, "SUBCOMMIT_VAC: VAC支付提交"},
            { 21, "SUCCESS_SMS: 短代支付成功"},
            { 22, "SUBCOMMIT_WEBALIPAY: WEB支付宝提交"},
            { 23, "SUCCESS_KALIPAY: 支付宝快捷支付成功"},
            { 24, "SUBCOMMIT_SZF: 神州付提交"},
            { 25, "SUCCESS_EXCHANGECODE: 兑换成功"},
            { 26, "CANCEL_FIRSTPAGE: 第一次确认支付取消"},
            { 27, "CANCEL_VACPAYPAGE: VAC支付页面取消"},
            { 28, "CANCEL_OTHERPAYPAGE: 其他支付页面取消"},
            { 29, "CANCEL_CHANGECODE: 兑换码页面取消"},
            { 30, "CANCEL_VACYZM: 话费验证码页面取消"},
            { 31, "CANCEL_CHINAMOBILE"},

            { 101010, "INIT_FIALD"},
            { 101011, "INIT_ING"},
        };

        /// <summary>
        /// Codes missing from the table fall back to a fixed default string, so Get never returns
        /// null. For example, Get(21) returns the SUCCESS_SMS entry, while Get(0) or Get(101012)
        /// returns the default.
        /// </summary>
        public static String Get(int errorCode)
        {
            String result = "未知错误";
            if (dict.ContainsKey(errorCode))
            {
                result = dict[errorCode];
            }
            return result;
        }
    }
}
