/*
 * Stores and reads article records in MySQL, spreading each article over a main row in
 * article_articles, a body row in article_content and link rows in other article_ tables. Every
 * method builds its SQL text in a StringBuilder and hands it to MySQLPlus, which runs it as a
 * scalar, a non-query or a reader. Single values travel as named ?-parameters, while the list
 * methods splice caller-supplied WHERE and ORDER BY text directly into the statement. Reads map
 * reader columns by position into ArticleEntity and swap NULLs for fixed defaults. Callers must
 * keep CustomUrl unique by calling Exists before writing, since Insert and Update do not check it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using Ralrotix.Utility;
using MySql.Data.MySqlClient;
using Ralrotix.Article.Entities;

namespace Ralrotix.Article.Repositories
{
    /// <summary>
    /// 文章信息仓储操作类
    /// </summary>
    internal sealed class ArticleRepository
    {
        #region 验证是否存在记录信息
        /// <summary>
        /// 验证是否存在记录信息，根据访问地址，自定义地址不能重复
        /// </summary>
        /// <param name="CustomUrl">文章访问地址</param>
        /// <returns>返回操作后的状态</returns>
        internal bool Exists(string CustomUrl)
        {
            // Counts rows with the given CustomUrl, so the check is exact-match and case handling
            // is left to the column's collation.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     COUNT(1)");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles");
            StrSql.Append(" WHERE");
            StrSql.Append("     CustomUrl = ?CustomUrl");
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?CustomUrl", MySqlDbType.VarChar, 255)
                                              };
            Parameters[0].Value = CustomUrl;
            // The scalar is read back through ToString and int.Parse, and any count above zero
            // means the address is taken; for example, a count of 2 still returns true.
            return int.Parse(MySQLPlus.ExecuteScalar(StrSql, Parameters).ToString()) > 0;
        }
        #endregion

        #region 增删改操作 - 增加记录信息
        /// <summary>
        /// 增加记录信息
        /// </summary>
        /// <param name="entity">文章实体类</param>
        /// <returns>返回增加记录主键</returns>
        internal int Insert(ArticleEntity entity)
        {
            // Sends three statements in one batch: the article row, then its body row, then a
            // SELECT that returns the new key as the scalar result.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" INSERT INTO article_articles(");
            StrSql.Append(" Title, SecondTitle, Description, Keywords, CustomUrl, ExternalLinks, ImgFormat, CreatedByUserID, CreatedTime, PublicUser, PublicTime, OrderTime, isPublic, isRecommend, isTop");
            StrSql.Append(" ) SELECT");
            StrSql.Append(" ?Title, ?SecondTitle, ?Description, ?Keywords, ?CustomUrl, ?ExternalLinks, ?ImgFormat, ?CreatedByUserID, ?CreatedTime, ?PublicUser, ?PublicTime, ?OrderTime, ?isPublic, ?isRecommend, ?isTop;");

            // The body insert must stay directly after the article insert, because
            // LAST_INSERT_ID() at this point still holds the key just generated for
            // article_articles, and that key links the two rows.
            StrSql.Append(" INSERT INTO article_content(");
            StrSql.Append(" ArticleID,ArticleContent");
            StrSql.Append(" )");
            StrSql.Append(" SELECT");
            StrSql.Append(" LAST_INSERT_ID(), ?ArticleContent;");

            // This trailing SELECT is what ExecuteScalar returns, so the method's result is the
            // value LAST_INSERT_ID() holds after both inserts.
            StrSql.Append(" SELECT LAST_INSERT_ID();");
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?Title", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?SecondTitle", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?Description", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?Keywords", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?CustomUrl", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?ExternalLinks", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?ImgFormat", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?CreatedByUserID", MySqlDbType.Int32),
                                                  new MySqlParameter("?CreatedTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?PublicUser", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?PublicTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?OrderTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?isPublic", MySqlDbType.Int32),
                                                  new MySqlParameter("?isRecommend", MySqlDbType.Bit),
                                                  new MySqlParameter("?isTop", MySqlDbType.Bit),
                                                  new MySqlParameter("?ArticleContent", MySqlDbType.Text)
                                              };
            // Parameters are bound by name in the SQL, so the array order only has to agree with
            // these index assignments, not with the column list.
            Parameters[0].Value = entity.Title;
            Parameters[1].Value = entity.SecondTitle;
            Parameters[2].Value = entity.Description;
            Parameters[3].Value = entity.Keywords;
            Parameters[4].Value = entity.CustomUrl;
            Parameters[5].Value = entity.ExternalLinks;
            Parameters[6].Value = entity.ImgFormat;
            Parameters[7].Value = entity.CreatedByUserID;
            Parameters[8].Value = entity.CreatedTime;
            Parameters[9].Value = entity.PublicUser;
            Parameters[10].Value = entity.PublicTime;
            Parameters[11].Value = entity.OrderTime;
            Parameters[12].Value = entity.isPublic;
            Parameters[13].Value = entity.isRecommend;
            Parameters[14].Value = entity.isTop;
            Parameters[15].Value = entity.ArticleContent;
            // A null scalar becomes 0, so callers can treat 0 as "no key came back"; any other
            // value is parsed as an int.
            object Result = MySQLPlus.ExecuteScalar(StrSql, Parameters);
            return Result != null ? int.Parse(Result.ToString()) : 0;
        }
        #endregion

        #region 增删改操作 - 删除记录信息
        /// <summary>
        /// 删除记录信息
        /// </summary>
        /// <param name="ArticleID">文章记录主键IDs，支持批量操作</param>
        /// <returns>返回操作后的状态</returns>
        internal bool Delete(params int[] ArticleID)
        {
            // Builds a literal IN list from the ids, e.g. ids 3 and 7 give "(3,7,", which the trim
            // below turns into "(3,7)".
            StringBuilder ArticleIDs = new StringBuilder("(");              //-- 初始化，保证后续追加以及避免错误
            foreach (int id in ArticleID)
            {
                ArticleIDs.AppendFormat("{0},", id.ToString());    //-- 如果是字符串，注意加单引号
            }
            // The length check skips the trim when no ids were passed, so the opening "(" is not
            // removed.
            if (ArticleIDs.Length > 1)
            {
                ArticleIDs.Length -= 1;
            }
            ArticleIDs.Append(")");                              //-- 结束
            StringBuilder StrSql = new StringBuilder();

            // Rows that point at the articles are removed from the link tables first, and
            // article_articles goes last in the same batch.
            StrSql.Append(" DELETE FROM article_articlecolumns");
            StrSql.AppendFormat(" WHERE ArticleID IN {0};", ArticleIDs.ToString());

            StrSql.Append(" DELETE FROM article_articleinfo");
            StrSql.AppendFormat(" WHERE ArticleID IN {0};", ArticleIDs.ToString());

            StrSql.Append(" DELETE FROM article_content");
            StrSql.AppendFormat(" WHERE ArticleID IN {0};", ArticleIDs.ToString());

            StrSql.Append(" DELETE FROM article_articletags");
            StrSql.AppendFormat(" WHERE ArticleID IN {0};", ArticleIDs.ToString());

            StrSql.Append(" DELETE FROM article_articles");
            StrSql.AppendFormat(" WHERE ArticleID IN {0};", ArticleIDs.ToString());

            // Returns true when ExecuteNonQuery reports more than zero affected rows for the whole
            // batch.
            return MySQLPlus.ExecuteNonQuery(StrSql) > 0;
        }
        #endregion

        #region 增删改操作 - 修改记录信息
        /// <summary>
        /// 修改记录信息
        /// </summary>
        /// <param name="entity">文章实体类</param>
        internal bool Update(ArticleEntity entity)
        {
            // Overwrites every stored column with the entity's values, including CreatedByUserID
            // and CreatedTime, so the entity must carry the existing values for fields that should
            // not change.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" UPDATE article_articles SET ");
            StrSql.Append(" Title = ?Title");
            StrSql.Append(" ,SecondTitle = ?SecondTitle");
            StrSql.Append(" ,Description = ?Description");
            StrSql.Append(" ,Keywords = ?Keywords");
            StrSql.Append(" ,CustomUrl = ?CustomUrl");
            StrSql.Append(" ,ExternalLinks = ?ExternalLinks");
            StrSql.Append(" ,ImgFormat = ?ImgFormat");
            StrSql.Append(" ,CreatedByUserID = ?CreatedByUserID");
            StrSql.Append(" ,CreatedTime = ?CreatedTime");
            StrSql.Append(" ,PublicUser = ?PublicUser");
            StrSql.Append(" ,PublicTime = ?PublicTime");
            StrSql.Append(" ,OrderTime = ?OrderTime");
            StrSql.Append(" ,isPublic = ?isPublic");
            StrSql.Append(" ,isRecommend = ?isRecommend");
            StrSql.Append(" ,isTop = ?isTop");
            StrSql.Append(" WHERE ArticleID = ?ArticleID;");

            // The second statement updates the body row with the same ?ArticleID; if no
            // article_content row exists for that id, nothing is inserted here.
            StrSql.Append(" UPDATE article_content SET ");
            StrSql.Append(" ArticleContent = ?ArticleContent");
            StrSql.Append(" WHERE ArticleID = ?ArticleID ");
            // ?ArticleID is declared once but used in both statements, since named parameters bind
            // wherever the name appears.
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?ArticleID", MySqlDbType.Int32),
                                                  new MySqlParameter("?Title", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?SecondTitle", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?Description", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?Keywords", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?CustomUrl", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?ExternalLinks", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?ImgFormat", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?CreatedByUserID", MySqlDbType.Int32),
                                                  new MySqlParameter("?CreatedTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?PublicUser", MySqlDbType.VarChar, 255),
                                                  new MySqlParameter("?PublicTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?OrderTime", MySqlDbType.DateTime),
                                                  new MySqlParameter("?isPublic", MySqlDbType.Int32),
                                                  new MySqlParameter("?isRecommend", MySqlDbType.Bit),
                                                  new MySqlParameter("?isTop", MySqlDbType.Bit),
                                                  new MySqlParameter("?ArticleContent", MySqlDbType.Text)
                                              };
            Parameters[0].Value = entity.ArticleID;
            Parameters[1].Value = entity.Title;
            Parameters[2].Value = entity.SecondTitle;
            Parameters[3].Value = entity.Description;
            Parameters[4].Value = entity.Keywords;
            Parameters[5].Value = entity.CustomUrl;
            Parameters[6].Value = entity.ExternalLinks;
            Parameters[7].Value = entity.ImgFormat;
            Parameters[8].Value = entity.CreatedByUserID;
            Parameters[9].Value = entity.CreatedTime;
            Parameters[10].Value = entity.PublicUser;
            Parameters[11].Value = entity.PublicTime;
            Parameters[12].Value = entity.OrderTime;
            Parameters[13].Value = entity.isPublic;
            Parameters[14].Value = entity.isRecommend;
            Parameters[15].Value = entity.isTop;
            Parameters[16].Value = entity.ArticleContent;
            // True when the batch reports at least one affected row.
            return MySQLPlus.ExecuteNonQuery(StrSql, Parameters) > 0;
        }
        /// <summary>
        /// 修改某个字段值
        /// </summary>
        /// <param name="ColumnName">字段名称</param>
        /// <param name="ColumnValue">字段内容</param>
        /// <param name="ArticleID">文章记录IDs</param>
        /// <returns>返回操作后的状态</returns>
        public bool Update(string ColumnName, string ColumnValue, params int[] ArticleID)
        {
            // Only a plain identifier (a letter or underscore, then letters, digits or
            // underscores) can be used as the column name, because it is written straight into the
            // SET clause; anything else, including null, returns false without touching the
            // database.
            if (!Regex.IsMatch(ColumnName ?? string.Empty, @"^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                return false;
            }
            // Same IN-list construction as Delete: ids 5, 9 and 12 produce "(5,9,12)".
            StringBuilder ArticleIDs = new StringBuilder("(");              //-- 初始化，保证后续追加以及避免错误
            foreach (int id in ArticleID)
            {
                ArticleIDs.AppendFormat("{0},", id.ToString());    //-- 如果是字符串，注意加单引号
            }
            if (ArticleIDs.Length > 1)
            {
                ArticleIDs.Length -= 1;
            }
            ArticleIDs.Append(")");                              //-- 结束
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" UPDATE article_articles SET ");
            // The column name is text in the statement, while the value always goes through the
            // ?ColumnValue parameter.
            StrSql.AppendFormat(" {0} = ?ColumnValue", ColumnName);
            StrSql.AppendFormat(" WHERE ArticleID IN {0}", ArticleIDs.ToString());
            // The value is sent as VarChar whatever the target column's type, leaving MySQL to
            // convert it on assignment.
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?ColumnValue", MySqlDbType.VarChar)
                                              };
            Parameters[0].Value = ColumnValue;
            return MySQLPlus.ExecuteNonQuery(StrSql, Parameters) > 0;
        }
        #endregion

        #region 获取基本信息

        /// <summary>
        /// 获得数据实体
        /// </summary>
        internal ArticleEntity GetEntity(int ArticleID)
        {
            // Loads one article by key, joining its body and the creating user's RealName.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, c.ArticleContent, u.RealName");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            // LEFT JOINs keep the article even when it has no body row or its creator is missing;
            // those columns then read as NULL and become empty strings below.
            StrSql.Append("     LEFT JOIN article_content AS c");
            StrSql.Append("     ON c.ArticleID = a.ArticleID");
            StrSql.Append("     LEFT JOIN user_users AS u");
            StrSql.Append("     ON u.UserID = a.CreatedByUserID");
            StrSql.Append(" WHERE");
            StrSql.Append("     a.ArticleID = ?ArticleID");
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?ArticleID", MySqlDbType.Int32)
                                              };
            Parameters[0].Value = ArticleID;
            // Stays null when no row matches, so callers get null rather than an empty entity for
            // an unknown id.
            ArticleEntity entity = null;
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql, Parameters))
            {
                if (rdr.Read())
                {
                    // Ordinals follow the SELECT list exactly (0 = ArticleID through 17 =
                    // RealName), so adding or reordering a selected column requires shifting these
                    // indexes; NULL times fall back to the current time, NULL flags to false.
                    entity = new ArticleEntity
                    {
                        ArticleID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        Title = rdr.IsDBNull(1) ? string.Empty : rdr.GetString(1),
                        SecondTitle = rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2),
                        Description = rdr.IsDBNull(3) ? string.Empty : rdr.GetString(3),
                        Keywords = rdr.IsDBNull(4) ? string.Empty : rdr.GetString(4),
                        CustomUrl = rdr.IsDBNull(5) ? string.Empty : rdr.GetString(5),
                        ExternalLinks = rdr.IsDBNull(6) ? string.Empty : rdr.GetString(6),
                        ImgFormat = rdr.IsDBNull(7) ? string.Empty : rdr.GetString(7),
                        CreatedByUserID = rdr.IsDBNull(8) ? 0 : rdr.GetInt32(8),
                        CreatedTime = rdr.IsDBNull(9) ? DateTime.Now : rdr.GetDateTime(9),
                        PublicUser = rdr.IsDBNull(10) ? string.Empty : rdr.GetString(10),
                        PublicTime = rdr.IsDBNull(11) ? DateTime.Now : rdr.GetDateTime(11),
                        OrderTime = rdr.IsDBNull(12) ? DateTime.Now : rdr.GetDateTime(12),
                        isPublic = rdr.IsDBNull(13) ? false : rdr.GetBoolean(13),
                        isRecommend = rdr.IsDBNull(14) ? false : rdr.GetBoolean(14),
                        isTop = rdr.IsDBNull(15) ? false : rdr.GetBoolean(15),
                        ArticleContent = rdr.IsDBNull(16) ? string.Empty : rdr.GetString(16),
                        CreatedByRealName = rdr.IsDBNull(17) ? string.Empty : rdr.GetString(17)
                    };
                }

            }

            // Returns the mapped entity or null.
            return entity;
        }
        #endregion

        /// <summary>
        /// 获得数据实体
        /// </summary>
        internal ArticleEntity GetEntity(string CustomUrl)
        {
            // Same projection and mapping as the id lookup, but keyed on CustomUrl.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, c.ArticleContent, u.RealName");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            StrSql.Append("     LEFT JOIN article_content AS c");
            StrSql.Append("     ON c.ArticleID = a.ArticleID");
            StrSql.Append("     LEFT JOIN user_users AS u");
            StrSql.Append("     ON u.UserID = a.CreatedByUserID");
            StrSql.Append(" WHERE");
            StrSql.Append("     a.CustomUrl = ?CustomUrl");
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?CustomUrl", MySqlDbType.VarChar, 255)
                                              };
            Parameters[0].Value = CustomUrl;
            ArticleEntity entity = null;
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql, Parameters))
            {
                // Only the first row is read, so if two articles share an address the one MySQL
                // returns first is used.
                if (rdr.Read())
                {
                    entity = new ArticleEntity
                    {
                        ArticleID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        Title = rdr.IsDBNull(1) ? string.Empty : rdr.GetString(1),
                        SecondTitle = rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2),
                        Description = rdr.IsDBNull(3) ? string.Empty : rdr.GetString(3),
                        Keywords = rdr.IsDBNull(4) ? string.Empty : rdr.GetString(4),
                        CustomUrl = rdr.IsDBNull(5) ? string.Empty : rdr.GetString(5),
                        ExternalLinks = rdr.IsDBNull(6) ? string.Empty : rdr.GetString(6),
                        ImgFormat = rdr.IsDBNull(7) ? string.Empty : rdr.GetString(7),
                        CreatedByUserID = rdr.IsDBNull(8) ? 0 : rdr.GetInt32(8),
                        CreatedTime = rdr.IsDBNull(9) ? DateTime.Now : rdr.GetDateTime(9),
                        PublicUser = rdr.IsDBNull(10) ? string.Empty : rdr.GetString(10),
                        PublicTime = rdr.IsDBNull(11) ? DateTime.Now : rdr.GetDateTime(11),
                        OrderTime = rdr.IsDBNull(12) ? DateTime.Now : rdr.GetDateTime(12),
                        isPublic = rdr.IsDBNull(13) ? false : rdr.GetBoolean(13),
                        isRecommend = rdr.IsDBNull(14) ? false : rdr.GetBoolean(14),
                        isTop = rdr.IsDBNull(15) ? false : rdr.GetBoolean(15),
                        ArticleContent = rdr.IsDBNull(16) ? string.Empty : rdr.GetString(16),
                        CreatedByRealName = rdr.IsDBNull(17) ? string.Empty : rdr.GetString(17)
                    };
                }

            }

            // Returns null when no article has this address.
            return entity;
        }

        /// <summary>
        /// 获取文章总数量
        /// </summary>
        internal int GetListCount(string strWhere)
        {
            // Counts articles matching a raw WHERE fragment, which may refer to the aliases a, c,
            // u and ac.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            // The join to article_articlecolumns yields one row per article per column link, so
            // DISTINCT keeps an article filed under three columns counted once.
            StrSql.Append("     Count(DISTINCT a.ArticleID)");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            StrSql.Append("     LEFT JOIN article_content AS c");
            StrSql.Append("     ON c.ArticleID = a.ArticleID");
            StrSql.Append("     LEFT JOIN user_users AS u");
            StrSql.Append("     ON u.UserID = a.CreatedByUserID");
            StrSql.Append("     LEFT JOIN article_articlecolumns AS ac");
            StrSql.Append("     ON ac.ArticleID = a.ArticleID");
            // Null or empty strWhere means no filter; otherwise the text follows WHERE as is.
            if (!string.IsNullOrEmpty(strWhere))
            {
                StrSql.Append(" WHERE " + strWhere);
            }
            // The count scalar is parsed to int through its string form.
            return int.Parse(MySQLPlus.ExecuteScalar(StrSql).ToString());
        }

        /// <summary>
        /// 获得数据实体列表
        /// </summary>
        internal IList<ArticleEntity> GetList(string strWhere)
        {
            // Lists articles without body or author name, so CreatedByRealName and the view fields
            // keep the entity's defaults.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            // Only article_articlecolumns is joined, so strWhere here may refer to the aliases a
            // and ac only.
            StrSql.Append("     LEFT JOIN article_articlecolumns AS ac");
            StrSql.Append("     ON ac.ArticleID = a.ArticleID");
            // strWhere must not be null here, because Trim is called on it; an empty or all-blank
            // string means no filter.
            if (strWhere.Trim() != "")
            {
                StrSql.Append(" WHERE " + strWhere);
            }
            // Grouping on every selected column folds the duplicate rows created by the
            // column-link join back into one row per article.
            StrSql.Append(" GROUP BY a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop");
            // Newest OrderTime first, with no tie-breaker, so articles sharing an OrderTime come
            // back in no fixed order.
            StrSql.Append(" ORDER BY OrderTime DESC");
            List<ArticleEntity> list = new List<ArticleEntity>();
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql))
            {
                while (rdr.Read())
                {
                    // Ordinals 0 to 15 match the SELECT list; there is no RealName column in this
                    // query.
                    ArticleEntity entity = new ArticleEntity
                    {
                        ArticleID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        Title = rdr.IsDBNull(1) ? string.Empty : rdr.GetString(1),
                        SecondTitle = rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2),
                        Description = rdr.IsDBNull(3) ? string.Empty : rdr.GetString(3),
                        Keywords = rdr.IsDBNull(4) ? string.Empty : rdr.GetString(4),
                        CustomUrl = rdr.IsDBNull(5) ? string.Empty : rdr.GetString(5),
                        ExternalLinks = rdr.IsDBNull(6) ? string.Empty : rdr.GetString(6),
                        ImgFormat = rdr.IsDBNull(7) ? string.Empty : rdr.GetString(7),
                        CreatedByUserID = rdr.IsDBNull(8) ? 0 : rdr.GetInt32(8),
                        CreatedTime = rdr.IsDBNull(9) ? DateTime.Now : rdr.GetDateTime(9),
                        PublicUser = rdr.IsDBNull(10) ? string.Empty : rdr.GetString(10),
                        PublicTime = rdr.IsDBNull(11) ? DateTime.Now : rdr.GetDateTime(11),
                        OrderTime = rdr.IsDBNull(12) ? DateTime.Now : rdr.GetDateTime(12),
                        isPublic = rdr.IsDBNull(13) ? false : rdr.GetBoolean(13),
                        isRecommend = rdr.IsDBNull(14) ? false : rdr.GetBoolean(14),
                        isTop = rdr.IsDBNull(15) ? false : rdr.GetBoolean(15)
                    };
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        internal IList<ArticleEntity> GetList(int Top, string strWhere, string filedOrder)
        {
            // Returns at most Top articles with the creator's RealName, filtered and ordered by
            // caller-supplied SQL fragments.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, u.RealName");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            StrSql.Append("     LEFT JOIN user_users AS u");
            StrSql.Append("     ON u.UserID = a.CreatedByUserID");
            StrSql.Append("     LEFT JOIN article_articlecolumns AS ac");
            StrSql.Append("     ON ac.ArticleID = a.ArticleID");
            // As in the other list methods, strWhere must be non-null; blank text skips the WHERE
            // clause.
            if (strWhere.Trim() != "")
            {
                StrSql.Append(" WHERE " + strWhere);
            }
            // The GROUP BY includes u.RealName because it is selected, and collapses the
            // per-column-link duplicates to one row per article.
            StrSql.Append("     GROUP BY a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, u.RealName");
            // An empty order falls back to newest OrderTime, then highest ArticleID, which gives a
            // stable order when times tie.
            if (!string.IsNullOrEmpty(filedOrder))
            {
                StrSql.Append(" ORDER BY " + filedOrder);
            }
            else
            {
                StrSql.Append(" ORDER BY  a.OrderTime DESC, a.ArticleID DESC");
            }
            // Top of zero or less means no LIMIT, so every matching row is returned; Top = 5 gives
            // "LIMIT 0,5".
            if (Top > 0)
            {
                StrSql.AppendFormat("   LIMIT 0,{0}", Top);
            }
            List<ArticleEntity> list = new List<ArticleEntity>();
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql))
            {
                while (rdr.Read())
                {
                    // Ordinal 16 is RealName, placed after the sixteen article columns.
                    ArticleEntity entity = new ArticleEntity
                    {
                        ArticleID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        Title = rdr.IsDBNull(1) ? string.Empty : rdr.GetString(1),
                        SecondTitle = rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2),
                        Description = rdr.IsDBNull(3) ? string.Empty : rdr.GetString(3),
                        Keywords = rdr.IsDBNull(4) ? string.Empty : rdr.GetString(4),
                        CustomUrl = rdr.IsDBNull(5) ? string.Empty : rdr.GetString(5),
                        ExternalLinks = rdr.IsDBNull(6) ? string.Empty : rdr.GetString(6),
                        ImgFormat = rdr.IsDBNull(7) ? string.Empty : rdr.GetString(7),
                        CreatedByUserID = rdr.IsDBNull(8) ? 0 : rdr.GetInt32(8),
                        CreatedTime = rdr.IsDBNull(9) ? DateTime.Now : rdr.GetDateTime(9),
                        PublicUser = rdr.IsDBNull(10) ? string.Empty : rdr.GetString(10),
                        PublicTime = rdr.IsDBNull(11) ? DateTime.Now : rdr.GetDateTime(11),
                        OrderTime = rdr.IsDBNull(12) ? DateTime.Now : rdr.GetDateTime(12),
                        isPublic = rdr.IsDBNull(13) ? false : rdr.GetBoolean(13),
                        isRecommend = rdr.IsDBNull(14) ? false : rdr.GetBoolean(14),
                        isTop = rdr.IsDBNull(15) ? false : rdr.GetBoolean(15),
                        CreatedByRealName = rdr.IsDBNull(16) ? string.Empty : rdr.GetString(16)
                    };
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 分页获得数据列表
        /// </summary>
        internal IList<ArticleEntity> GetList(string strWhere, string filedOrder, int PageIndex, int PageSize)
        {
            // Returns one page of articles together with the author name and view counters taken
            // from log_views.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            // Each period counter is reported only if its stored timestamp lies in the current
            // period: the day counter if the day matches today, the week counter if the ISO week
            // (mode 1, Monday start) matches, the month counter if year and month match, the year
            // counter if the year matches; otherwise 0.
            strSql.Append("     a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, u.RealName, l.View, (CASE TO_DAYS(l.DayViewTime) WHEN TO_DAYS(NOW()) THEN l.DayView ELSE 0 END), (CASE YEARWEEK(l.WeekViewTime, 1) WHEN YEARWEEK(NOW(), 1) THEN l.WeekView ELSE 0 END), (CASE EXTRACT(YEAR_MONTH FROM l.MouthViewTime) WHEN EXTRACT(YEAR_MONTH FROM NOW()) THEN l.MouthView ELSE 0 END), (CASE YEAR(l.YearViewTime) WHEN YEAR(NOW()) THEN l.YearView ELSE 0 END)");
            strSql.Append(" FROM");
            strSql.Append("     article_articles AS a ");
            strSql.Append("     LEFT JOIN article_content AS c");
            strSql.Append("     ON c.ArticleID = a.ArticleID");
            strSql.Append("     LEFT JOIN user_users AS u");
            strSql.Append("     ON u.UserID = a.CreatedByUserID");
            // log_views is matched on ContentID = ArticleID; an article with no log row gets NULL
            // counters, which the mapping turns into 0.
            strSql.Append("     LEFT JOIN log_views AS l");
            strSql.Append("     ON l.ContentID = a.ArticleID");
            strSql.Append("     LEFT JOIN article_articlecolumns AS ac");
            strSql.Append("     ON ac.ArticleID = a.ArticleID");

            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" WHERE " + strWhere);
            }

            // The raw counter columns appear in GROUP BY because the CASE expressions depend on
            // them; the grouping again collapses the column-link duplicates to one row per
            // article.
            strSql.Append("     GROUP BY a.ArticleID, a.Title, a.SecondTitle, a.Description, a.Keywords, a.CustomUrl, a.ExternalLinks, a.ImgFormat, a.CreatedByUserID, a.CreatedTime, a.PublicUser, a.PublicTime, a.OrderTime, a.isPublic, a.isRecommend, a.isTop, u.RealName, l.View, l.DayView, l.WeekView, l.MouthView, l.YearView");
            if (!string.IsNullOrEmpty(filedOrder))
            {
                strSql.Append(" ORDER BY " + filedOrder);
            }
            else
            {
                strSql.Append(" ORDER BY a.OrderTime DESC, a.ArticleID DESC");
            }
            // Paging applies only when both values are non-zero; either being 0 returns all
            // matching rows.
            if (PageIndex != 0 && PageSize != 0)
            {
                // PageIndex is one-based: page 3 with size 20 gives an offset of (3 - 1) * 20 =
                // 40, i.e. "LIMIT 40,20".
                strSql.AppendFormat("   LIMIT {0},{1}", (PageIndex - 1) * PageSize, PageSize);
            }
            List<ArticleEntity> list = new List<ArticleEntity>();
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(strSql))
            {
                while (rdr.Read())
                {
                    // Ordinals 17 to 21 are View and the four period counters in the order day,
                    // week, month, year; the CASE results come back as whole numbers read with
                    // GetInt32.
                    ArticleEntity entity = new ArticleEntity
                    {
                        ArticleID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        Title = rdr.IsDBNull(1) ? string.Empty : rdr.GetString(1),
                        SecondTitle = rdr.IsDBNull(2) ? string.Empty : rdr.GetString(2),
                        Description = rdr.IsDBNull(3) ? string.Empty : rdr.GetString(3),
                        Keywords = rdr.IsDBNull(4) ? string.Empty : rdr.GetString(4),
                        CustomUrl = rdr.IsDBNull(5) ? string.Empty : rdr.GetString(5),
                        ExternalLinks = rdr.IsDBNull(6) ? string.Empty : rdr.GetString(6),
                        ImgFormat = rdr.IsDBNull(7) ? string.Empty : rdr.GetString(7),
                        CreatedByUserID = rdr.IsDBNull(8) ? 0 : rdr.GetInt32(8),
                        CreatedTime = rdr.IsDBNull(9) ? DateTime.Now : rdr.GetDateTime(9),
                        PublicUser = rdr.IsDBNull(10) ? string.Empty : rdr.GetString(10),
                        PublicTime = rdr.IsDBNull(11) ? DateTime.Now : rdr.GetDateTime(11),
                        OrderTime = rdr.IsDBNull(12) ? DateTime.Now : rdr.GetDateTime(12),
                        isPublic = rdr.IsDBNull(13) ? false : rdr.GetBoolean(13),
                        isRecommend = rdr.IsDBNull(14) ? false : rdr.GetBoolean(14),
                        isTop = rdr.IsDBNull(15) ? false : rdr.GetBoolean(15),
                        CreatedByRealName = rdr.IsDBNull(16) ? string.Empty : rdr.GetString(16),
                        View = rdr.IsDBNull(17) ? 0 : rdr.GetInt32(17),
                        DayView = rdr.IsDBNull(18) ? 0 : rdr.GetInt32(18),
                        WeekView = rdr.IsDBNull(19) ? 0 : rdr.GetInt32(19),
                        MouthView = rdr.IsDBNull(20) ? 0 : rdr.GetInt32(20),
                        YearView = rdr.IsDBNull(21) ? 0 : rdr.GetInt32(21)
                    };
                    list.Add(entity);
                }
            }
            return list;
        }
        /// <summary>
        /// 获得按月归档列表
        /// </summary>
        internal IList<string> GetMonthList(string strWhere)
        {
            // Builds the archive list of months that have articles matching the filter.
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            // DATE_FORMAT with '%Y-%m' turns each PublicTime into a zero-padded year-month text,
            // so each month's articles share one key.
            StrSql.Append("     DATE_FORMAT(a.PublicTime,'%Y-%m') as D");
            StrSql.Append(" FROM");
            StrSql.Append("     article_articles AS a");
            StrSql.Append("     LEFT JOIN article_articlecolumns AS ac");
            StrSql.Append("     ON ac.ArticleID = a.ArticleID");
            // strWhere must be non-null; blank text means all articles are considered.
            if (strWhere.Trim() != "")
            {
                StrSql.Append(" WHERE " + strWhere);
            }
            // Grouping on the formatted text yields one row per month no matter how many articles
            // or column links it has.
            StrSql.Append(" GROUP BY DATE_FORMAT(a.PublicTime,'%Y-%m')");
            // Because the year-month text is zero-padded, sorting it descending as text gives
            // newest month first.
            StrSql.Append(" ORDER BY DATE_FORMAT(a.PublicTime,'%Y-%m') DESC");
            List<string> list = new List<string>();
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql))
            {
                while (rdr.Read())
                {
                    // A NULL PublicTime produces a NULL group, which is added as an empty string.
                    list.Add(rdr.IsDBNull(0) ? string.Empty : rdr.GetString(0));
                }
            }

            return list;
        }
    }
}
