using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;

/// <summary>
/// 扩展 IEnumerable
/// </summary>
public static class EnumerableExtend
{
    /// <summary>
    /// 按照指定的数据排序,顺序排序;
    /// </summary>
    /// <typeparam name="TSource">集合数据类型</typeparam>
    /// <typeparam name="TKey">要排序的数据类型</typeparam>
    /// <param name="source">数据源</param>
    /// <param name="keySelector">选择器</param>
    /// <returns></returns>
    public static IOrderedEnumerable<TSource> OrderByEx<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        // Null passes through as null rather than throwing, unlike the LINQ method it wraps;
        // callers must check the result.
        if (null == source) return null;

        return source.OrderBy(keySelector);
    }

    /// <summary>
    /// 转换为数组
    /// </summary>
    public static TSource[] ToArrayEx<TSource>(this IEnumerable<TSource> source)
    {
        if (source == null)
            return null;

        // Also used by FtpHelper.GetFileList; a null source returns null.
        return source.ToArray();
    }

    /// <summary>
    /// 转换为 List 类型
    /// </summary>
    /// <typeparam name="TSource">集合数据类型</typeparam>
    /// <param name="source">数据源</param>
    /// <returns></returns>
    public static List<TSource> ToListEx<TSource>(this IEnumerable<TSource> source)
    {
        if (source == null)
            return null;

        return source.ToList();
    }

    /// <summary>
    /// Cast 某个集合为指定的类型（会引发强制类型转换异常）
    /// </summary>
    public static IEnumerable<TResult> CastEx<TResult>(this IEnumerable source)
    {
        if (source == null)
            return null;

        // Casting is deferred: a wrong item type throws only when the result is enumerated.
        return source.Cast<TResult>();
    }

    /// <summary>
    /// 按照指定的数据排序,倒序排序;
    /// </summary>
    /// <typeparam name="TSource">集合数据类型</typeparam>
    /// <typeparam name="TKey">要排序的数据类型</typeparam>
    /// <param name="source">数据源</param>
    /// <param name="keySelector">选择器</param>
    /// <returns></returns>
    public static IOrderedEnumerable<TSource> OrderByDescendingEx<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        if (null == source) return null;

        return source.OrderByDescending(keySelector);
    }

    /// <summary>
    /// Distinct 去除集合中的重复项
    /// </summary>
    /// <typeparam name="T">去重复后返回的类型</typeparam>
    /// <param name="source">需要去重复的集合</param>
    /// <param name="keySelector">去重复时，比较的字段</param>
    /// <returns></returns>
    public static IEnumerable<T> Distinct<T, V>(this IEnumerable<T> source, Func<T, V> keySelector)
    {
        // Items are treated as equal when their keys are equal, and the first item of each key is
        // kept. A null source throws here.
        return source.Distinct(Equality<T>.CreateComparer(keySelector));
    }

    /// <summary>
    /// Distinct 去除集合中的重复项
    /// </summary>
    /// <typeparam name="T">去重复后返回的类型</typeparam>
    /// <param name="source">需要去重复的集合</param>
    /// <param name="keySelector">去重复时，比较的字段</param>
    /// <param name="comparer">比较器</param>
    /// <returns></returns>
    public static IEnumerable<T> Distinct<T, V>(this IEnumerable<T> source, Func<T, V> keySelector, IEqualityComparer<V> comparer)
    {
        return source.Distinct(Equality<T>.CreateComparer(keySelector, comparer));
    }
}

/// <summary>
/// 比较器的实现
/// </summary>
/// <typeparam name="T">需要比较的类型</typeparam>
public static class Equality<T>
{
    /// <summary>
    /// 创建EqualityComparer.
    /// </summary>
    /// <typeparam name="V">需要比较的字段类型</typeparam>
    /// <param name="keySelector">需要比较的字段</param>
    /// <returns>返回一个比较器</returns>
    public static IEqualityComparer<T> CreateComparer<V>(Func<T, V> keySelector)
    {
        // Uses the default equality for V.
        return new CommonEqualityComparer<T, V>(keySelector);
    }

    /// <summary>
    /// 创建EqualityComparer.
    /// </summary>
    public static IEqualityComparer<T> CreateComparer<V>(Func<T, V> keySelector, IEqualityComparer<V> comparer)
    {
        return new CommonEqualityComparer<T, V>(keySelector, comparer);
    }
}

/// <summary>
/// 简单比较器
/// </summary>
/// <typeparam name="T">需要比较的类型</typeparam>
/// <typeparam name="V">需要比较的字段类型</typeparam>
public class CommonEqualityComparer<T, V> : IEqualityComparer<T>
{
    private Func<T, V> keySelector;
    private IEqualityComparer<V> comparer;

    public CommonEqualityComparer(Func<T, V> keySelector, IEqualityComparer<V> comparer)
    {
        this.keySelector = keySelector;
        this.comparer = comparer;
    }

    public CommonEqualityComparer(Func<T, V> keySelector)
        : this(keySelector, EqualityComparer<V>.Default)
    {
    }

    public bool Equals(T x, T y)
    {
        // keySelector runs on both items each time, so it must give the same key for the same item
        // and must not fail on the items given.
        return comparer.Equals(keySelector(x), keySelector(y));
    }

    public int GetHashCode(T obj)
    {
        // Must agree with Equals: items with equal keys get equal hash codes. A null key is passed
        // to the comparer as is.
        return comparer.GetHashCode(keySelector(obj));
    }
}
