/*
 * Runs SQL given as a StringBuilder plus parameters against the connection string named "MySQL" in
 * the calling program's config. Each call opens a new connection through CreateCommand.
 * ExecuteScalar and ExecuteNonQuery dispose that connection before returning. ExecuteReader
 * instead hands the connection to the returned reader, so the caller must dispose the reader to
 * close it.
 */
using System.Configuration;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;

namespace Ralrotix.Utility
{
    /// <summary>
    /// MySQL 数据库操作类，连接字符串取调用程序配置文件 connectionStrings 中的 MySQL 项
    /// </summary>
    public static class MySQLPlus
    {
        /// <summary>
        /// 调用程序配置文件中的连接字符串
        /// </summary>
        private static string ConnectionString
        {
            // The config entry is read on every access; if no "MySQL" entry exists, the indexer
            // returns null and this property access throws.
            get { return ConfigurationManager.ConnectionStrings["MySQL"].ConnectionString; }
        }

        #region 执行语句
        /// <summary>
        /// 执行语句，返回第一行第一列
        /// </summary>
        /// <param name="StrSql">SQL语句</param>
        /// <param name="Parameters">参数</param>
        public static object ExecuteScalar(StringBuilder StrSql, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                // The scalar is fully read before the using block disposes the connection.
                return CreateCommand(conn, StrSql, Parameters).ExecuteScalar();
            }
        }

        /// <summary>
        /// 执行语句，返回影响行数
        /// </summary>
        /// <param name="StrSql">SQL语句</param>
        /// <param name="Parameters">参数</param>
        public static int ExecuteNonQuery(StringBuilder StrSql, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                return CreateCommand(conn, StrSql, Parameters).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询，返回读取器，读取器释放时关闭连接
        /// </summary>
        /// <param name="StrSql">SQL语句</param>
        /// <param name="Parameters">参数</param>
        public static MySqlDataReader ExecuteReader(StringBuilder StrSql, params MySqlParameter[] Parameters)
        {
            // There is no using here because the connection must stay open after this method
            // returns, for as long as the reader is in use.
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            try
            {
                // CloseConnection ties the connection's lifetime to the reader, so disposing the
                // reader closes it.
                return CreateCommand(conn, StrSql, Parameters).ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // If Open or ExecuteReader throws, no reader owns the connection, so it is closed
                // here before the exception is rethrown.
                conn.Close();
                throw;
            }
        }
        #endregion

        /// <summary>
        /// 打开连接并生成命令
        /// </summary>
        private static MySqlCommand CreateCommand(MySqlConnection conn, StringBuilder StrSql, MySqlParameter[] Parameters)
        {
            // The connection is opened here, so all three callers receive an open command.
            conn.Open();
            MySqlCommand cmd = new MySqlCommand(StrSql.ToString(), conn);
            cmd.Parameters.AddRange(Parameters);
            return cmd;
        }
    }
}
