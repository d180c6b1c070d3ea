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
            string cacheKey = string.Format("ArticleInfo-{0}-{1}", ArticleID, ArticleInfoKey);
            return CacheHelper.get<IList<ArticleInfoEntity>>(
            (out IList<ArticleInfoEntity> data) =>
            {
                object data_O = CacheHelper.getCache(cacheKey);
                bool has = data_O != null;
                data = data_O == null ? null : (IList<ArticleInfoEntity>)data_O;
                return has;
            },
            () =>
            {
                IList<ArticleInfoEntity> data = articleInfoService.GetList(ArticleID,ArticleInfoKey);
                if (data != null)
                {
                    return data;
                }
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
