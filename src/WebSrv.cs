/*
 * Holds two static web-service proxies whose endpoints are built from WebUrl, plus a process-wide
 * DataSet cache. The list methods build a prefixed key, return the cached DataSet if present, and
 * otherwise call the service and store its result, so repeated calls share one instance until
 * RemoveCache drops that key.
 */
using System.Collections.Generic;
using System.Data;

namespace Melvaria
{
    public class WebSrv
    {
        public static readonly Melvaria.Web.MelvariaServer srv;
        public static readonly Melvaria.File.FileServer file;
        
        /// <summary>
        /// Keys are "A_" plus the company value for groups, and "B_", company, "_" and "0" or "1"
        /// for people.
        /// </summary>
        static readonly IDictionary<string, System.Data.DataSet> _cache;
        static WebSrv()
        {
            _cache = new System.Collections.Generic.Dictionary<string, System.Data.DataSet>();
            srv = new Melvaria.Web.MelvariaServer();
            srv.Url = WebUrl.WebServer + "MelvariaServer.asmx";
            file = new Melvaria.File.FileServer();
            file.Url = WebUrl.FileServer + "FileServer.asmx";
        }
        /// <summary>
        /// 移除缓存的数据
        /// </summary>
        /// <param name="key">key的前缀表示数据的类</param>
        public static void RemoveCache(string key)
        {
            // Takes the full key, such as "A_x"; removing a key that is not present does nothing.
            _cache.Remove(key);
        }
        public static DataSet ListCompanyGroup(string companyMelvaria)
        {
            string id = "A_" + companyMelvaria;
            if (_cache.ContainsKey(id))
                return _cache[id];
            else
            {
                DataSet ds = srv.ListCompanyGroup(companyMelvaria);
                _cache.Add(id, ds);
                return ds;
            }
        }
        public static DataSet ListCompanyMan(string companyMelvaria, bool onlyreadpublic)
        {
            // onlyreadpublic true maps to "0", so "abc" with true gives "B_abc_0", cached
            // separately from "B_abc_1".
            string id = "B_" + companyMelvaria + "_" + (onlyreadpublic? "0":"1");
            if (_cache.ContainsKey(id))
                return _cache[id];
            else
            {
                DataSet ds = srv.ListCompanyMan(companyMelvaria, onlyreadpublic);
                _cache.Add(id, ds);
                return ds;
            }
        }
    }
}
