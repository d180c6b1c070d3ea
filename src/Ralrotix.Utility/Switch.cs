namespace Ralrotix.Utility
{
    /// <summary>
    /// 类型转换类
    /// </summary>
    public static class Switch
    {
        /// <summary>
        /// 数组转为逗号分隔的字符串，供 IN (...) 使用
        /// </summary>
        /// <param name="Array">字符串数组</param>
        public static string ArrayToString(string[] Array)
        {
            return string.Join(",", Array);
        }
    }
}
