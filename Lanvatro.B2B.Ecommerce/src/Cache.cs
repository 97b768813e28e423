/*
 * Wraps the ASP.NET application cache of the current request in typed static helpers keyed by
 * string, and the four empty subclasses fix the type for language and literal values. Setting an
 * entry first removes any entry with the same key, because Cache.Add keeps an existing entry
 * rather than replacing it.
 */
using Lanvatro.B2B.Ecommerce.Domain;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;

namespace Lanvatro.B2B.Ecommerce
{
    /// <summary>
    /// Generic cache handler class; handles the cache actions for Items
    /// </summary>
    class CacheItems<T>
    {
        internal static void SetCacheItem(string key, T value)
        {
            ClearCache(key);
            // Sliding expiration of one day drops an entry that goes unread for a day; High
            // priority makes it among the last evicted under memory pressure.
            HttpContext.Current.Cache.Add(key, value, null,
                Cache.NoAbsoluteExpiration, TimeSpan.FromDays(1), CacheItemPriority.High, null);
        }
        internal static T GetCacheItem(string key)
        {
            if (HttpContext.Current.Cache[key] != null)
            {
                return (T)HttpContext.Current.Cache[key];
            }
            else
            {
                // A missing key gives default(T), which is null for reference types.
                return default(T);
            }
        }

        internal static void ClearCache(string key)
        {
            if (HttpContext.Current.Cache[key] != null)
            {
                HttpContext.Current.Cache.Remove(key);
            }
        }
    }
    class LanguageCache : CacheItems<Language> { }
    class LanguageListCache : CacheItems<LanguageList> { }
    class LiteralCache : CacheItems<Literal> { }
    class LiteralListCache : CacheItems<LiteralList> { }
}
