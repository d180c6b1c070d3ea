/*
 * Exposes tag operations as a thin layer over a TagRepository held per service instance. Existence
 * checks, inserts, deletes, updates and single lookups go straight to the repository. Count and
 * list queries first pass their string arguments through SecUtility.CheckParameter inside a try
 * block. If that check throws, they return 0 or a new empty list instead of querying. A caller
 * therefore sees the same result for a rejected condition as for one that matches no rows. The
 * shorter overloads fill in String.Empty and call the longer ones, so every query reaches the same
 * checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Ralrotix.Article.Entities;
using Ralrotix.Article.Repositories;
using Ralrotix.Utility.Text;

namespace Ralrotix.Article.Services
{
    /// <summary>
    /// 文章标签信息相关的业务实现类
    /// </summary>
    public class TagService
    {
        /// <summary>
        /// Created with the service and never reassigned, so every call on one TagService instance
        /// uses this same repository.
        /// </summary>
        private readonly TagRepository _repository = new TagRepository();

        #region 公共方法

        #region 标示检测

        /// <summary>
        /// 按标示检测标签是否存在
        /// </summary>
        /// <param name="TagID">要获取信息的标签的编号</param>
        /// <returns></returns>
        public bool Exists(Int32 TagID)
        {
            return _repository.Exists(TagID);
        }

        #endregion 标示检测

        #region 信息管理

        /// <summary>
        /// 添加一条文章标签信息。
        /// </summary>
        /// <param name="entity">待添加文章标签信息实体</param>
        /// <returns>返回添加记录的标签编号,为0时表示添加失败</returns>
        public Int32 Insert(TagEntity entity)
        {
            // The repository's result is passed back unchanged; this layer does not check the
            // entity first.
            return _repository.Insert(entity);
        }

        /// <summary>
        /// 删除文章的一条标签信息。
        /// </summary>
        /// <param name="ArticleID">文章编号</param>
        /// <param name="TagID">要删除的标签的编号</param>
        /// <returns>是否操作成功</returns>
        public Boolean Delete(Int32 ArticleID, Int32 TagID)
        {
            // A call with exactly two integers, such as Delete(5, 7), binds here rather than to
            // the params overload, because C# prefers the non-expanded form.
            return _repository.Delete(ArticleID, TagID);
        }

        /// <summary>
        /// 删除文章所有标签
        /// </summary>
        /// <param name="ArticleID">文章编号</param>
        /// <returns>是否操作成功</returns>
        public Boolean Delete(params Int32[] ArticleID)
        {
            // Reached by calls with one integer, or with three or more, such as Delete(5) or
            // Delete(5, 7, 9), and by an explicit array.
            return _repository.Delete(ArticleID);
        }

        /// <summary>
        /// 更新一条文章标签信息。
        /// </summary>
        /// <param name="entity">待修改的文章标签实体</param>
        /// <returns>是否操作成功</returns>
        public Boolean Update(TagEntity entity)
        {
            return _repository.Update(entity);
        }

        /// <summary>
        /// 从数据源中获取一个文章标签实体。
        /// </summary>
        /// <param name="TagID">要获取信息的标签的编号</param>
        /// <returns>目标文章标签信息</returns>
        public TagEntity GetEntity(Int32 TagID)
        {
            return _repository.GetEntity(TagID);
        }

        #endregion 信息管理

        #region 统计管理

        #region 获取符合条件的文章标签信息总数

        /// <summary>
        /// 获取符合条件的文章标签数目。
        /// </summary>
        /// <returns>文章标签数目</returns>
        public Int32 GetListCount()
        {
            // Sends an empty condition through the checked overload, so it is subject to the same
            // check and fallback to 0.
            return GetListCount(String.Empty);
        }

        /// <summary>
        /// 获取符合条件的文章标签数目。
        /// </summary>
        /// <param name="strWhere">条件描述</param>
        /// <returns>文章标签数目</returns>
        public Int32 GetListCount(String strWhere)
        {
            try
            {
                // strWhere is passed by ref, so the checker may replace the string before it
                // reaches the repository.
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
            }
            catch
            {
                // Any exception from the check ends here as 0; the exception itself is discarded.
                return 0;
            }
            return _repository.GetListCount(strWhere);
        }

        #endregion 获取符合条件的文章标签信息总数

        #endregion 统计管理

        #region 列表管理

        #region 获取一个文章标签对象列表

        /// <summary>
        /// 获取符合条件的文章标签对象列表。
        /// </summary>
        /// <returns>文章标签对象列表</returns>
        public IList<TagEntity> GetList()
        {
            // Sends an empty condition through the checked overload below instead of calling the
            // repository directly.
            return GetList(string.Empty);
        }

        /// <summary>
        /// 获取符合条件的文章标签对象列表。
        /// </summary>
        /// <param name="strWhere">条件描述</param>
        /// <returns>文章标签对象列表</returns>
        public IList<TagEntity> GetList(String strWhere)
        {
            try
            {
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
            }
            catch
            {
                // A fresh empty list is returned, not null, so callers can iterate without a null
                // check.
                return new List<TagEntity>();
            }
            return _repository.GetList(strWhere);
        }

        /// <summary>
        /// 获取符合条件的文章标签对象列表。
        /// </summary>
        /// <param name="Top">要获取记录的条数</param>
        /// <param name="strWhere">strWhere条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <returns>文章标签对象列表</returns>
        public IList<TagEntity> GetList(Int32 Top, String strWhere, String filedOrder)
        {
            try
            {
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
                // The sort string is checked with a different fifth flag than the condition
                // string, so the two are not held to the same settings.
                SecUtility.CheckParameter(ref filedOrder, false, false, false, false, 255, "filedOrder");
            }
            catch
            {
                // If either check throws, the repository is not called at all.
                return new List<TagEntity>();
            }
            // Top is not checked here and goes to the repository as given.
            return _repository.GetList(Top, strWhere, filedOrder);
        }

        #endregion 获取一个文章标签对象列表

        #region 获取分页文章标签对象列表

        /// <summary>
        /// 获取分页文章标签对象列表。
        /// </summary>
        /// <param name="filedOrder">排序条件。</param>
        /// <param name="PageIndex">当前页索引。</param>
        /// <param name="PageSize">每页显示的记录。</param>
        /// <returns>分页文章标签对象列表</returns>
        public IList<TagEntity> GetList(String filedOrder, Int32 PageIndex, Int32 PageSize)
        {
            // The parameter order (string, int, int) keeps this overload distinct from
            // GetList(Int32, String, String).
            return GetList(String.Empty, filedOrder, PageIndex, PageSize);
        }

        /// <summary>
        /// 获取分页文章标签对象列表。
        /// </summary>
        /// <param name="strWhere">条件描述</param>
        /// <param name="filedOrder">排序条件。</param>
        /// <param name="PageIndex">当前页索引。</param>
        /// <param name="PageSize">每页显示的记录。</param>
        /// <returns>分页文章标签对象列表</returns>
        public IList<TagEntity> GetList(String strWhere, String filedOrder, Int32 PageIndex, Int32 PageSize)
        {
            try
            {
                SecUtility.CheckParameter(ref strWhere, false, false, false, true, 255, "strWhere");
                SecUtility.CheckParameter(ref filedOrder, false, false, false, false, 255, "filedOrder");
            }
            catch
            {
                // If either check throws, the paging query is skipped and an empty list is
                // returned.
                return new List<TagEntity>();
            }
            // PageIndex and PageSize are not checked here and go to the repository as given.
            return _repository.GetList(strWhere, filedOrder, PageIndex, PageSize);
        }

        #endregion 获取分页文章标签对象列表

        #endregion 列表管理

        #endregion 公共方法
    }
}
