/*
 * Reads column rows (ColumnID, ParentID) from column_columns through MySQLPlus. Both queries build
 * their SQL in a StringBuilder and share ReadList to turn rows into entities. The name lookup
 * passes the name as the ?ColumnName parameter instead of splicing it into the SQL text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralrotix.Utility;
using Ralrotix.Column.Entities;
using MySql.Data.MySqlClient;

namespace Ralrotix.Column.Repositories
{
    /// <summary>
    /// 栏目仓储操作类
    /// </summary>
    internal sealed class ColumnRepository
    {
        #region 获取基本信息
        /// <summary>
        /// 获得全部栏目
        /// </summary>
        internal IList<ColumnEntity> GetList()
        {
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     ColumnID, ParentID");
            StrSql.Append(" FROM");
            StrSql.Append("     column_columns");
            return ReadList(StrSql);
        }

        /// <summary>
        /// 根据栏目名称获得栏目，不存在返回null
        /// </summary>
        /// <param name="ColumnName">栏目名称</param>
        internal ColumnEntity GetEntityByColumnName(string ColumnName)
        {
            StringBuilder StrSql = new StringBuilder();
            StrSql.Append(" SELECT");
            StrSql.Append("     ColumnID, ParentID");
            StrSql.Append(" FROM");
            StrSql.Append("     column_columns");
            StrSql.Append(" WHERE");
            StrSql.Append("     ColumnName = ?ColumnName");
            // The parameter is declared as VarChar with size 255.
            MySqlParameter[] Parameters ={
                                                  new MySqlParameter("?ColumnName", MySqlDbType.VarChar, 255)
                                              };
            Parameters[0].Value = ColumnName;
            // FirstOrDefault gives null when no row matches; if several rows share the name, only
            // the first one returned is used.
            return ReadList(StrSql, Parameters).FirstOrDefault();
        }
        #endregion

        private static IList<ColumnEntity> ReadList(StringBuilder StrSql, params MySqlParameter[] Parameters)
        {
            List<ColumnEntity> list = new List<ColumnEntity>();
            // Disposing the reader also closes its connection, because MySQLPlus.ExecuteReader
            // opens it with CommandBehavior.CloseConnection.
            using (MySqlDataReader rdr = MySQLPlus.ExecuteReader(StrSql, Parameters))
            {
                while (rdr.Read())
                {
                    list.Add(new ColumnEntity
                    {
                        ColumnID = rdr.IsDBNull(0) ? 0 : rdr.GetInt32(0),
                        ParentID = rdr.IsDBNull(1) ? 0 : rdr.GetInt32(1)
                    });
                }
            }
            return list;
        }
    }
}
