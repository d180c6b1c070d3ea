using System;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;

namespace Ralrotix.Article.Entities
{
    /// <summary>
    /// ArticleEntity Model
    /// </summary>
    [Serializable]
    public class ArticleEntity
    {
        /// <summary>
        /// CRM 文章表 ArticleID
        /// </summary>
        [Display(Name = "文章编号")]
        public int ArticleID { get; set; }
        /// <summary>
        /// CRM 文章表 Title
        /// </summary>
        [Display(Name = "文章标题")]
        public string Title { get; set; }
        /// <summary>
        /// CRM 文章表 SecondTitle
        /// </summary>
        [Display(Name = "二级标题")]
        public string SecondTitle { get; set; }
        /// <summary>
        /// CRM 文章表 Description
        /// </summary>
        [Display(Name = "文章介绍")]
        public string Description { get; set; }
        /// <summary>
        /// CRM 文章表 Keywords
        /// </summary>
        [Display(Name = "文章关键字")]
        public string Keywords { get; set; }
        /// <summary>
        /// CRM 文章表 CustomUrl
        /// </summary>
        [Display(Name = "文章链接")]
        public string CustomUrl { get; set; }
        /// <summary>
        /// CRM 文章表 ExternalLinks
        /// </summary>
        [Display(Name = "文章外链")]
        public string ExternalLinks { get; set; }
        /// <summary>
        /// CRM 文章链接 有CustomUrl就给CustomUrl，没有就给ArticleID
        /// </summary>
        public string Url
        {
            // A custom URL always wins. Otherwise the numeric ID is used, e.g. an empty CustomUrl
            // and ArticleID 15 give "15".
            get {
                if (!string.IsNullOrEmpty(CustomUrl)) {
                    return CustomUrl;
                }
                return ArticleID.ToString();
            }
        }

        /// <summary>
        /// CRM 文章表 ImgFormat
        /// </summary>
        [Display(Name = "文章图片格式")]
        public string ImgFormat { get; set; }
        /// <summary>
        /// CRM 文章图片地址
        /// </summary>
        [Display(Name = "文章图片")]
        public string ImageUrl
        {
            get
            {
                // The disk is checked each time the getter runs. The path is
                // HomeAppDir/Upload/{ArticleID}{ImgFormat}, so ImgFormat must carry its own
                // leading dot, e.g. ".jpg" gives ".../15.jpg".
                if (File.Exists(ConfigurationManager.AppSettings["HomeAppDir"] + "/" + ConfigurationManager.AppSettings["Upload"] + "/" + ArticleID.ToString() + ImgFormat))
                {
                    // The URL reuses the same Upload/{ArticleID}{ImgFormat} tail under
                    // HomeAppDomain, so the web path must mirror the disk layout. A missing file
                    // gives an empty string, not null.
                    return ConfigurationManager.AppSettings["HomeAppDomain"] + "/" + ConfigurationManager.AppSettings["Upload"] + "/" + ArticleID.ToString() + ImgFormat;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// CRM 文章缩略图地址
        /// </summary>
        [Display(Name = "文章缩略图")]
        public string ImageThumbnailUrl
        {
            get
            {
                // The thumbnail is the main image name with "_t" before the extension, e.g.
                // 15_t.jpg. It follows the same disk check and domain rule as ImageUrl.
                if (File.Exists(ConfigurationManager.AppSettings["HomeAppDir"] + "/" + ConfigurationManager.AppSettings["Upload"] + "/" + ArticleID.ToString() + "_t" + ImgFormat)) {
                    return ConfigurationManager.AppSettings["HomeAppDomain"] + "/" + ConfigurationManager.AppSettings["Upload"] + "/" + ArticleID.ToString() + "_t" + ImgFormat;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// CRM 文章表 CreatedByUserID
        /// </summary>
        [Display(Name = "创建人编号")]
        public int CreatedByUserID { get; set; }
        /// <summary>
        /// CRM 文章表 CreatedTime
        /// </summary>
        [Display(Name = "创建时间")]
        public DateTime CreatedTime { get; set; }
        /// <summary>
        /// CRM 文章表 PublicUser
        /// </summary>
        [Display(Name = "发布人")]
        public string PublicUser { get; set; }
        /// <summary>
        /// CRM 文章表 PublicTime
        /// </summary>
        [Display(Name = "发布时间")]
        public DateTime PublicTime { get; set; }
        /// <summary>
        /// CRM 文章表 OrderTime
        /// </summary>
        [Display(Name = "排序时间")]
        public DateTime OrderTime { get; set; }
        /// <summary>
        /// CRM 文章表 IsPublic
        /// </summary>
        [Display(Name = "是否发布")]
        public bool isPublic { get; set; }
        /// <summary>
        /// CRM 文章表 IsRecommend
        /// </summary>
        [Display(Name = "是否推荐")]
        public bool isRecommend { get; set; }
        /// <summary>
        /// CRM 文章表 IsTop
        /// </summary>
        [Display(Name = "是否置顶")]
        public bool isTop { get; set; }
        /// <summary>
        /// CRM 文章表 ArticleContent
        /// </summary>
        [Display(Name = "文章内容")]
        public string ArticleContent { get; set; }
        /// <summary>
        /// CRM 文章表 View
        /// </summary>
        [Display(Name = "访问量")]
        public int View { get; set; }
        /// <summary>
        /// CRM 文章表 DayView
        /// </summary>
        [Display(Name = "日访")]
        public int DayView { get; set; }
        /// <summary>
        /// CRM 文章表 WeekView
        /// </summary>
        [Display(Name = "周访")]
        public int WeekView { get; set; }
        /// <summary>
        /// CRM 文章表 MouthView
        /// </summary>
        [Display(Name = "月访")]
        public int MouthView { get; set; }
        /// <summary>
        /// CRM 文章表 YearView
        /// </summary>
        [Display(Name = "年访")]
        public int YearView { get; set; }

        /// <summary>
        /// 创建人姓名
        /// </summary>
        [Display(Name = "创建人")]
        public string CreatedByRealName { get;  set; }

    }
}
