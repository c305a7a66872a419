/*
 * Splits a list into consecutive fixed-size sublists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ListExtensions
{
  public static List<List<T>> ChunkBy<T>(this List<T> source, int chunkSize)
  {
    return source
      .Select((x, i) => new { Index = i, Value = x })
      .GroupBy(x => x.Index / chunkSize)
      .Select(x => x.Select(v => v.Value).ToList())
      .ToList();
  }
}
