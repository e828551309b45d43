using System;
using System.Collections.Generic;

/// <summary>
/// Container utilities
/// </summary>
public static class ContainersUtils
{

  /// <summary>
  /// This equals to List.Add(), except that it ignores null items
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <param name="item"></param>
  public static void AddIfNotNull<T>(this List<T> list, T item)
  {
    // For a value type T the check is always true, so every value is added.
    if (item!=null) list.Add(item);
  }

  /// <summary>
  /// This equals to IList.Add() (nongeneric version), except that it ignores null items
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <param name="item"></param>
  public static void AddIfNotNull(this System.Collections.IList list, object item)
  {
    if (item != null) list.Add(item);
  }

  /// <summary>
  /// This equals to List.Add(), except that it adds item only if it is not contained in the list
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <param name="item"></param>
  public static void AddUnique<T>(this List<T> list, T item)
  {
    // Linear search with default equality, so each call costs O(n).
    if (list.IndexOf(item) == -1)
      list.Add(item);
  }

  /// <summary>
  /// Returns copy of some random item in array, 
  /// if array empty or null then returns default(T)
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="array"></param>
  public static T GetRandomItem<T>(this T[] array)
  {
    // The upper bound of Next is exclusive, so any index from 0 to Length-1 can be picked.
    if (array != null && array.Length > 0)
      return array[MiscUtils.SysRandom.Next(0, array.Length)];
    else
      return default(T);
  }

  /// <summary>
  /// Returns copy of some random item, 
  /// if list empty or null then returns default(T)
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  public static T GetRandomItem<T>(this List<T> list)
  {
    if (list != null && list.Count > 0)
      return list[MiscUtils.SysRandom.Next(0, list.Count)];
    else
      return default(T);
  }

  /// <summary>
  /// Equals to [list.Count-1]
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <returns></returns>
  public static T Last<T>(this List<T> list)
  {
    // Requires a non-empty list; an empty one throws ArgumentOutOfRangeException.
    return list[list.Count - 1];
  }

  /// <summary>
  /// Pops first item from the list (index=0). Inner list is shifted.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  public static T PopFirst<T>(this List<T> list)
  {
    // Removing index 0 shifts every later element, O(n); an empty list throws.
    T item = list[0];
    list.RemoveAt(0);
    return item;
  }

  /// <summary>
  /// Pops last item in the list
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  public static T PopLast<T>(this List<T> list)
  {
    // Removing the last slot shifts nothing; an empty list gives idx -1 and throws.
    int idx = list.Count - 1;
    T item = list[idx];
    list.RemoveAt(idx);
    return item;
  }

  /// <summary>
  /// Returns count for list or -1
  /// </summary>
  /// <param name="list"></param>
  public static int SafeCount(this System.Collections.IList list)
  {
    // -1 tells a null list apart from an empty one, which returns 0.
    return (list != null) ? list.Count : -1;
  }

  /// <summary>
  /// Returns length for array or -1
  /// </summary>
  /// <param name="list"></param>
  public static int SafeLength<T>(this T[] array)
  {
    return (array != null) ? array.Length : -1;
  }

  /// <summary>
  /// Shuffles all elements in array
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="array"></param>
  public static void Shuffle<T>(this T[] array)
  {
    // Fisher-Yates: k is drawn from 0..n-1 before n drops, so an element may swap with itself;
    // e.g. with n=3, slot 2 swaps with 0, 1 or 2.
    int n = array.Length;
    while (n > 1)
    {
      var k = MiscUtils.SysRandom.Next(0, n);
      n--;
      T tmp = array[k];
      array[k] = array[n];
      array[n] = tmp;
    }
  }

  /// <summary>
  /// Shuffles all elements in list
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="array"></param>
  public static void Shuffle<T>(this List<T> list)
  {
    // Same Fisher-Yates pass as the array version; lists with 0 or 1 elements are unchanged.
    int n = list.Count;
    while (n > 1)
    {
      var k = MiscUtils.SysRandom.Next(0, n);
      n--;
      T tmp = list[k];
      list[k] = list[n];
      list[n] = tmp;
    }
  }

  /// <summary>
  /// Shuffles elements in array starting from idxFrom and until idxTo (inclusive)
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <param name="idxFrom"></param>
  /// <param name="idxTo"></param>
  public static void Shuffle<T>(this T[] array, int idxFrom, int idxTo)
  {
    // The range is inclusive, and k+1 lets rndIdx equal k; e.g. (2,4) draws from 2..4 and then
    // from 2..3, while idxFrom >= idxTo changes nothing.
    for (var k = idxTo; k > idxFrom; k--)
    {
      int rndIdx = MiscUtils.SysRandom.Next(idxFrom, k+1);
      T tmp = array[k];
      array[k] = array[rndIdx];
      array[rndIdx] = tmp;
    }
  }

  /// <summary>
  /// Shuffles elements in list starting from idxFrom and until idxTo (inclusive)
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="list"></param>
  /// <param name="idxFrom"></param>
  /// <param name="idxTo"></param>
  public static void Shuffle<T>(this List<T> list, int idxFrom, int idxTo)
  {
    for (var k = idxTo; k > idxFrom; k--)
    {
      int rndIdx = MiscUtils.SysRandom.Next(idxFrom, k + 1);
      T tmp = list[k];
      list[k] = list[rndIdx];
      list[rndIdx] = tmp;
    }
  }

  /// <summary>
  /// Sorts the array and then randomizes order of "equal" elements with the same sort result
  /// </summary>
  public static void SortAndRandomizeEqual<T>(this T[] array, Comparison<T> cmp)
  {
    // The sort order of equal elements doesn't matter, because each run of equal elements is
    // shuffled afterwards.
    Array.Sort(array, cmp);
    int iFrom = 0;
    int count = array.Length;
    for (int iTo=1; iTo<count; iTo++)
    {
      // Each element is compared with the first of its run, which relies on cmp placing equal
      // elements next to each other.
      if (cmp(array[iFrom], array[iTo]) != 0)
      {
        if (iTo - iFrom>1) //has more than one element
        {
          Shuffle(array, iFrom, iTo - 1);
        }
        iFrom = iTo;
      }
    }
    // The loop only closes a run when a different element follows, so the last run is shuffled
    // here; [1,2,2,2] shuffles indices 1..3.
    if (count - iFrom > 1)
    {
      Shuffle(array, iFrom, count-1);
    }
  }

  /// <summary>
  /// Sorts the list and then randomizes order of "equal" elements with the same sort result
  /// </summary>
  public static void SortAndRandomizeEqual<T>(this List<T> list, Comparison<T> cmp)
  {
    list.Sort(cmp);
    int iFrom = 0;
    int count = list.Count;
    for (int iTo = 1; iTo < count; iTo++)
    {
      if (cmp(list[iFrom], list[iTo]) != 0)
      {
        if (iTo - iFrom > 1) //has more than one element
        {
          Shuffle(list, iFrom, iTo - 1);
        }
        iFrom = iTo;
      }
    }
    // The trailing run of equal elements is shuffled here, as in the array version.
    if (count - iFrom > 1)
    {
      Shuffle(list, iFrom, count - 1);
    }
  }

  /// <summary>
  /// Swaps 2 elements in the list
  /// </summary>
  /// <param name="list"></param>
  /// <param name="idxA"></param>
  /// <param name="idxB"></param>
  public static void Swap(this System.Collections.IList list, int idxA, int idxB)
  {
    // Elements go through object, so value types are boxed.
    var tmp = list[idxA];
    list[idxA] = list[idxB];
    list[idxB] = tmp;
  }
}
