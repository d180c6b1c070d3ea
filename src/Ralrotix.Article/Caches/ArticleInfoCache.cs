/*
 * Serves the info rows of one article for one info key through CacheHelper, under a cache key
 * built from both values. Three delegates share that key: the first reads an existing cached list,
 * the second loads the list from ArticleInfoService, and the third stores a loaded list.
 */
using System.Collections.Generic;
using Ralrotix.Article.Entities;
using Ralrotix.Utility;
using Ralrotix.Article.Services;

namespace Ralrotix.Article.Caches
{
    public class ArticleInfoCache
    {
        private static readonly ArticleInfoService articleInfoService = new ArticleInfoService();
        public IList<ArticleInfoEntity> GetEntity(int ArticleID, ArticleInfoKeyEnum ArticleInfoKey)
        {
            // The enum is formatted by its member name, so article 5 gives "ArticleInfo-5-"
            // followed by that name, and each article and key pair gets its own entry.
            string cacheKey = string.Format("ArticleInfo-{0}-{1}", ArticleID, ArticleInfoKey);
            return CacheHelper.get<IList<ArticleInfoEntity>>(
            (out IList<ArticleInfoEntity> data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (IList<ArticleInfoEntity>)o;
                return o != null;
            },
            () =>
            {
                IList<ArticleInfoEntity> data = articleInfoService.GetList(ArticleID,ArticleInfoKey);
                if (data != null)
                {
                    return data;
                }
                // The service returns null for ArticleID 0 without querying, so the loader returns
                // an empty list in that case instead of null.
                return new List<ArticleInfoEntity>();
            },
            (data) =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            }
                );
        }
    }
}
