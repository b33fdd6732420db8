/*
 * Collects shared constants for the JSON text messages: short field keys, mode codes and a length
 * limit.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace TpNetSpace
{
    public static class TpNetPublic
    {
        public const string PHPPLATID = "pd";
        public const string PHPACCOUNTID = "ad";
        public const string PHPROLEID = "rd";
        public const string PHPVERSIONID = "vn";
        public const string PHPSERID = "sd";
        public const string PHPSERINDEX = "ld";
        public const string PHPBID = "bid";
        public const string PHPSID = "sid";
        public const string PHPJSON = "json";
        public static string PHPLinkAccount = "http://203.0.113.10/hero/public/msg.php?content=";

        /// <summary>
        /// Codes are compared as strings; PHPRELOGIN equals the bid value that DealPhpDelegate
        /// treats as being forced offline.
        /// </summary>
        public const string PHPREQUESTCALLBACK = "01";
        public const string PHPONLYCALLBACK = "02";
        public const string PHPRELOGIN = "10";
        public static int ReceiveMaxLength = 8;
    }
}
