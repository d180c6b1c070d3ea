/*
 * Tests for ArticleCache and ArticleInfoCache, and for the URL and image properties of
 * ArticleEntity. Articles are placed in columns through the article module's ColumnService link
 * service. columnTree, the column module's own service, is used only to look up existing columns
 * by name. Column trees are built with TestData.InsertColumn, and a column's list is expected to
 * include articles from every descendant column. One test shows that a repeated equal call returns
 * its first stored result even after new rows arrive. Because every test uses fresh columns and
 * keys, no call repeats an earlier one.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Ralrotix.Article.Caches;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Xunit;
using static Ralrotix.Tests.TestData;

namespace Ralrotix.Tests
{
    /// <summary>
    /// 文章缓存、文章信息缓存与文章图片地址
    /// </summary>
    public class CacheTests
    {
        private readonly ArticleCache cache = new ArticleCache();
        /// <summary>
        /// This is the article module's link service, which puts articles into columns. It is
        /// distinct from columnTree.
        /// </summary>
        private readonly ColumnService columnService = new ColumnService();
        private readonly Ralrotix.Column.Services.ColumnService columnTree = new Ralrotix.Column.Services.ColumnService();

        /// <summary>
        /// 插入一篇文章并放入栏目
        /// </summary>
        private int InsertArticleInColumn(string Keywords, int ColumnID, DateTime PublicTime)
        {
            // Returns the article id, not the id of the link row.
            int id = InsertArticle(Keywords, PublicTime);
            columnService.Insert(new ColumnEntity { ArticleID = id, ColumnID = ColumnID, CreatedTime = DateTime.Now });
            return id;
        }

        [Fact]
        public void ColumnListsHoldTheWholeSubtreeAndNotASibling()
        {
            string key = NewKey();
            // root, child and grandchild form a chain, and sibling is a separate top-level column
            // (ParentID 0). The January, February and March 2026 dates set the order.
            int root = InsertColumn(0), child = InsertColumn(root), grandchild = InsertColumn(child), sibling = InsertColumn(0);
            int inRoot = InsertArticleInColumn(key, root, new DateTime(2026, 1, 1));
            int inGrandchild = InsertArticleInColumn(key, grandchild, new DateTime(2026, 2, 1));
            InsertArticleInColumn(key, sibling, new DateTime(2026, 3, 1));
            string where = string.Format("a.Keywords = '{0}'", key);

            // root's subtree holds the February article from grandchild and the January article
            // from root, newest first. The March article from sibling is left out even though it
            // is the newest. Top 1 gives February, top 1 by OrderTime ASC gives January, and page
            // 2 of size 1 gives January.
            Assert.Equal(new[] { inGrandchild, inRoot }, cache.GetList(root).Select(a => a.ArticleID));
            Assert.Equal(new[] { inGrandchild }, cache.GetList(root, 1).Select(a => a.ArticleID));
            Assert.Equal(new[] { inRoot }, cache.GetList(root, 1, where, "a.OrderTime ASC").Select(a => a.ArticleID));
            Assert.Equal(new[] { inRoot }, cache.GetList(root, where, string.Empty, 2, 1).Select(a => a.ArticleID));
            // child's subtree holds only the article in grandchild.
            Assert.Equal(new[] { inGrandchild }, cache.GetList(child).Select(a => a.ArticleID));
            // With only a where and no column, all three keyword articles are found, and a top
            // count of 2 gives two of them.
            Assert.Equal(3, cache.GetList(where, string.Empty, 1, 10).Count);
            Assert.Equal(2, cache.GetList(2, where).Count);
        }

        [Fact]
        public void ASecondEqualCallIsServedFromTheCache()
        {
            string key = NewKey();
            int column = InsertColumn(0);
            InsertArticleInColumn(key, column, DateTime.Now);
            string where = string.Format("a.Keywords = '{0}'", key);
            // These first calls store their results.
            Assert.Single(cache.GetList(column));
            Assert.Equal(1, cache.GetListCount(where));

            // A second article is added to the same column after the results were stored.
            InsertArticleInColumn(key, column, DateTime.Now);

            // The same arguments return the stored one-article results. Adding a column to the
            // count makes a new call, which sees both rows and gives 2.
            Assert.Single(cache.GetList(column));
            Assert.Equal(1, cache.GetListCount(where));
            Assert.Equal(2, cache.GetListCount(column, where));
        }

        [Fact]
        public void SearchLeavesOutTheEditorSubtreeAndTheSystemColumn()
        {
            string key = NewKey();
            // Columns named "编辑" and "系统分类" must already exist in the database. editorChild is a
            // new child of "编辑".
            int editorChild = InsertColumn(columnTree.GetEntityByColumnName("编辑").ColumnID), other = InsertColumn(0);
            InsertArticleInColumn(key, editorChild, DateTime.Now);
            InsertArticleInColumn(key, columnTree.GetEntityByColumnName("系统分类").ColumnID, DateTime.Now);
            int found = InsertArticleInColumn(key, other, DateTime.Now);
            string where = string.Format("a.Keywords = '{0}'", key);

            // Search skips articles in the "编辑" subtree and in "系统分类", so only found remains, and
            // the count agrees.
            Assert.Equal(new[] { found }, cache.GetSearchList(where, string.Empty, 1, 10).Select(a => a.ArticleID));
            Assert.Equal(1, cache.GetSearchListCount(where));
        }

        [Fact]
        public void MonthListsAndCountsFollowTheColumnAndWhere()
        {
            string key = NewKey();
            int root = InsertColumn(0), child = InsertColumn(root), sibling = InsertColumn(0);
            // The articles are dated 2025-11-03 in root, 2026-04-09 in child and 2024-01-01 in
            // sibling.
            InsertArticleInColumn(key, root, new DateTime(2025, 11, 3));
            InsertArticleInColumn(key, child, new DateTime(2026, 4, 9));
            InsertArticleInColumn(key, sibling, new DateTime(2024, 1, 1));
            string where = string.Format("a.Keywords = '{0}'", key);

            // root's month list covers its subtree (2026-04 from child, 2025-11 from root), newest
            // first. Without a column, all three months appear. The count with root and the where
            // is 2; without a column it is 3.
            Assert.Equal(new[] { "2026-04", "2025-11" }, cache.GetMonthList(root));
            Assert.Equal(new[] { "2026-04" }, cache.GetMonthList(child, where));
            Assert.Equal(new[] { "2026-04", "2025-11", "2024-01" }, cache.GetMonthList(where));
            Assert.Equal(2, cache.GetListCount(root, where));
            Assert.Equal(3, cache.GetListCount(where));
        }

        [Fact]
        public void EntitiesAreFoundByIdAndUrlAndAnUnknownOneIsNotCached()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            // Reads back the CustomUrl that InsertArticle generated.
            string url = new ArticleService().GetEntity(id).CustomUrl, later = NewKey();

            Assert.Equal(id, cache.GetEntity(id).ArticleID);
            Assert.Equal(id, cache.GetEntity(url).ArticleID);
            // The unknown URL gives null. That null must not be stored, or the lookup after the
            // insert below would still return null.
            Assert.Null(cache.GetEntity(later));

            int laterID = new ArticleService().Insert(new ArticleEntity { CustomUrl = later, CreatedTime = DateTime.Now, PublicTime = DateTime.Now, OrderTime = DateTime.Now });

            Assert.Equal(laterID, cache.GetEntity(later).ArticleID);
        }

        [Fact]
        public void ArticleInfoCacheListsTheInfosOfAKey()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            new ArticleInfoService().Insert(new ArticleInfoEntity { ArticleID = id, ArticleInfoKey = ArticleInfoKeyEnum.VideoLink, ArticleInfoValue = "http://video", CreatedTime = DateTime.Now });
            ArticleInfoCache infoCache = new ArticleInfoCache();

            // A missing key or article 0 gives an empty list rather than null, unlike
            // ArticleInfoService.GetList, which returns null for article 0.
            Assert.Equal(new[] { "http://video" }, infoCache.GetEntity(id, ArticleInfoKeyEnum.VideoLink).Select(i => i.ArticleInfoValue));
            Assert.Empty(infoCache.GetEntity(id, ArticleInfoKeyEnum.Editor));
            Assert.Empty(infoCache.GetEntity(0, ArticleInfoKeyEnum.VideoLink));
        }

        [Fact]
        public void UrlAndImageUrlsComeFromTheAppSettings()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            ArticleEntity entity = cache.GetEntity(id);
            // Needs a HomeAppDir app setting. Writes a dummy file named <id>.jpg under its Upload
            // folder, matching the ".jpg" ImgFormat that InsertArticle sets.
            string upload = Path.Combine(ConfigurationManager.AppSettings["HomeAppDir"], "Upload");
            Directory.CreateDirectory(upload);
            File.WriteAllText(Path.Combine(upload, id + ".jpg"), "image");

            // Url equals CustomUrl when one is set, and is the article id as a string when none
            // is. ImageUrl is built from the written file. No thumbnail file exists, and no .png
            // file exists, so both of those give an empty string.
            Assert.Equal(entity.CustomUrl, entity.Url);
            Assert.Equal("http://localhost/Upload/" + id + ".jpg", entity.ImageUrl);
            Assert.Equal(string.Empty, entity.ImageThumbnailUrl);
            Assert.Equal(id.ToString(), new ArticleEntity { ArticleID = id }.Url);
            Assert.Equal(string.Empty, new ArticleEntity { ArticleID = id, ImgFormat = ".png" }.ImageUrl);
        }
    }
}
