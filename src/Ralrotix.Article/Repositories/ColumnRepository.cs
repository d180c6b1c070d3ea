/*
 * Maps the article_articlecolumns table, which links articles to columns, onto ColumnEntity
 * objects through MySQLPlus. Insert adds a link only when the same article and column pair is not
 * yet present. The two Delete overloads remove all links of some articles or one single link, and
 * Update rewrites a row found by ArticleColumnID. The read methods build SELECTs of the same four
 * columns, optionally adding a caller-supplied condition, ordering and LIMIT. They share ReadList
 * and ReadEntity to map rows, so every SELECT must keep the column order ReadEntity expects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Ralrotix.Utility;
using Ralrotix.Article.Entities;
using MySql.Data.MySqlClient;

namespace Ralrotix.Article.Repositories
{
    /// <summary>
    /// CRM 文章栏目
    /// </summary>
    internal sealed class ColumnRepository
    {
        #region Method

        /// <summary>
        /// 插入（已存在则不插入）
        /// </summary>
        /// <param name="entity">实体</param>
        internal int Insert(ColumnEntity entity)
        {
            // This is a conditional insert. The SELECT FROM DUAL yields one row only when no row
            // with the same ArticleID and ColumnID exists, so a duplicate pair inserts nothing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" INSERT INTO article_articlecolumns(");
            strSql.Append(" ArticleID,ColumnID,CreatedTime");
            strSql.Append(" ) SELECT");
            strSql.Append(" ?ArticleID,?ColumnID,?CreatedTime");
            strSql.Append(" FROM DUAL");
            strSql.Append(" WHERE NOT EXISTS (");
            strSql.Append(" SELECT *");
            strSql.Append(" FROM article_articlecolumns");
            strSql.Append(" WHERE ArticleID = ?ArticleID AND ColumnID = ?ColumnID ");
            strSql.Append(" );");
            // ROW_COUNT() reports how many rows the INSERT added. When it added none, 0 is
            // returned instead of LAST_INSERT_ID(), which could still hold an id from an earlier
            // insert on the same connection. For example, inserting article 5 into column 2 twice
            // returns the new id the first time and 0 the second.
            strSql.Append(" SELECT IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);");
            MySqlParameter[] parameters = {
                    new MySqlParameter("?ArticleID", MySqlDbType.Int32)
                    ,new MySqlParameter("?ColumnID", MySqlDbType.Int32)
                    ,new MySqlParameter("?CreatedTime", MySqlDbType.DateTime)};
            parameters[0].Value = entity.ArticleID;
            parameters[1].Value = entity.ColumnID;
            parameters[2].Value = entity.CreatedTime;
            object obj = MySQLPlus.ExecuteScalar(strSql, parameters);
            if (obj != null)
            {
                // Parsed through its text form. A null result also gives 0, so the return value
                // alone does not separate a duplicate pair from a missing result.
                return int.Parse(obj.ToString());
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 删除某文章所属全部栏目
        /// </summary>
        /// <param name="ArticleID">文章编号数组</param>
        /// <returns></returns>
        internal bool Delete(params int[] ArticleID)
        {
            // Builds the IN list the same way as ArticleInfoRepository.Delete: ids {3, 7} give
            // "(3,7)".
            StringBuilder strWhere = new StringBuilder("(");
            foreach (int key in ArticleID)
            {
                strWhere.AppendFormat("{0},", key.ToString());
            }
            if (strWhere.Length > 1)
            {
                strWhere.Length -= 1;
            }
            strWhere.Append(")");
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM article_articlecolumns");
            strSql.AppendFormat(" WHERE ArticleID IN {0}", strWhere.ToString());
            // True when at least one link was removed.
            return MySQLPlus.ExecuteNonQuery(strSql) > 0;
        }

        /// <summary>
        /// 删除某栏目的文章
        /// </summary>
        /// <param name="ArticleID">文章编号</param>
        /// <param name="ColumnID">栏目编号</param>
        /// <returns></returns>
        internal bool Delete(int ArticleID, int ColumnID)
        {
            // Removes only the link between this article and this column and leaves the article's
            // other columns in place.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM article_articlecolumns");
            strSql.Append(" WHERE ArticleID = ?ArticleID AND ColumnID = ?ColumnID ");
            MySqlParameter[] parameters = {
                    new MySqlParameter("?ArticleID", MySqlDbType.Int32),
                    new MySqlParameter("?ColumnID", MySqlDbType.Int32)
            };
            parameters[0].Value = ArticleID;
            parameters[1].Value = ColumnID;
            return MySQLPlus.ExecuteNonQuery(strSql, parameters) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        internal bool Update(ColumnEntity entity)
        {
            // Overwrites ArticleID, ColumnID and CreatedTime of the row with the given
            // ArticleColumnID. Unlike Insert, the statement has no NOT EXISTS condition on the new
            // pair. Returns false when no row is affected.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" UPDATE article_articlecolumns SET ");
            strSql.Append(" ArticleID = ?ArticleID,");
            strSql.Append(" ColumnID = ?ColumnID,");
            strSql.Append(" CreatedTime = ?CreatedTime ");
            strSql.Append(" WHERE ArticleColumnID = ?ArticleColumnID ");
            MySqlParameter[] parameters = {
                    new MySqlParameter("?ArticleColumnID", MySqlDbType.Int32),
                    new MySqlParameter("?ArticleID", MySqlDbType.Int32),
                    new MySqlParameter("?ColumnID", MySqlDbType.Int32),
                    new MySqlParameter("?CreatedTime", MySqlDbType.DateTime)
            };
            parameters[0].Value = entity.ArticleColumnID;
            parameters[1].Value = entity.ArticleID;
            parameters[2].Value = entity.ColumnID;
            parameters[3].Value = entity.CreatedTime;
            return MySQLPlus.ExecuteNonQuery(strSql, parameters) > 0;
        }

        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="ArticleColumnID">文章栏目编号</param>
        /// <returns></returns>
        internal ColumnEntity GetEntity(int ArticleColumnID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ArticleColumnID, ArticleID, ColumnID, CreatedTime");
            strSql.Append(" FROM article_articlecolumns ");
            strSql.Append(" WHERE ArticleColumnID = ?ArticleColumnID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("?ArticleColumnID", MySqlDbType.Int32)
            };
            parameters[0].Value = ArticleColumnID;
            // Stays null when no row matches, so callers must check for null.
            ColumnEntity entity = null;
            using (MySqlDataReader dataReader = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dataReader.Read())
                {
                    entity = ReadEntity(dataReader);
                }
            }
            return entity;
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        internal int GetListCount(string strWhere)
        {
            // A null or empty strWhere leaves the count unfiltered; otherwise the condition is
            // appended as raw SQL. COUNT(*) returns one row, and its value is parsed to int
            // through its text form.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     Count(*)");
            strSql.Append(" FROM");
            strSql.Append("     article_articlecolumns");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" WHERE " + strWhere);
            }
            return int.Parse(MySQLPlus.ExecuteScalar(strSql).ToString());
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        internal IList<ColumnEntity> GetList(string strWhere)
        {
            // Rows come newest first by CreatedTime. strWhere must not be null because Trim is
            // called on it; empty or whitespace reads every row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ");
            strSql.Append(" ArticleColumnID, ArticleID, ColumnID, CreatedTime ");
            strSql.Append(" FROM ");
            strSql.Append(" article_articlecolumns ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            strSql.Append(" ORDER BY CreatedTime DESC ");
            return ReadList(strSql);
        }

        /// <summary>
        /// 获取前N条数据
        /// </summary>
        /// <param name="Top">前N条</param>
        /// <param name="strWhere">条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <returns></returns>
        internal IList<ColumnEntity> GetList(int Top, string strWhere, string filedOrder)
        {
            // A null or empty filedOrder falls back to CreatedTime DESC. Both strWhere and
            // filedOrder are appended as raw SQL, and a null strWhere is not accepted because Trim
            // is called on it.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleColumnID, ArticleID, ColumnID, CreatedTime");
            strSql.Append(" FROM");
            strSql.Append("     article_articlecolumns ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            if (!string.IsNullOrEmpty(filedOrder))
            {
                strSql.Append(" ORDER BY " + filedOrder);
            }
            else
            {
                strSql.Append(" ORDER BY CreatedTime DESC");
            }
            // A Top of 0 or less adds no LIMIT, so every matching row is read; Top 10 appends
            // LIMIT 0,10.
            if (Top > 0)
            {
                strSql.AppendFormat("   LIMIT 0,{0}", Top);
            }
            return ReadList(strSql);
        }

        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <param name="filedOrder">排序条件</param>
        /// <param name="PageIndex">页码 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <param name="PageSize">每页数量 PageIndex == 0 and PageSize == 0 时全部查询</param>
        /// <returns></returns>
        internal IList<ColumnEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // Unlike the other list overloads, a null strWhere is allowed here and simply adds no
            // WHERE clause. A non-empty filedOrder replaces the default CreatedTime DESC ordering.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleColumnID, ArticleID, ColumnID, CreatedTime");
            strSql.Append(" FROM");
            strSql.Append("     article_articlecolumns ");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" WHERE " + strWhere);
            }
            if (!string.IsNullOrEmpty(filedOrder))
            {
                strSql.Append(" ORDER BY " + filedOrder);
            }
            else
            {
                strSql.Append(" ORDER BY CreatedTime DESC");
            }
            // PageIndex starts at 1: PageIndex 3 with PageSize 20 gives an offset of (3-1)*20, so
            // LIMIT 40,20 returns rows 41 to 60. If either value is 0, no LIMIT is added and all
            // matching rows are read.
            if (PageIndex != 0 && PageSize != 0)
            {
                strSql.AppendFormat("   LIMIT {0},{1}", (PageIndex - 1) * PageSize, PageSize);
            }
            return ReadList(strSql);
        }

        /// <summary>
        /// Runs the built SELECT without parameters and maps every row through ReadEntity; an empty
        /// result gives an empty list.
        /// </summary>
        private static IList<ColumnEntity> ReadList(StringBuilder strSql)
        {
            IList<ColumnEntity> list = new List<ColumnEntity>();
            using (MySqlDataReader dataReader = MySQLPlus.ExecuteReader(strSql))
            {
                while (dataReader.Read())
                {
                    list.Add(ReadEntity(dataReader));
                }
            }
            return list;
        }

        /// <summary>
        /// Reads columns by position, so each SELECT must list ArticleColumnID, ArticleID, ColumnID
        /// and CreatedTime in that order. NULL ids become 0 and a NULL CreatedTime becomes the
        /// current time.
        /// </summary>
        private static ColumnEntity ReadEntity(MySqlDataReader dataReader)
        {
            return new ColumnEntity
            {
                ArticleColumnID = ((dataReader.IsDBNull(0)) ? 0 : dataReader.GetInt32(0)),
                ArticleID = ((dataReader.IsDBNull(1)) ? 0 : dataReader.GetInt32(1)),
                ColumnID = ((dataReader.IsDBNull(2)) ? 0 : dataReader.GetInt32(2)),
                CreatedTime = ((dataReader.IsDBNull(3)) ? DateTime.Now : dataReader.GetDateTime(3)),
            };
        }

        #endregion  Method
    }
}
