using System;
using System.ComponentModel.DataAnnotations;

namespace Ralrotix.Article.Entities
{
    /// <summary>
    /// ArticleColumn Entity
    /// </summary>
    [Serializable]
    public class ColumnEntity
    {
        /// <summary>
        /// 文章栏目编号
        /// </summary>
        public Int32 ArticleColumnID { get; set; }

        /// <summary>
        /// 文章编号
        /// </summary>
        [Display(Name="文章编号")]
        public Int32 ArticleID { get; set; }

        /// <summary>
        /// 栏目编号
        /// </summary>
        [Display(Name="栏目编号")]
        public Int32 ColumnID { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreatedTime { get; set; }
    }
}
