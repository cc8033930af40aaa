using System;

namespace TeldaVia.Common
{
  /// <summary>
  /// Range and byte helpers for parameter values.
  /// </summary>
  public static class ExtensionsOfValue
  {
    /// <summary>
    /// min 以上 max 以下かを判定する（両端を含む）
    /// </summary>
    public static bool IsRanged(this double value, double min, double max)
    {
      return min <= value && value <= max;
    }

    /// <summary>
    /// 上限を超える値を上限に丸める
    /// </summary>
    public static double RoundingMaximum(this double value, double max)
    {
      return Math.Min(value, max);
    }

    /// <summary>
    /// 下限を下回る値を下限に丸める
    /// </summary>
    public static double RoundingMinimum(this double value, double min)
    {
      return Math.Max(value, min);
    }

    /// <summary>
    /// 先頭２バイトを符号付き整数として読む（このマシンのバイト順）
    /// </summary>
    public static short ToInt16(this byte[] data)
    {
      return BitConverter.ToInt16(data, 0);
    }

    /// <summary>
    /// 先頭２バイトを符号なし整数として読む（このマシンのバイト順）
    /// </summary>
    public static ushort ToUInt16(this byte[] data)
    {
      return BitConverter.ToUInt16(data, 0);
    }
  }
}
