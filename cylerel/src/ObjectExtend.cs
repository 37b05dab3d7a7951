/*
 * Adds a ToInt32 extension for any object, returning 0 for null and otherwise the Convert.ToInt32
 * result.
 */
using System;

/// <summary>
/// 扩展方法只能在.Net 3.0及以上的版本使用
/// </summary>
public static class ObjectExtend
{
    public static int ToInt32(this object v)
    {
        if (v == null) return 0;
        return Convert.ToInt32(v);
    }
}
