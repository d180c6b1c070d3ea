using System;

namespace Ralrotix.Utility.Text
{
    /// <summary>
    /// 参数安全检查类
    /// </summary>
    public static class SecUtility
    {
        /// <summary>
        /// 检查参数，去掉首尾空格，不合格时抛出异常
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="checkForNull">是否不能为null</param>
        /// <param name="checkIfEmpty">是否不能为空</param>
        /// <param name="checkForCommas">是否不能含逗号</param>
        /// <param name="checkForSqlInjection">是否不能含分号或注释</param>
        /// <param name="maxSize">最大长度</param>
        /// <param name="paramName">参数名称</param>
        public static void CheckParameter(ref string param, bool checkForNull, bool checkIfEmpty, bool checkForCommas, bool checkForSqlInjection, int maxSize, string paramName)
        {
            // When param is null and checkForNull is false, the method returns at once, skipping
            // every other check and leaving param null.
            if (param == null)
            {
                if (checkForNull)
                {
                    throw new ArgumentNullException(paramName);
                }
                return;
            }
            // Trimming happens before the length checks, so "  ab " with maxSize 2 passes as "ab".
            param = param.Trim();
            if (checkIfEmpty && param.Length < 1)
            {
                throw new ArgumentException(paramName + " 不能为空", paramName);
            }
            // A maxSize of 0 or less turns off the length check.
            if (maxSize > 0 && param.Length > maxSize)
            {
                throw new ArgumentException(paramName + " 超过最大长度 " + maxSize, paramName);
            }
            if (checkForCommas && param.Contains(","))
            {
                throw new ArgumentException(paramName + " 不能含逗号", paramName);
            }
            if (checkForSqlInjection && (param.Contains(";") || param.Contains("--") || param.Contains("/*")))
            {
                throw new ArgumentException(paramName + " 含有非法字符", paramName);
            }
        }
    }
}
