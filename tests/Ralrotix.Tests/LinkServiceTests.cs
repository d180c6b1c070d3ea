/*
 * Tests for ArticleInfoService and for the article module's ColumnService and TagService, each of
 * which stores rows keyed by ArticleID. Each test inserts a fresh article, adds rows, and checks
 * insert, rejection of duplicates, update, the list and count overloads, and delete. The last two
 * tests check two more cases. A repeated article/column or article/tag pair must still give 0 when
 * a pooled connection holds an older LAST_INSERT_ID(). Where and order strings that the services
 * reject must give a count of 0 and empty lists.
 */
using System;
using System.Linq;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Xunit;
using static Ralrotix.Tests.TestData;

namespace Ralrotix.Tests
{
    /// <summary>
    /// 文章信息、文章栏目与文章标签服务
    /// </summary>
    public class LinkServiceTests
    {
        private readonly ArticleInfoService infoService = new ArticleInfoService();
        private readonly ColumnService columnService = new ColumnService();
        private readonly TagService tagService = new TagService();

        [Fact]
        public void ArticleInfosAreAddedListedByKeyAndWhereAndDeleted()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            // Insert returns the new row's id, which is greater than 0.
            Assert.True(infoService.Insert(new ArticleInfoEntity { ArticleID = id, ArticleInfoKey = ArticleInfoKeyEnum.VideoLink, ArticleInfoValue = "http://video", CreatedTime = DateTime.Now }) > 0);
            infoService.Insert(new ArticleInfoEntity { ArticleID = id, ArticleInfoKey = ArticleInfoKeyEnum.Editor, ArticleInfoValue = "李四", CreatedTime = DateTime.Now });

            // GetList(id, key) filters by key. The where overload takes raw text such as
            // "ArticleID = 12" and returns both rows.
            Assert.Equal(new[] { "http://video" }, infoService.GetList(id, ArticleInfoKeyEnum.VideoLink).Select(i => i.ArticleInfoValue));
            Assert.Equal(ArticleInfoKeyEnum.Editor, infoService.GetList(id, ArticleInfoKeyEnum.Editor).Single().ArticleInfoKey);
            Assert.Equal(2, infoService.GetList("ArticleID = " + id).Count);
            Assert.Contains(infoService.GetList(), i => i.ArticleID == id);
            // Article 0 gives null rather than an empty list.
            Assert.Null(infoService.GetList(0, ArticleInfoKeyEnum.VideoLink));

            // Delete(id) removes every info row of the article.
            Assert.True(infoService.Delete(id));
            Assert.Empty(infoService.GetList("ArticleID = " + id));
        }

        [Fact]
        public void ColumnLinksAreAddedOnceUpdatedListedAndDeleted()
        {
            int id = InsertArticle(NewKey(), DateTime.Now), first = InsertColumn(0), second = InsertColumn(0), third = InsertColumn(0);
            ColumnEntity link = new ColumnEntity { ArticleID = id, ColumnID = first, CreatedTime = DateTime.Now };
            int linkID = columnService.Insert(link);
            // The link to third is dated yesterday, which the ordering checks below rely on.
            columnService.Insert(new ColumnEntity { ArticleID = id, ColumnID = third, CreatedTime = DateTime.Now.AddDays(-1) });

            Assert.True(linkID > 0);
            // Inserting the same ArticleID/ColumnID pair again returns 0 and adds no row.
            Assert.Equal(0, columnService.Insert(link));
            // Sets the id of the inserted row before the column changes; the check then reads that
            // row back by id.
            link.ArticleColumnID = linkID;
            link.ColumnID = second;
            Assert.True(columnService.Update(link));
            Assert.Equal(second, columnService.GetEntity(linkID).ColumnID);

            string where = "ArticleID = " + id;
            Assert.Equal(2, columnService.GetListCount(where));
            Assert.True(columnService.GetListCount() >= 2);
            // The default list gives second (dated now) before third (dated yesterday). Top 1 by
            // CreatedTime ASC and page 2 of size 1 both give third.
            Assert.Equal(new[] { second, third }, columnService.GetList(where).Select(c => c.ColumnID));
            Assert.Contains(columnService.GetList(), c => c.ArticleColumnID == linkID);
            Assert.Equal(new[] { third }, columnService.GetList(1, where, "CreatedTime ASC").Select(c => c.ColumnID));
            Assert.Equal(new[] { third }, columnService.GetList(where, string.Empty, 2, 1).Select(c => c.ColumnID));
            // Page 1 of size 1 in descending id order holds the highest id, which is at least
            // linkID because that row still exists.
            Assert.Contains(columnService.GetList("ArticleColumnID DESC", 1, 1), c => c.ArticleColumnID >= linkID);

            // Delete(id, column) removes one pair, leaving third; Delete(id) then removes the
            // rest.
            Assert.True(columnService.Delete(id, second));
            Assert.Equal(new[] { third }, columnService.GetList(where).Select(c => c.ColumnID));
            Assert.True(columnService.Delete(id));
            Assert.Equal(0, columnService.GetListCount(where));
        }

