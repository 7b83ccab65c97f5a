/*
 * Holds a code string and its expiry-time string. ParseCodeJson fills them from a JSON object
 * decoded with MiniJSON.
 */
using System.Collections;

namespace Jalsato
{
    public class Code
    {
        string _code;
        string _expireTime;

        private Code ()
        {
            _code = string.Empty;
            _expireTime = string.Empty;
        }

        public string code {
            get{ return this._code;}
            set{ this._code = value;}
        }

        public string expireTime {
            get{ return this._expireTime;}
            set{ this._expireTime = value;}
        }

        /// <summary>
        /// Keys that are absent keep the empty-string defaults. A null decode makes ContainsKey
        /// throw, and a non-object value makes the Hashtable cast throw.
        /// </summary>
        public static Code ParseCodeJson (string json)
        {
            Hashtable table = (Hashtable)MiniJSON.JsonDecode(json);
            Code code = new Code();
            if(table.ContainsKey("code")) {
                code.code = (string)table["code"];
            }
            if(table.ContainsKey("expireTime")) {
                code.expireTime = (string)table["expireTime"];
            }
            return code;
        }
    }
}
