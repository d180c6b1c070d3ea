using System;
using System.ComponentModel.DataAnnotations;

namespace Ralrotix.Article.Entities
{
    /// <summary>
    /// TagEntity Model
    /// </summary>
    [Serializable]
    public class TagEntity
    {
        /// <summary>
        /// Identifies the link row itself, apart from the ArticleID and TagID pair it joins.
        /// </summary>
        public int ArticleTagID { get; set; }
        /// <summary>
        /// CRM 文章标签 ArticleID
        /// </summary>
        [Display(Name = "文章编号")]
        public int ArticleID { get; set; }
        /// <summary>
        /// CRM 文章标签 TagID
        /// </summary>
        [Display(Name = "标签编号")]
        public int TagID { get; set; }
        /// <summary>
        /// CRM 文章标签 CreatedTime
        /// </summary>
        public DateTime CreatedTime { get; set; }
    }
}