        [Fact]
        public void TagLinksAreAddedOnceUpdatedListedAndDeleted()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            TagEntity tag = new TagEntity { ArticleID = id, TagID = 7, CreatedTime = DateTime.Now };
            int tagID = tagService.Insert(tag);
            tagService.Insert(new TagEntity { ArticleID = id, TagID = 9, CreatedTime = DateTime.Now.AddDays(-1) });

            // Exists takes the ArticleTagID returned by Insert.
            Assert.True(tagService.Exists(tagID));
            Assert.Equal(0, tagService.Insert(tag));
            tag.ArticleTagID = tagID;
            tag.TagID = 8;
            Assert.True(tagService.Update(tag));
            Assert.Equal(8, tagService.GetEntity(tagID).TagID);

            string where = "ArticleID = " + id;
            Assert.Equal(2, tagService.GetListCount(where));
            Assert.True(tagService.GetListCount() >= 2);
            // The default order gives 8 (dated now) before 9 (dated yesterday); the top and page
            // checks both give 9.
            Assert.Equal(new[] { 8, 9 }, tagService.GetList(where).Select(t => t.TagID));
            Assert.Contains(tagService.GetList(), t => t.ArticleTagID == tagID);
            Assert.Equal(new[] { 9 }, tagService.GetList(1, where, "CreatedTime ASC").Select(t => t.TagID));
            Assert.Equal(new[] { 9 }, tagService.GetList(where, string.Empty, 2, 1).Select(t => t.TagID));
            Assert.Contains(tagService.GetList("ArticleTagID DESC", 1, 1), t => t.ArticleTagID >= tagID);

            // Delete(id, tagID) removes only the pair with TagID 8, so Exists on its row becomes
            // false.
            Assert.True(tagService.Delete(id, 8));
            Assert.False(tagService.Exists(tagID));
            Assert.True(tagService.Delete(id));
            Assert.Equal(0, tagService.GetListCount(where));
        }

        [Fact]
        public void AnExistingPairIsNotAddedAgainAlsoOnAPooledConnection()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            ColumnEntity link = new ColumnEntity { ArticleID = id, ColumnID = InsertColumn(0), CreatedTime = DateTime.Now };
            TagEntity tag = new TagEntity { ArticleID = id, TagID = 3, CreatedTime = DateTime.Now };
            columnService.Insert(link);
            tagService.Insert(tag);

            // 连接池里的连接仍记着上一次的 LAST_INSERT_ID()
            for (int i = 0; i < 3; i++)
            {
                // Each round inserts another article, which leaves a new nonzero LAST_INSERT_ID()
                // on a pooled connection. A duplicate insert that returned that value instead of 0
                // would fail these checks.
                InsertArticle(NewKey(), DateTime.Now);
                Assert.Equal(0, columnService.Insert(link));
                Assert.Equal(0, tagService.Insert(tag));
            }
            // After all rounds, exactly one link row and one tag row exist for the article.
            Assert.Equal(1, columnService.GetListCount("ArticleID = " + id));
            Assert.Equal(1, tagService.GetListCount("ArticleID = " + id));
        }

        /// <summary>
        /// The three formats add, in turn, a second statement after a separator, a trailing line
        /// comment, and a block comment.
        /// </summary>
        [Theory]
        [InlineData("ArticleID = {0}; SELECT 1")]
        [InlineData("ArticleID = {0} -- ")]
        [InlineData("ArticleID = {0} /* */")]
        public void AWhereOrOrderThatSecUtilityRejectsGivesNothing(string format)
        {
            int id = InsertArticle(NewKey(), DateTime.Now);
            columnService.Insert(new ColumnEntity { ArticleID = id, ColumnID = InsertColumn(0), CreatedTime = DateTime.Now });
            tagService.Insert(new TagEntity { ArticleID = id, TagID = 3, CreatedTime = DateTime.Now });
            // tooLong passes 250 characters on its spaces alone, while its text is otherwise a
            // valid condition.
            string where = string.Format(format, id), tooLong = "ArticleID = " + id + new string(' ', 250) + "AND 1 = 1";

            // Each where must give a count of 0 and an empty result from every list overload.
            foreach (string w in new[] { where, tooLong })
            {
                Assert.Equal(0, columnService.GetListCount(w));
                Assert.Empty(columnService.GetList(w, string.Empty, 1, 10));
                Assert.Equal(0, tagService.GetListCount(w));
                Assert.Empty(tagService.GetList(w));
                Assert.Empty(tagService.GetList(10, w, string.Empty));
                Assert.Empty(tagService.GetList(w, string.Empty, 1, 10));
            }
            // Thirty copies of ArticleID joined by ", " make 30×9 + 29×2 = 328 characters, and
            // this order must also give nothing.
            string longOrder = string.Join(", ", Enumerable.Repeat("ArticleID", 30));
            Assert.Empty(tagService.GetList(10, "ArticleID = " + id, longOrder));
            Assert.Empty(columnService.GetList("ArticleID = " + id, longOrder, 1, 10));
        }
    }
}
