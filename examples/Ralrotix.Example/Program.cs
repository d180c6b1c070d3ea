/*
 * Command-line example that adds an article, then reads it back through the caches and prints it.
 * The article is added with its column, tag and video-link records unless one with the same custom
 * URL already exists. The article ID returned by the first insert links the other three records,
 * so that insert must run first. It exits with 2 on a wrong argument count and 0 otherwise.
 */
using System;
using System.Linq;
using Ralrotix.Article.Caches;
using Ralrotix.Article.Entities;
using Ralrotix.Article.Services;

namespace Ralrotix.Example
{
    /// <summary>
    /// 调用程序示例：添加一篇文章及其内容、栏目、标签与视频链接，再打印缓存返回的结果
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exactly six arguments are required, in the order shown in the usage text.
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: Ralrotix.Example Title CustomUrl ArticleContent ColumnID TagID VideoLink");
                return 2;
            }
            string CustomUrl = args[1];
            // int.Parse throws FormatException on non-numeric input before any database call is
            // made.
            int ColumnID = int.Parse(args[3]);
            ArticleService articleService = new ArticleService();
            if (articleService.Exists(CustomUrl))
            {
                Console.WriteLine("文章 {0} 已存在，不再添加", CustomUrl);
            }
            else
            {
                // The returned ID becomes the foreign key for the column, tag and video-link rows
                // inserted below.
                int ArticleID = articleService.Insert(new ArticleEntity { Title = args[0], CustomUrl = CustomUrl, ArticleContent = args[2], ImgFormat = ".jpg", CreatedTime = DateTime.Now, PublicTime = DateTime.Now, OrderTime = DateTime.Now, isPublic = true });
                new ColumnService().Insert(new ColumnEntity { ArticleID = ArticleID, ColumnID = ColumnID, CreatedTime = DateTime.Now });
                new TagService().Insert(new TagEntity { ArticleID = ArticleID, TagID = int.Parse(args[4]), CreatedTime = DateTime.Now });
                new ArticleInfoService().Insert(new ArticleInfoEntity { ArticleID = ArticleID, ArticleInfoKey = ArticleInfoKeyEnum.VideoLink, ArticleInfoValue = args[5], CreatedTime = DateTime.Now });
                Console.WriteLine("已添加文章 {0}", ArticleID);
            }

            // The read-back runs in both branches, so an article that already existed is printed
            // too.
            ArticleCache articleCache = new ArticleCache();
            ArticleEntity article = articleCache.GetEntity(CustomUrl);
            Console.WriteLine("栏目 {0} 的文章: {1}", ColumnID, string.Join(", ", articleCache.GetList(ColumnID).Select(a => a.ArticleID + " " + a.Title)));
            Console.WriteLine("地址 {0} 的文章: {1} {2} {3}", CustomUrl, article.ArticleID, article.Title, article.ArticleContent);
            Console.WriteLine("栏目 {0} 的月份: {1}", ColumnID, string.Join(", ", articleCache.GetMonthList(ColumnID)));
            Console.WriteLine("视频链接: {0}", string.Join(", ", new ArticleInfoCache().GetEntity(article.ArticleID, ArticleInfoKeyEnum.VideoLink).Select(i => i.ArticleInfoValue)));
            Console.WriteLine("Url: {0}", article.Url);
            Console.WriteLine("ImageUrl: {0}", article.ImageUrl);
            return 0;
        }
    }
}
