using System.Collections;
using System.Collections.Generic;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Ralrotix.Article.Repositories;
using Ralrotix.Utility.Text;


namespace Ralrotix.Article.Services
{
    /// <summary>
    /// 文章栏目数据服务层
    /// </summary>
    public class ColumnService
    {
        readonly ColumnRepository _repository = new ColumnRepository();

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public int Insert(ColumnEntity entity)
        {
            return _repository.Insert(entity);
        }

        /// <summary>
        /// 删除某栏目的文章
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public bool Delete(int ArticleID, int ColumnID)
        {
            return _repository.Delete(ArticleID,ColumnID);
        }


        /// <summary>
        /// 删除某文章所属全部栏目
        /// </summary>
        /// <param name="ArticleID"></param>
        /// <returns></returns>
        public bool Delete(params int[] ArticleID)
        {
            return _repository.Delete(ArticleID);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public bool Update(ColumnEntity entity)
        {
            return _repository.Update(entity);
        }

        /// <summary>
        /// 获取指定ID的文章栏目
        /// </summary>
        /// <param name="ColumnID">文章栏目ID</param>
        /// <returns></returns>
        public ColumnEntity GetEntity(int ColumnID)
        {
            // The value is looked up as ArticleColumnID, the link row key.
            return _repository.GetEntity(ColumnID);
        }

        /// <summary>
        /// 获取全部文章栏目数量
        /// </summary>
        /// <returns></returns>
        public int GetListCount()
        {
            return GetListCount(string.Empty);
        }
        /// <summary>
        /// 获取文章栏目数量
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        public int GetListCount(string strWhere)
        {
            // Any exception from CheckParameter yields 0. Callers cannot tell a rejected filter
            // from no rows.
            try
            {
                // strWhere is passed by ref, so CheckParameter may change it before the query uses
                // it.
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
            }
            catch
            {
                return 0;
            }
            return _repository.GetListCount(strWhere);
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns></returns>
        public IList<ColumnEntity> GetList()
        {
            return GetList(string.Empty);
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        public IList<ColumnEntity> GetList(string strWhere)
        {
            // No CheckParameter step here. The repository's null/Trim rule applies.
            return _repository.GetList(strWhere);
        }
        /// <summary>
        /// 获取前N条数据
        /// </summary>
        /// <param name="Top">前N条</param>
        /// <param name="strWhere">条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <returns></returns>
        public IList<ColumnEntity> GetList(int Top, string strWhere, string filedOrder)
        {
            // strWhere must be non-null, because the repository calls Trim on it.
            return _repository.GetList(Top, strWhere, filedOrder);

        }

        /// <summary>
        /// 获取全部分页数据
        /// </summary>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <param name="PageSize">每页数量 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <returns></returns>
        public IList<ColumnEntity> GetList(string filedOrder, int PageIndex, int PageSize)
        {
            // Paged list with no filter. Both 0 for PageIndex and PageSize return everything.
            return GetList(string.Empty, filedOrder, PageIndex, PageSize);
        }


        /// <summary>
        /// 获取符合条件的分页数据
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <param name="PageSize">每页数量 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <returns></returns>
        public IList<ColumnEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // Both strings go through CheckParameter. Any rejection returns an empty list, which
            // looks the same as no matches.
            try
            {
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
                SecUtility.CheckParameter(ref filedOrder, false, false, false, false, 255, "filedOrder");

            }
            catch
            {
                return new List<ColumnEntity>();
            }
            return _repository.GetList(strWhere, filedOrder, PageIndex, PageSize);
        }
    }
}
