/*
 * Builds MySQL statements for the article_articletags table, which links articles to tags, runs
 * them through MySQLPlus helpers and maps the rows to TagEntity objects. Single-row lookups,
 * inserts, updates and pair deletes bind their values through ?-prefixed MySqlParameter objects.
 * Condition and ordering strings are appended to the SQL text as given, and the ID-list delete
 * formats integers straight into the text. Read methods open a data reader inside a using block,
 * so it is disposed before the entity or list is returned. No state is kept between calls, so the
 * methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralrotix.Article.Entities;
using Ralrotix.Utility;
using MySql.Data.MySqlClient;

namespace Ralrotix.Article.Repositories
{
    internal sealed class TagRepository
    {
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        internal bool Exists(int ArticleTagID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     COUNT(1)");
            strSql.Append(" FROM");
            strSql.Append("     article_articletags");
            strSql.Append(" WHERE");
            strSql.Append("     ArticleTagID = ?ArticleTagID");
            MySqlParameter[] parameters = new MySqlParameter[]
			{
                 new MySqlParameter("?ArticleTagID", MySqlDbType.Int32)
			};

            parameters[0].Value = ArticleTagID;
            // COUNT(1) always yields exactly one row, so the scalar can be parsed as an integer,
            // and any count above zero means the link row exists.
            return int.Parse(MySQLPlus.ExecuteScalar(strSql, parameters).ToString()) > 0;
        }

        /// <summary>
        /// 插入文章标签关联数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns>如果已经存在, 返回0</returns>
        internal int Insert(TagEntity entity)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" INSERT INTO article_articletags(");
            strSql.Append(" ArticleID,TagID,CreatedTime");
            strSql.Append(" ) SELECT");
            strSql.Append(" ?ArticleID,?TagID,?CreatedTime");
            strSql.Append(" FROM DUAL");
            // The NOT EXISTS guard makes the INSERT ... SELECT produce no row when the same
            // ArticleID and TagID pair is already linked, so a duplicate is skipped without
            // raising an error.
            strSql.Append(" WHERE NOT EXISTS (");
            strSql.Append(" SELECT *");
            strSql.Append(" FROM article_articletags");
            strSql.Append(" WHERE ArticleID = ?ArticleID AND TagID = ?TagID ");
            strSql.Append(" );");
            // ROW_COUNT() reflects the INSERT just before it: if that statement added a row, this
            // returns the new auto-increment ID, otherwise 0, which is how a caller learns the
            // pair already existed.
            strSql.Append(" SELECT IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);");
            MySqlParameter[] parameters = new MySqlParameter[]
			{
				    new MySqlParameter("?ArticleID", MySqlDbType.Int32),
				    new MySqlParameter("?TagID", MySqlDbType.Int32),
				    new MySqlParameter("?CreatedTime", MySqlDbType.DateTime)};

            parameters[0].Value = entity.ArticleID;
            parameters[1].Value = entity.TagID;
            parameters[2].Value = entity.CreatedTime;
            object result = MySQLPlus.ExecuteScalar(strSql, parameters);
            // A null scalar is treated like a skipped insert and also yields 0.
            if (result != null)
            {
                return int.Parse(result.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 根据文章ID删除文章关联的全部标签 一条或多条
        /// </summary>
        internal bool Delete(params int[] ArticleID)
        {
            StringBuilder sbWhere = new StringBuilder("(");
            // Each ID is formatted into the text as an integer, so IDs 3 and 7 build "(3,7,"
            // before the trailing comma is trimmed.
            foreach (int i in ArticleID)
            {
                sbWhere.AppendFormat("{0},", i.ToString());
            }
            // This drops the trailing comma, and the length check keeps the opening parenthesis
            // when no IDs were supplied; for 3 and 7 the final list is "(3,7)".
            if (sbWhere.Length > 1)
                sbWhere.Length -= 1;
            sbWhere.Append(")");

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM article_articletags");
            strSql.AppendFormat(" WHERE ArticleID IN {0}", sbWhere.ToString());
            // Returns true when at least one link row was removed across all the listed articles.
            return MySQLPlus.ExecuteNonQuery(strSql) > 0;
        }

        /// <summary>
        /// 根据条件删除一条或多条记录
        /// </summary>
        internal bool Delete(int ArticleID, int TagID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM article_articletags");
            strSql.Append(" WHERE ArticleID = ?ArticleID AND TagID = ?TagID ");
            MySqlParameter[] parameters = new MySqlParameter[]
			{
				    new MySqlParameter("?ArticleID", MySqlDbType.Int32),
				    new MySqlParameter("?TagID", MySqlDbType.Int32)
			};

            parameters[0].Value = ArticleID;
            parameters[1].Value = TagID;
            // Removes only the one article/tag pairing and returns true if any row matched.
            return MySQLPlus.ExecuteNonQuery(strSql, parameters) > 0;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        internal bool Update(TagEntity entity)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" UPDATE article_articletags SET ");
            strSql.Append(" ArticleID = ?ArticleID,");
            strSql.Append(" TagID = ?TagID,");
            strSql.Append(" CreatedTime = ?CreatedTime ");
            // All three columns are overwritten on the row chosen by ArticleTagID, so the entity
            // must carry every value, not just the changed ones.
            strSql.Append(" WHERE ArticleTagID = ?ArticleTagID ");
            MySqlParameter[] parameters = new MySqlParameter[]
			{
				    new MySqlParameter("?ArticleTagID", MySqlDbType.Int32),
				    new MySqlParameter("?ArticleID", MySqlDbType.Int32),
				    new MySqlParameter("?TagID", MySqlDbType.Int32),
				    new MySqlParameter("?CreatedTime", MySqlDbType.DateTime)};
            parameters[0].Value = entity.ArticleTagID;
            parameters[1].Value = entity.ArticleID;
            parameters[2].Value = entity.TagID;
            parameters[3].Value = entity.CreatedTime;
            return MySQLPlus.ExecuteNonQuery(strSql, parameters) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        internal TagEntity GetEntity(int ArticleTagID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ArticleTagID, ArticleID, TagID, CreatedTime");
            strSql.Append(" FROM article_articletags ");
            strSql.Append(" WHERE ArticleTagID = ?ArticleTagID");
            MySqlParameter[] parameters = new MySqlParameter[]
			{
				    new MySqlParameter("?ArticleTagID", MySqlDbType.Int32)
			};

            parameters[0].Value = ArticleTagID;
            // This stays null when no row matches ArticleTagID, so callers must check the result
            // for null.
            TagEntity entity = null;
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                if (dr.Read())
                {
                    // Null columns fall back to 0 for the IDs and to the current local time for
                    // CreatedTime, so a null creation time comes back as the moment the row was
                    // read.
                    entity = new TagEntity
                    {
					    ArticleTagID = dr.IsDBNull(0) ? 0 : dr.GetInt32(0),
					    ArticleID = dr.IsDBNull(1) ? 0 : dr.GetInt32(1),
					    TagID = dr.IsDBNull(2) ? 0 : dr.GetInt32(2),
					    CreatedTime = dr.IsDBNull(3) ? DateTime.Now : dr.GetDateTime(3)
                    };
                }
            }
            return entity;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        internal int GetListCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     Count(*)");
            strSql.Append(" FROM");
            strSql.Append("     article_articletags");
            // The condition is raw SQL appended after WHERE, and a null or empty string counts
            // every row in the table.
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" WHERE " + strWhere);
            }
            // Count(*) returns one row even when nothing matches, so the result is 0 rather than
            // null.
            return int.Parse(MySQLPlus.ExecuteScalar(strSql).ToString());
        }

        /// <summary>
        /// 根据条件列出所有记录
        /// </summary>
        internal IList<TagEntity> GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ");
            strSql.Append(" ArticleTagID, ArticleID, TagID, CreatedTime ");
            strSql.Append(" FROM ");
            strSql.Append(" article_articletags ");
            // Trim is called on strWhere, so it must not be null, and a blank or whitespace-only
            // condition lists all rows.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            // Newest links come first.
            strSql.Append(" ORDER BY CreatedTime DESC ");

            List<TagEntity> list = new List<TagEntity>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    TagEntity entity = new TagEntity()
                    {
					    ArticleTagID = dr.IsDBNull(0) ? 0 : dr.GetInt32(0),
					    ArticleID = dr.IsDBNull(1) ? 0 : dr.GetInt32(1),
					    TagID = dr.IsDBNull(2) ? 0 : dr.GetInt32(2),
					    CreatedTime = dr.IsDBNull(3) ? DateTime.Now : dr.GetDateTime(3)
                    };
                    // Rows are added in the order the reader returns them, which follows the ORDER
                    // BY clause.
                    list.Add(entity);
                }
            }
            // When nothing matches, the result is an empty list, not null.
            return list;
        }

        /// <summary>
        /// 根据条件列出实体列表, 可以SELECT语句中的TOP行排序
        /// </summary>
        internal IList<TagEntity> GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleTagID, ArticleID, TagID, CreatedTime");
            strSql.Append(" FROM");
            strSql.Append("     article_articletags ");
            // As in the one-argument overload, strWhere must be non-null, and a blank value means
            // no filter.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            // filedOrder is inserted verbatim as the ORDER BY clause, and null or empty falls back
            // to newest first.
            if (!string.IsNullOrEmpty(filedOrder))
            {
                strSql.Append(" ORDER BY " + filedOrder);
            }
            else
            {
                strSql.Append(" ORDER BY CreatedTime DESC");
            }
            // A Top of 0 or below leaves the result unlimited; Top = 5 appends LIMIT 0,5, which
            // returns the first five rows in the chosen order.
            if (Top > 0)
            {
                strSql.AppendFormat("   LIMIT 0,{0}", Top); //“TOP”是Sql Server的用法，MySql用的是“LIMIT”
            }
            List<TagEntity> list = new List<TagEntity>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    TagEntity entity = new TagEntity()
                    {
					    ArticleTagID = dr.IsDBNull(0) ? 0 : dr.GetInt32(0),
					    ArticleID = dr.IsDBNull(1) ? 0 : dr.GetInt32(1),
					    TagID = dr.IsDBNull(2) ? 0 : dr.GetInt32(2),
					    CreatedTime = dr.IsDBNull(3) ? DateTime.Now : dr.GetDateTime(3)
                    };
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取分页数据实体列表
        /// </summary>
        internal IList<TagEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleTagID, ArticleID, TagID, CreatedTime");
            strSql.Append(" FROM");
            strSql.Append("     article_articletags ");
            // Unlike the other list overloads, this one accepts a null condition because it tests
            // with IsNullOrEmpty.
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
            // PageIndex is 1-based: PageIndex 3 with PageSize 10 gives offset (3-1)*10 = 20 and
            // LIMIT 20,10, which is rows 21 to 30. If either value is 0, every matching row is
            // returned.
            if (PageIndex != 0 && PageSize != 0)
            {
                strSql.AppendFormat("   LIMIT {0},{1}", (PageIndex - 1) * PageSize, PageSize);
            }
            List<TagEntity> list = new List<TagEntity>();
            using (MySqlDataReader dr = MySQLPlus.ExecuteReader(strSql))
            {
                while (dr.Read())
                {
                    TagEntity entity = new TagEntity()
                    {
					    ArticleTagID = dr.IsDBNull(0) ? 0 : dr.GetInt32(0),
					    ArticleID = dr.IsDBNull(1) ? 0 : dr.GetInt32(1),
					    TagID = dr.IsDBNull(2) ? 0 : dr.GetInt32(2),
					    CreatedTime = dr.IsDBNull(3) ? DateTime.Now : dr.GetDateTime(3)
                    };
                    list.Add(entity);
                }
            }
            return list;
        }
    }
}
