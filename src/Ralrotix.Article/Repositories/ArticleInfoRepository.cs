/*
 * Reads and writes rows of the article_articleinfo table through MySQLPlus; the table holds values
 * stored per article and per info key. Insert and the keyed lookup bind MySQL parameters and store
 * the key enum as its integer value. Delete builds an IN list from integers, and the string
 * overload of GetList splices a caller-supplied condition into the SQL. Both GetList overloads map
 * rows the same way and turn NULL columns into defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Resources;
using Ralrotix.Utility;
using Ralrotix.Article.Entities;
using MySql.Data.MySqlClient;

namespace Ralrotix.Article.Repositories
{
    /// <summary>
    /// CRM 文章
    /// </summary>
    internal sealed class ArticleInfoRepository
    {
        #region Method

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="model">实体</param>
        internal int Insert(ArticleInfoEntity model)
        {
            // Two statements run in one batch: the INSERT ... SELECT of the bound values, then
            // SELECT LAST_INSERT_ID(). ExecuteScalar returns the single value from that second
            // statement as the generated id.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" INSERT INTO article_articleinfo(");
            strSql.Append(" ArticleID,ArticleInfoKey,ArticleInfoValue,CreatedTime");
            strSql.Append(" ) SELECT");
            strSql.Append(" ?ArticleID,?ArticleInfoKey,?ArticleInfoValue,?CreatedTime;");
            strSql.Append(" SELECT LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
					new MySqlParameter("?ArticleID", MySqlDbType.Int32)
                    ,new MySqlParameter("?ArticleInfoKey", MySqlDbType.Int32)
					,new MySqlParameter("?ArticleInfoValue", MySqlDbType.LongText)
                    ,new MySqlParameter("?CreatedTime", MySqlDbType.DateTime)};
            parameters[0].Value = model.ArticleID;
            // The enum is stored as its integer value, and GetList casts it back when reading.
            parameters[1].Value = (int)model.ArticleInfoKey;
            parameters[2].Value = model.ArticleInfoValue;
            parameters[3].Value = model.CreatedTime;
            object obj = MySQLPlus.ExecuteScalar(strSql, parameters);
            if (obj != null)
            {
                // The id comes back as a numeric object and is converted through its text form; a
                // null result gives 0.
                return int.Parse(obj.ToString());
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ArticleID">文章编号数组</param>
        /// <returns></returns>
        internal bool Delete(params int[] ArticleID)
        {
            // Builds the IN list from the ids: {3, 7} first gives "(3,7," and the trailing comma
            // is then cut to give "(3,7)".
            StringBuilder strWhere = new StringBuilder("(");
            foreach (int key in ArticleID)
            {
                strWhere.AppendFormat("{0},", key.ToString());
            }
            // Trims only when at least one id was appended, so the opening parenthesis is never
            // removed.
            if (strWhere.Length > 1)
            {
                strWhere.Length -= 1;
            }
            strWhere.Append(")");
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" DELETE FROM article_articleinfo");
            strSql.AppendFormat(" WHERE ArticleID IN {0}", strWhere.ToString());
            // True when at least one row was deleted; ids that have no rows give false.
            return MySQLPlus.ExecuteNonQuery(strSql) > 0;
        }
        /// <summary>
        /// 获取文章信息
        /// </summary>
        /// <param name="ArticleID">文章编号</param>
        /// <param name="ArticleInfoKey">文章信息标记</param>
        /// <returns></returns>
        internal IList<ArticleInfoEntity> GetList(int ArticleID, ArticleInfoKeyEnum ArticleInfoKey)
        {
            // Returns every row for the article and key pair, in whatever order the database
            // yields them. No match gives an empty list, not null.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleID,ArticleInfoKey,ArticleInfoValue,CreatedTime");
            strSql.Append(" FROM article_articleinfo ");
            strSql.Append(" WHERE");
            strSql.Append("     ArticleID = ?ArticleID");
            strSql.Append("     AND ArticleInfoKey = ?ArticleInfoKey");
            MySqlParameter[] parameters = {
					new MySqlParameter("?ArticleID", MySqlDbType.Int32),
                    new MySqlParameter("?ArticleInfoKey",MySqlDbType.Int32)
			};
            parameters[0].Value = ArticleID;
            parameters[1].Value = (int)ArticleInfoKey;
            IList<ArticleInfoEntity> list = new List<ArticleInfoEntity>();
            using (MySqlDataReader dataReader = MySQLPlus.ExecuteReader(strSql, parameters))
            {
                while (dataReader.Read())
                {
                    // NULL columns become 0, an empty string, or the current time for CreatedTime,
                    // and a NULL key maps to the enum value 0.
                    ArticleInfoEntity entity = new ArticleInfoEntity
                    {
                        ArticleID = ((dataReader.IsDBNull(0)) ? 0 : dataReader.GetInt32(0)),
                        ArticleInfoKey = (ArticleInfoKeyEnum)((dataReader.IsDBNull(1)) ? 0 : dataReader.GetInt32(1)),
                        ArticleInfoValue = ((dataReader.IsDBNull(2)) ? string.Empty : dataReader.GetString(2)),
                        CreatedTime = ((dataReader.IsDBNull(3)) ? DateTime.Now : dataReader.GetDateTime(3)),
                    };
                    list.Add(entity);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取文章信息
        /// </summary>
        /// <param name="strWhere">条件</param>
        /// <returns></returns>
        internal IList<ArticleInfoEntity> GetList(string strWhere)
        {
            // strWhere must not be null because Trim is called on it. Empty or whitespace means no
            // WHERE clause, so every row is read. Any other condition is appended as is and must
            // be valid SQL against this table's columns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     ArticleID,ArticleInfoKey,ArticleInfoValue,CreatedTime");
            strSql.Append(" FROM article_articleinfo ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" WHERE " + strWhere);
            }
            IList<ArticleInfoEntity> list = new List<ArticleInfoEntity>();
            using (MySqlDataReader dataReader = MySQLPlus.ExecuteReader(strSql))
            {
                while (dataReader.Read())
                {
                    ArticleInfoEntity entity = new ArticleInfoEntity
                    {
                        ArticleID = ((dataReader.IsDBNull(0)) ? 0 : dataReader.GetInt32(0)),
                        ArticleInfoKey = (ArticleInfoKeyEnum)((dataReader.IsDBNull(1)) ? 0 : dataReader.GetInt32(1)),
                        ArticleInfoValue = ((dataReader.IsDBNull(2)) ? string.Empty : dataReader.GetString(2)),
                        CreatedTime = ((dataReader.IsDBNull(3)) ? DateTime.Now : dataReader.GetDateTime(3)),
                    };
                    list.Add(entity);
                }
            }
            return list;
        }

        #endregion  Method
    }
}
