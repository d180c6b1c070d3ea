/*
 * Serializable data holder that pairs an article ID with a key from ArticleInfoKeyEnum, a string
 * value and a creation time, with no behavior of its own.
 */
using System;

namespace Ralrotix.Article.Entities
{
    //因为需要序列化所以不选用AbstractEntity

    /// <summary>
    /// 文章信息实体对象, 对应文章列表ArticleInfos
    /// </summary>
    [Serializable]
    public class ArticleInfoEntity
    {
        public int ArticleID { get; set; }

        public ArticleInfoKeyEnum ArticleInfoKey { get; set; }

        public string ArticleInfoValue { get; set; }

        public DateTime CreatedTime { get; set; }

    }
}
