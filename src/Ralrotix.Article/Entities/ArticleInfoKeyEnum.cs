using System;
using System.ComponentModel;

namespace Ralrotix.Article.Entities
{
    /// <summary>
    /// 文章信息Key枚举
    /// </summary>
    [Serializable]
    public enum ArticleInfoKeyEnum
    {
        /// <summary>
        /// 视频
        /// </summary>
        [Description("视频链接")]
        VideoLink = 0,
        /// <summary>
        /// 关联编辑
        /// </summary>
        [Description("关联编辑")]
        Editor
    }
}
