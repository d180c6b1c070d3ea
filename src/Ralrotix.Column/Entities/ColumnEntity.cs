using System;
using System.ComponentModel.DataAnnotations;

namespace Ralrotix.Column.Entities
{
    /// <summary>
    /// 栏目实体
    /// </summary>
    [Serializable]
    public class ColumnEntity
    {
        /// <summary>
        /// 栏目编号
        /// </summary>
        [Display(Name = "栏目编号")]
        public int ColumnID { get; set; }

        /// <summary>
        /// 父栏目编号，顶级栏目为0
        /// </summary>
        [Display(Name = "父栏目编号")]
        public int ParentID { get; set; }
    }
}
