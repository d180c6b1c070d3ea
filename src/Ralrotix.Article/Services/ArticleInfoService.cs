/*
 * Passes article info reads and writes on to one ArticleInfoRepository, adding a guard only on the
 * keyed lookup. That keyed lookup is the one ArticleInfoCache calls as its loader.
 */
using System.Collections;
using System.Collections.Generic;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Ralrotix.Article.Repositories;
using Ralrotix.Utility.Text;


namespace Ralrotix.Article.Services
{
    /// <summary>
    /// 文章信息表数据服务层
    /// </summary>
    public class ArticleInfoService
    {
        /// <summary>
        /// Each service instance creates its own repository, and the repository holds no fields of
        /// its own.
        /// </summary>
        readonly ArticleInfoRepository _repository = new ArticleInfoRepository();

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="model">实体类ArticleInfoEntity</param> 
        public int Insert(ArticleInfoEntity model)
        {
            return _repository.Insert(model);
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ArticleID">文章编号数组</param>
        /// <returns></returns>
        public bool Delete(params int[] ArticleID)
        {
            return _repository.Delete(ArticleID);
        }

        /// <summary>
        /// 获取文章信息
        /// </summary>
        /// <param name="ArticleID">文章ID</param>
        /// <param name="ArticleInfoKey">文章信息标示</param>
        /// <returns></returns>
        public IList<ArticleInfoEntity> GetList(int ArticleID, ArticleInfoKeyEnum ArticleInfoKey)
        {
            // ArticleID 0 returns null without running a query, so direct callers get null rather
            // than an empty list. ArticleInfoCache turns that null into an empty list.
            if (ArticleID == 0)
            {
                return null;
            }
            return _repository.GetList(ArticleID,ArticleInfoKey);
        }

        /// <summary>
        /// 获取全部文章信息
        /// </summary>
        /// <returns></returns>
        public IList<ArticleInfoEntity> GetList()
        {
            // string.Empty makes the repository add no WHERE clause, so every row is read.
            return GetList(string.Empty);
        }
        /// <summary>
        /// 获取文章信息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        public IList<ArticleInfoEntity> GetList(string strWhere)
        {
            // The condition reaches the SQL as is, and it must not be null because the repository
            // calls Trim on it.
            return _repository.GetList(strWhere);
        }
    }
}
