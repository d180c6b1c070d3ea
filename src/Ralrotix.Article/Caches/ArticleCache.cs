/*
 * Wraps the article and column services in a read-through cache. Each public method builds a
 * string key from its arguments and passes CacheHelper.get three delegates: a lookup that casts
 * whatever is stored under that key, a loader that queries the services, and a callback that
 * stores the loaded value under the same key. A column ID other than 0 is widened to that column
 * plus all its descendants, found by RecursiveArticleColumn over the full column list, and an IN
 * filter is appended to the caller's condition. The search methods instead append a NOT IN filter
 * over the editing and system columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Ralrotix.Column.Entities;
using Ralrotix.Column.Services;
using Ralrotix.Utility;
using Ralrotix.Utility.Text;
using ColumnEntity = Ralrotix.Column.Entities.ColumnEntity;
using ColumnService = Ralrotix.Column.Services.ColumnService;

namespace Ralrotix.Article.Caches
{
    /// <summary>
    /// 文章缓存
    /// </summary>
    public class ArticleCache
    {
        /// <summary>
        /// Both service instances are static, created once for the type and shared by every
        /// ArticleCache instance and every call.
        /// </summary>
        private static ArticleService articleService = new ArticleService();
        private static ColumnService columnService = new ColumnService();

        #region 列表
        /// <summary>
        /// 获得文章列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        public IList<ArticleEntity> GetList(int ColumnID)
        {
            // Top 0 is passed through unchanged; what a Top of 0 means for the row count is
            // decided by ArticleService.GetList.
            return GetList(ColumnID, 0);
        }
        /// <summary>
        /// 获得文章列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        /// <param name="Top">显示数量</param>
        public IList<ArticleEntity> GetList(int ColumnID, int Top)
        {
            // With an empty condition, the column filter added in the loader is written without a
            // leading AND.
            return GetList(ColumnID, Top, string.Empty, string.Empty);
        }
        /// <summary>
        /// 获得文章列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        /// <param name="Top">显示数量</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="filedOrder">排序条件</param>
        public IList<ArticleEntity> GetList(int ColumnID,int Top, string strWhere, string filedOrder)
        {
            // The key is built from the caller's strWhere before the loader appends the column
            // filter, so the key holds the arguments as given. Example: ColumnID 5, Top 10 and two
            // empty strings give "ArticleList-5-10--".
            string cacheKey = string.Format("ArticleList-{0}-{1}-{2}-{3}", ColumnID, Top, strWhere, filedOrder);
            return CacheHelper.get((out IList<ArticleEntity> data) =>
                {
                    // Lookup delegate: it reports a hit only when something non-null is stored
                    // under the key, and casts that value to the list type.
                    object o = CacheHelper.getCache(cacheKey);
                    data = o == null ? null : (IList<ArticleEntity>)o;
                    return o != null;
                },
                () =>
                {
                    // ColumnID 0 means no column restriction, so strWhere reaches the service
                    // unchanged.
                    if (ColumnID != 0)
                    {
                        //获得栏目
                        IList<ColumnEntity> list = columnService.GetList();
                        //获取节点栏目
                        List<ColumnEntity> columns = new List<ColumnEntity>();
                        //递归查询
                        this.RecursiveArticleColumn(list, columns, ColumnID);
                        //拼接查询条件
                        string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { ColumnID.ToString() }).ToArray());
                        // Union adds the requested column itself and drops duplicate IDs. Example:
                        // columns 2 (parent 1), 3 (parent 2) and 4 (parent 1) with ColumnID 1 give
                        // IDs 2, 3, 4, 1 in that order. With strWhere "a=1" the result becomes
                        // "a=1 AND ac.ColumnID IN (...)", holding what Switch.ArrayToString builds
                        // from those IDs.
                        strWhere += string.Format("{0}ac.ColumnID IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                    }
                    // strWhere is the captured parameter, already extended by the column filter
                    // when a column was given.
                    return articleService.GetList(Top,strWhere,filedOrder);
                }, data =>
                {
                    // Stores the loaded list under the same key the lookup reads, so a later call
                    // with identical arguments finds it there.
                    CacheHelper.InsertCache(cacheKey, data);
                });
        }
        /// <summary>
        /// 获得文章分页列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">分页数量</param>
        public IList<ArticleEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // Page index and size are part of the key, so each page is cached separately. No
            // column filter is added here; strWhere is passed on as given.
            string cacheKey = string.Format("ArticleList-{0}-{1}-{2}-{3}", strWhere, filedOrder, PageIndex, PageSize);
            return CacheHelper.get((out IList<ArticleEntity> data) =>
                {
                    object o = CacheHelper.getCache(cacheKey);
                    data = o == null ? null : (IList<ArticleEntity>)o;
                    return o != null;
                },
                () =>
                {
                    return articleService.GetList(strWhere, filedOrder, PageIndex, PageSize);
                }, data =>
                {
                    CacheHelper.InsertCache(cacheKey, data);
                });
        }
        /// <summary>
        /// 获得文章搜索列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">分页数量</param>
        public IList<ArticleEntity> GetSearchList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // This method has its own key prefix, so search results are cached apart from the
            // plain paged lists even when the arguments are identical.
            string cacheKey = string.Format("ArticleSearchList-{0}-{1}-{2}-{3}", strWhere, filedOrder, PageIndex, PageSize);
            return CacheHelper.get((out IList<ArticleEntity> data) =>
                {
                    object o = CacheHelper.getCache(cacheKey);
                    data = o == null ? null : (IList<ArticleEntity>)o;
                    return o != null;
                },
                () =>
                {
                    //获得编辑栏目
                    ColumnEntity editColumnEntity = columnService.GetEntityByColumnName("编辑");
                    //获得系统栏目
                    ColumnEntity systemColumnEntity = columnService.GetEntityByColumnName("系统分类 ");
                    //获得栏目
                    IList<ColumnEntity> list = columnService.GetList();
                    //获取节点栏目
                    List<ColumnEntity> columns = new List<ColumnEntity>();
                    //递归查询
                    this.RecursiveArticleColumn(list, columns, editColumnEntity.ColumnID);
                    //拼接查询条件
                    string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { editColumnEntity.ColumnID.ToString() }).Union(new[] { systemColumnEntity.ColumnID.ToString() }).ToArray());
                    // Excludes three things: the editing column found by name, every descendant of
                    // it, and the system column. Only the editing column is walked for
                    // descendants, so descendants of the system column are not excluded by this
                    // filter.
                    strWhere += string.Format("{0}ac.ColumnID NOT IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                    // This is the same paging call that GetList(strWhere, filedOrder, PageIndex,
                    // PageSize) makes, but with the exclusion appended.
                    return articleService.GetList(strWhere, filedOrder, PageIndex, PageSize);
                }, data =>
                {
                    CacheHelper.InsertCache(cacheKey, data);
                });
        }
        /// <summary>
        /// 获得文章列表
        /// </summary>
        /// <param name="Top">显示数量</param>
        /// <param name="strWhere">查询条件</param>
        public IList<ArticleEntity> GetList(int Top, string strWhere)
        {
            // Only Top and strWhere form the key; the ordering passed to the service below is
            // always empty.
            string cacheKey = string.Format("ArticleList-{0}-{1}", Top, strWhere);
            return CacheHelper.get((out IList<ArticleEntity> data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (IList<ArticleEntity>)o;
                return o != null;
            },
            () =>
            {
                return articleService.GetList(Top, strWhere,string.Empty);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        #endregion

        #region 月份统计
        /// <summary>
        /// 获得文章月份分组列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        public IList<string> GetMonthList(int ColumnID)
        {
            // An empty condition is passed, so only the column filter applies, and only when
            // ColumnID is not 0.
            return GetMonthList(ColumnID,string.Empty);
        }
        /// <summary>
        /// 获得文章月份分组列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        /// <param name="strWhere">查询条件</param>
        public IList<string> GetMonthList(int ColumnID, string strWhere)
        {
            // The cached value here is a string list, and the lookup casts to IList<string>. The
            // MonthList prefix keeps these entries apart from the article-list keys built in this
            // class.
            string cacheKey = string.Format("MonthList-{0}-{1}", ColumnID, strWhere);
            return CacheHelper.get((out IList<string> data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (IList<string>)o;
                return o != null;
            },
            () =>
            {
                // Uses the same descendant expansion as the article lists. ColumnID 0 leaves
                // strWhere as given.
                if (ColumnID != 0)
                {
                    //获得栏目
                    IList<ColumnEntity> list = columnService.GetList();
                    //获取节点栏目
                    List<ColumnEntity> columns = new List<ColumnEntity>();
                    //递归查询
                    this.RecursiveArticleColumn(list, columns, ColumnID);
                    //拼接查询条件
                    string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { ColumnID.ToString() }).ToArray());
                    strWhere += string.Format("{0}ac.ColumnID IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                }
                // The grouping into month strings is done by ArticleService.GetMonthList; this
                // method only caches its result.
                return articleService.GetMonthList(strWhere);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        /// <summary>
        /// 获得文章月份分组列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        public IList<string> GetMonthList(string strWhere)
        {
            // No column expansion happens here: strWhere goes to the service unchanged.
            string cacheKey = string.Format("MonthList-{0}", strWhere);
            return CacheHelper.get((out IList<string> data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (IList<string>)o;
                return o != null;
            },
            () =>
            {
                return articleService.GetMonthList(strWhere);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        #endregion

        #region 实体
        /// <summary>
        /// 获得文章实体
        /// </summary>
        /// <param name="ArticleID">文章ID</param>
        public ArticleEntity GetEntity(int ArticleID)
        {
            // The key uses the numeric ID, e.g. ArticleID 42 gives "Article-42".
            string cacheKey = string.Format("Article-{0}", ArticleID);
            return CacheHelper.get((out ArticleEntity data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (ArticleEntity)o;
                return o != null;
            },
            () =>
            {
                return articleService.GetEntity(ArticleID);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        /// <summary>
        /// 获得文章实体
        /// </summary>
        /// <param name="CustomUrl">文章自定义URL</param>
        public ArticleEntity GetEntity(string CustomUrl)
        {
            // The key is built from the custom URL text as given.
            string cacheKey = string.Format("Article-{0}", CustomUrl);
            return CacheHelper.get((out ArticleEntity data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (ArticleEntity)o;
                return o != null;
            },
            () =>
            {
                return articleService.GetEntity(CustomUrl);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        #endregion

        #region 数量
        /// <summary>
        /// 获取记录总数
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        /// <param name="strWhere">查询条件</param>
        public int GetListCount(int ColumnID, string strWhere)
        {
            // The key holds the caller's condition; the column filter appended in the loader is
            // not part of it.
            string cacheKey = string.Format("ListCount-{0}-{1}", ColumnID, strWhere);
            return CacheHelper.get((out int data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                // On a miss the out value is 0 and the false return marks it as absent. A stored
                // count of 0 still counts as a hit, because the boxed 0 is not null.
                data = o == null ? 0 : (int)o;
                return o != null;
            },
            () =>
            {
                if (ColumnID != 0)
                {
                    //获得栏目
                    IList<ColumnEntity> list = columnService.GetList();
                    //获取节点栏目
                    List<ColumnEntity> columns = new List<ColumnEntity>();
                    //递归查询
                    this.RecursiveArticleColumn(list, columns, ColumnID);
                    //拼接查询条件
                    string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { ColumnID.ToString() }).ToArray());
                    // Builds the same widened condition as the paged GetList that takes a
                    // ColumnID. The count therefore matches the rows that list pages through for
                    // the same ColumnID and strWhere.
                    strWhere += string.Format("{0}ac.ColumnID IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                }
                return articleService.GetListCount(strWhere);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        /// <summary>
        /// 获取记录总数
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        public int GetListCount(string strWhere)
        {
            // A plain count with strWhere as given and no column widening.
            string cacheKey = string.Format("ListCount-{0}", strWhere);
            return CacheHelper.get((out int data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? 0 : (int)o;
                return o != null;
            },
            () =>
            {
                return articleService.GetListCount(strWhere);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        /// <summary>
        /// 获取搜索记录总数
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        public int GetSearchListCount(string strWhere)
        {
            // Builds the same exclusion as GetSearchList, so this count matches the search pages
            // for the same strWhere.
            string cacheKey = string.Format("SearchListCount-{0}", strWhere);
            return CacheHelper.get((out int data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? 0 : (int)o;
                return o != null;
            },
            () =>
            {
                //获得编辑栏目
                ColumnEntity editColumnEntity = columnService.GetEntityByColumnName("编辑");
                //获得系统栏目
                ColumnEntity systemColumnEntity = columnService.GetEntityByColumnName("系统分类 ");
                //获得栏目
                IList<ColumnEntity> list = columnService.GetList();
                //获取节点栏目
                List<ColumnEntity> columns = new List<ColumnEntity>();
                //递归查询
                this.RecursiveArticleColumn(list, columns, editColumnEntity.ColumnID);
                //拼接查询条件
                string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { editColumnEntity.ColumnID.ToString() }).Union(new[] { systemColumnEntity.ColumnID.ToString() }).ToArray());
                // The NOT IN filter is joined with AND only when the caller supplied a condition.
                strWhere += string.Format("{0}ac.ColumnID NOT IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                return articleService.GetListCount(strWhere);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }
        #endregion

        /// <summary>
        /// 获得文章分页列表
        /// </summary>
        /// <param name="ColumnID">栏目ID</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码</param>
        /// <param name="PageSize">分页数量</param>
        public IList<ArticleEntity> GetList(int ColumnID, string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // Combines column widening with paging. All five arguments are in the key, so each
            // combination of column, condition, order and page is cached separately.
            string cacheKey = string.Format("ArticleList-{0}-{1}-{2}-{3}-{4}", ColumnID, strWhere, filedOrder, PageIndex, PageSize);
            return CacheHelper.get((out IList<ArticleEntity> data) =>
            {
                object o = CacheHelper.getCache(cacheKey);
                data = o == null ? null : (IList<ArticleEntity>)o;
                return o != null;
            },
            () =>
            {
                if (ColumnID != 0)
                {
                    //获得栏目
                    IList<ColumnEntity> list = columnService.GetList();
                    //获取节点栏目
                    List<ColumnEntity> columns = new List<ColumnEntity>();
                    //递归查询
                    this.RecursiveArticleColumn(list, columns, ColumnID);
                    //拼接查询条件
                    string query = Switch.ArrayToString(columns.Select(c => c.ColumnID.ToString()).Union(new[] { ColumnID.ToString() }).ToArray());
                    strWhere += string.Format("{0}ac.ColumnID IN ({1})", string.IsNullOrEmpty(strWhere) ? "" : " AND ", query);
                }
                // strWhere holds the column filter here whenever ColumnID is not 0.
                return articleService.GetList(strWhere, filedOrder, PageIndex, PageSize);
            }, data =>
            {
                CacheHelper.InsertCache(cacheKey, data);
            });
        }

        /// <summary>
        /// 获得节点栏目递归
        /// </summary>
        private void RecursiveArticleColumn(IList<ColumnEntity> list, List<ColumnEntity> columns, int ColumnID)
        {
            // Depth-first walk over the flat column list. Every column whose ParentID equals
            // ColumnID is added, then its own children are collected before the loop moves to the
            // next sibling. The whole list is scanned again at each level. The requested column
            // itself is never added here; callers add it with Union.
            foreach (ColumnEntity c in list)
            {
                if (c.ParentID.Equals(ColumnID))
                {
                    // columns is one list shared across all recursion levels, so results
                    // accumulate in the caller's list instead of being returned. Example: parent 1
                    // with children 2 (which has child 3) and 4 yields 2, 3, 4.
                    columns.Add(c);
                    //递归筛选子栏目
                    RecursiveArticleColumn(list, columns, c.ColumnID);
                }
            }
        }
    }
}
