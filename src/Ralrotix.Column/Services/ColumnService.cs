/*
 * Public facade that forwards column queries to a private ColumnRepository, which is internal and
 * cannot be reached outside its assembly.
 */
using System.Collections.Generic;
using Ralrotix.Column.Entities;
using Ralrotix.Column.Repositories;

namespace Ralrotix.Column.Services
{
    /// <summary>
    /// 栏目数据服务层
    /// </summary>
    public class ColumnService
    {
        /// <summary>
        /// ColumnRepository has no fields, so one instance serves every call on this service.
        /// </summary>
        private readonly ColumnRepository _repository = new ColumnRepository();

        /// <summary>
        /// 获取全部栏目
        /// </summary>
        public IList<ColumnEntity> GetList()
        {
            return _repository.GetList();
        }

        /// <summary>
        /// 根据栏目名称获取栏目，不存在返回null
        /// </summary>
        /// <param name="ColumnName">栏目名称</param>
        public ColumnEntity GetEntityByColumnName(string ColumnName)
        {
            return _repository.GetEntityByColumnName(ColumnName);
        }
    }
}
