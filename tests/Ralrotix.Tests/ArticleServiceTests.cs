/*
 * Integration tests for ArticleService against a live MySQL database. Each test inserts its own
 * articles through TestData, tagged with a fresh GUID keyword or URL, then reads them back through
 * the service. Filtering by that keyword with a raw where string such as a.Keywords = '...' keeps
 * tests apart on a shared database, so rows from other tests never show up in the results. Some
 * setup and some checks bypass the service and run SQL directly through TestData.Scalar.
 */
using System;
using System.Linq;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;
using Xunit;
using static Ralrotix.Tests.TestData;

namespace Ralrotix.Tests
{
    public class ArticleServiceTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this service is not shared between
        /// tests.
        /// </summary>
        private readonly ArticleService service = new ArticleService();

        [Fact]
        public void InsertCreatesArticleWithContentAndExistsFindsItsUrl()
        {
            // The URL is a fresh GUID, so Exists is true for this article and false for any other
            // fresh key.
            string url = NewKey();
            int id = service.Insert(new ArticleEntity { Title = "新文章", CustomUrl = url, CreatedTime = DateTime.Now, PublicTime = DateTime.Now, OrderTime = DateTime.Now, ArticleContent = "正文" });

            Assert.True(id > 0);
            Assert.True(service.Exists(url));
            Assert.False(service.Exists(NewKey()));
            Assert.Equal("正文", service.GetEntity(id).ArticleContent);
        }

        [Fact]
        public void UpdateChangesArticleAndContentAndOneFieldOfSeveralArticles()
        {
            string key = NewKey();
            // Both articles share the key, so the multi-id Update below can change them together.
            int first = InsertArticle(key, DateTime.Now), second = InsertArticle(key, DateTime.Now);
            ArticleEntity entity = service.GetEntity(first);
            entity.Title = "改过的标题";
            entity.ArticleContent = "改过的内容";

            Assert.True(service.Update(entity));
            // Update(column, value, ids...) sets one named column on every listed id. The value
            // with an apostrophe is expected to be stored and read back unchanged.
            Assert.True(service.Update("isTop", "1", first, second));
            Assert.True(service.Update("SecondTitle", "It's 副标题", second));

            ArticleEntity changed = service.GetEntity(first);
            Assert.Equal("改过的标题", changed.Title);
            Assert.Equal("改过的内容", changed.ArticleContent);
            Assert.True(changed.isTop);
            Assert.True(service.GetEntity(second).isTop);
            Assert.Equal("It's 副标题", service.GetEntity(second).SecondTitle);
        }

        [Fact]
        public void UpdateOfAColumnNameThatIsNotAnIdentifierChangesNothing()
        {
            int id = InsertArticle(NewKey(), DateTime.Now);

            // A column name with spaces, an equals sign and a comma, or a null name, must make
            // Update return false and leave the row as it was, so isTop stays false.
            Assert.False(service.Update("isTop = 1, Title", "'x'", id));
            Assert.False(service.Update(null, "1", id));
            Assert.False(service.GetEntity(id).isTop);
        }

        [Fact]
        public void GetEntityReadsArticleWithContentAndCreatorByIdAndUrl()
        {
            // The insert and LAST_INSERT_ID() run in one batch, so the result is the new user
            // row's id. The article links to it through CreatedByUserID, and its RealName is
            // expected back as CreatedByRealName, both by id and by URL.
            int userID = Convert.ToInt32(Scalar("INSERT INTO user_users(RealName) VALUES ('张三'); SELECT LAST_INSERT_ID();"));
            string url = NewKey();
            int id = service.Insert(new ArticleEntity { Title = "有作者", CustomUrl = url, CreatedByUserID = userID, CreatedTime = DateTime.Now, PublicTime = DateTime.Now, OrderTime = DateTime.Now, ArticleContent = "正文" });

            ArticleEntity byId = service.GetEntity(id), byUrl = service.GetEntity(url);

            Assert.Equal("张三", byId.CreatedByRealName);
            Assert.Equal("正文", byId.ArticleContent);
            Assert.Equal(id, byUrl.ArticleID);
            Assert.Equal("张三", byUrl.CreatedByRealName);
            // An unknown id such as int.MaxValue and an unused URL both give null rather than an
            // exception.
            Assert.Null(service.GetEntity(int.MaxValue));
            Assert.Null(service.GetEntity(NewKey()));
        }

