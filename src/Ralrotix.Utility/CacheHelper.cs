using System;
using System.Runtime.Caching;

namespace Ralrotix.Utility
{
    /// <summary>
    /// 从缓存中读取数据
    /// </summary>
    /// <param name="data">缓存中的数据</param>
    /// <returns>缓存中是否有数据</returns>
    public delegate bool TryGetCache<T>(out T data);

    /// <summary>
    /// 缓存操作类
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// 先读缓存，没有则加载数据并写入缓存
        /// </summary>
        /// <param name="tryGet">读取缓存</param>
        /// <param name="load">加载数据</param>
        /// <param name="insert">写入缓存</param>
        public static T get<T>(TryGetCache<T> tryGet, Func<T> load, Action<T> insert)
        {
            T data;
            if (tryGet(out data))
            {
                return data;
            }
            data = load();
            insert(data);
            return data;
        }

        /// <summary>
        /// 获得缓存，不存在返回null
        /// </summary>
        /// <param name="key">缓存键</param>
        public static object getCache(string key)
        {
            return MemoryCache.Default.Get(key);
        }

        /// <summary>
        /// 写入缓存，null不写入
        /// </summary>
        /// <param name="key">缓存键</param>
        /// <param name="value">缓存值</param>
        public static void InsertCache(string key, object value)
        {
            if (value != null)
            {
                MemoryCache.Default.Set(key, value, ObjectCache.InfiniteAbsoluteExpiration);
            }
        }
    }
}
