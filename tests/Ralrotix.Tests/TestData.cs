/*
 * Shared test helpers: fresh GUID keys, inserting a published article through ArticleService,
 * running raw SQL through MySQLPlus, and inserting columns directly. Each article's Keywords is
 * set to the caller's key, and tests filter by it to see only their own rows.
 */
using System;
using System.Text;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Ralrotix.Utility;

namespace Ralrotix.Tests
{
    /// <summary>
    /// 测试数据：每个测试用自己的关键字，互不干扰
    /// </summary>
    internal static class TestData
    {
        internal static readonly ArticleService articleService = new ArticleService();

        /// <summary>
        /// 新的唯一关键字
        /// </summary>
        internal static string NewKey()
        {
            // The "N" format gives 32 hex digits without dashes, so it can be used directly inside
            // SQL strings and URLs.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 插入一篇文章，返回文章编号
        /// </summary>
        internal static int InsertArticle(string Keywords, DateTime PublicTime)
        {
            // OrderTime is set to PublicTime, so ordering checks follow the date passed in. Each
            // article gets its own CustomUrl, and ImgFormat ".jpg" is what the image-URL test
            // expects.
            return articleService.Insert(new ArticleEntity
            {
                Title = "标题 " + Keywords,
                Keywords = Keywords,
                CustomUrl = NewKey(),
                ImgFormat = ".jpg",
                CreatedTime = DateTime.Now,
                PublicTime = PublicTime,
                OrderTime = PublicTime,
                isPublic = true,
                ArticleContent = "内容 " + Keywords
            });
        }

        /// <summary>
        /// 执行语句，返回第一行第一列
        /// </summary>
        internal static object Scalar(string Sql)
        {
            // Returns the first column of the first row, so a batch ending in SELECT
            // LAST_INSERT_ID() yields the new id.
            return MySQLPlus.ExecuteScalar(new StringBuilder(Sql));
        }

        /// <summary>
        /// 插入一个栏目（栏目模块不提供插入），返回栏目编号
        /// </summary>
        internal static int InsertColumn(int ParentID)
        {
            // A random ColumnName keeps names unique. ParentID 0 makes a top-level column, and any
            // other value makes a child of that column.
            return Convert.ToInt32(Scalar(string.Format("INSERT INTO column_columns(ParentID, ColumnName) VALUES ({0}, '{1}'); SELECT LAST_INSERT_ID();", ParentID, NewKey())));
        }
    }
}