        [Fact]
        public void ListsCountAndMonthsFollowTheWhereAndOrder()
        {
            string key = NewKey();
            // InsertArticle also sets OrderTime to the given date, so older sorts as 2025-03-05
            // and newer as 2026-07-01.
            int older = InsertArticle(key, new DateTime(2025, 3, 5)), newer = InsertArticle(key, new DateTime(2026, 7, 1));
            string where = string.Format("a.Keywords = '{0}'", key);

            Assert.Equal(2, service.GetListCount(where));
            Assert.True(service.GetListCount() >= 2);
            Assert.Contains(service.GetList(), a => a.ArticleID == older);
            // With no order given, the list comes newest first. A top count of 1 with an empty
            // order keeps that order. The arguments (where, order, 2, 1) ask for page 2 of size 1,
            // which holds the older article. Months come back as yyyy-MM, newest first.
            Assert.Equal(new[] { newer, older }, service.GetList(where).Select(a => a.ArticleID));
            Assert.Equal(new[] { newer }, service.GetList(1, where, string.Empty).Select(a => a.ArticleID));
            Assert.Equal(new[] { newer }, service.GetList(1, where, "a.OrderTime DESC").Select(a => a.ArticleID));
            Assert.Equal(new[] { older }, service.GetList(where, "a.OrderTime DESC", 2, 1).Select(a => a.ArticleID));
            Assert.Equal(new[] { "2026-07", "2025-03" }, service.GetMonthList(where));
        }

        [Fact]
        public void PagedListCountsViewsOnlyWhileTheirTimeIsCurrent()
        {
            string key = NewKey();
            int current = InsertArticle(key, DateTime.Now), stale = InsertArticle(key, DateTime.Now.AddDays(-1));
            // The values are positional: the article id, a total of 10, then the day, week, month
            // and year counts 1 to 4, each followed by its time. The second row's times are one
            // year old.
            Scalar(string.Format("INSERT INTO log_views VALUES ({0}, 10, 1, NOW(), 2, NOW(), 3, NOW(), 4, NOW())", current));
            Scalar(string.Format("INSERT INTO log_views VALUES ({0}, 10, 1, NOW() - INTERVAL 1 YEAR, 2, NOW() - INTERVAL 1 YEAR, 3, NOW() - INTERVAL 1 YEAR, 4, NOW() - INTERVAL 1 YEAR)", stale));

            var list = service.GetList(string.Format("a.Keywords = '{0}'", key), string.Empty, 1, 10);

            ArticleEntity c = list.Single(a => a.ArticleID == current), s = list.Single(a => a.ArticleID == stale);
            // The total of 10 shows in both cases. A period count shows only while its time is
            // current, so the year-old times of stale read as 0.
            Assert.Equal(new[] { 10, 1, 2, 3, 4 }, new[] { c.View, c.DayView, c.WeekView, c.MouthView, c.YearView });
            Assert.Equal(new[] { 10, 0, 0, 0, 0 }, new[] { s.View, s.DayView, s.WeekView, s.MouthView, s.YearView });
        }

        [Fact]
        public void DeleteRemovesArticlesWithContentInfosColumnsAndTags()
        {
            int id = InsertArticle(NewKey(), DateTime.Now), other = InsertArticle(NewKey(), DateTime.Now);
            // One row each in the info, column-link and tag tables gives the delete dependent rows
            // to remove.
            new ArticleInfoService().Insert(new ArticleInfoEntity { ArticleID = id, ArticleInfoKey = ArticleInfoKeyEnum.VideoLink, ArticleInfoValue = "v", CreatedTime = DateTime.Now });
            new ColumnService().Insert(new ColumnEntity { ArticleID = id, ColumnID = InsertColumn(0), CreatedTime = DateTime.Now });
            new TagService().Insert(new TagEntity { ArticleID = id, TagID = 1, CreatedTime = DateTime.Now });

            // Several ids go into one Delete call.
            Assert.True(service.Delete(id, other));

            Assert.Null(service.GetEntity(id));
            Assert.Null(service.GetEntity(other));
            // Only id is checked here because only id has dependent rows.
            foreach (string table in new[] { "article_content", "article_articleinfo", "article_articlecolumns", "article_articletags" })
            {
                Assert.Equal(0L, Convert.ToInt64(Scalar(string.Format("SELECT COUNT(*) FROM {0} WHERE ArticleID = {1}", table, id))));
            }
        }
    }
}
