/*
 * Exposes article data operations by forwarding each call to a single ArticleRepository instance
 * and adds no checks of its own. The parameterless and shorter overloads pass string.Empty as the
 * condition and hand off to a fuller overload in this class, so only the longest variants call the
 * repository directly. Condition and ordering arguments are passed through unchanged.
 */
using System.Collections.Generic;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Repositories;

namespace Ralrotix.Article.Services
{
    public class ArticleService
    {
        /// <summary>
        /// Created once for each service instance and reused by every method.
        /// </summary>
        private readonly ArticleRepository _repository = new ArticleRepository();

        /// <summary>
        /// 根据自定义url确定是否存在
        /// </summary>
        public bool Exists(string CustomUrl)
        {
            return _repository.Exists(CustomUrl);
        }

        /// <summary>
        /// 插入
        /// </summary>
        public int Insert(ArticleEntity entity)
        {
            return _repository.Insert(entity);
        }

        /// <summary>
        /// 根据ID删除若干对象
        /// </summary>
        public bool Delete(params int[] ArticleID)
        {
            // The params array lets one call delete several articles, for example Delete(4, 9),
            // and the result is whatever the repository reports for the whole batch.
            return _repository.Delete(ArticleID);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(ArticleEntity entity)
        {
            return _repository.Update(entity);
        }

        /// <summary>
        /// 更新指定字段
        /// </summary>
        public bool Update(string ColumnName, string ColumnValue, params int[] ArticleID)
        {
            // One column name and value pair is sent together with all the given IDs in a single
            // repository call.
            return _repository.Update(ColumnName, ColumnValue, ArticleID);
        }

        /// <summary>
        /// 根据ID获取实体
        /// </summary>
        public ArticleEntity GetEntity(int ArticleID)
        {
            return _repository.GetEntity(ArticleID);
        }

        /// <summary>
        /// 根据自定义Url获取实体
        /// </summary>
        public ArticleEntity GetEntity(string CustomUrl)
        {
            return _repository.GetEntity(CustomUrl);
        }

        /// <summary>
        /// 获取总数
        /// </summary>
        public int GetListCount()
        {
            // Routes through the string overload with string.Empty instead of calling the
            // repository itself, so the meaning of an empty condition is decided in one place.
            return GetListCount(string.Empty);
        }

        /// <summary>
        /// 根据条件查询件数
        /// </summary>
        public int GetListCount(string strWhere)
        {
            return _repository.GetListCount(strWhere);
        }

        /// <summary>
        /// 获取实体列表
        /// </summary>
        public IList<ArticleEntity> GetList()
        {
            // Follows the same pattern as GetListCount, passing string.Empty as the condition.
            return GetList(string.Empty);
        }

        /// <summary>
        /// 根据条件列出实体列表
        /// </summary>
        public IList<ArticleEntity> GetList(string strWhere)
        {
            return _repository.GetList(strWhere);
        }

        /// <summary>
        /// 根据条件列出实体列表, 可以SELECT语句中的TOP行排序
        /// </summary>
        public IList<ArticleEntity> GetList(int Top, string strWhere, string filedOrder)
        {
            return _repository.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获取分页数据实体列表
        /// </summary>
        public IList<ArticleEntity> GetList(string filedOrder, int PageIndex, int PageSize)
        {
            // Supplies string.Empty as the condition and forwards the ordering and paging values
            // unchanged to the four-argument overload.
            return GetList(string.Empty, filedOrder, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取分页数据实体列表
        /// </summary>
        public IList<ArticleEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            return _repository.GetList(strWhere, filedOrder, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取文章的年份与月份列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns>年份与月份列表 如2010-02</returns>
        public IList<string> GetMonthList(string strWhere)
        {
            return _repository.GetMonthList(strWhere);
        }
    }
}
