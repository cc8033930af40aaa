/*
 * Extension methods turn any object into a value type T. A null input gives null, and a value
 * already of type T is unboxed directly. Otherwise T's TypeConverter is tried first, then
 * Convert.ChangeType.
 */
using System;
using System.ComponentModel;

namespace TeldaVia.Common
{
  public static class ExtensionsOfConverter
  {
    #region "Convert"
    /// <summary>
    /// Convert to Nullable
    /// </summary>
    public static Nullable<T> ConvertToNullable<T>(this object value) where T : struct
    {
      if (value == null)
      {
        return null;
      }

      //object コンバートが要らない場合
      if (typeof(T) == value.GetType())
      {
        return (T)value;
      }

      TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

      // Any conversion exception is swallowed and null is returned, so "abc".ConvertTo<int>() ends
      // with 0.
      try
      {
        if (converter.CanConvertFrom(value.GetType()))
        {
          return (T)converter.ConvertFrom(value);
        }

        return (T)Convert.ChangeType(value, typeof(T));
      }
      catch 
      {
      }

      return null;
    }

    public static T ConvertTo<T>(this object value) where T : struct
    {
      var v = value.ConvertToNullable<T>();

      if (!v.HasValue)
      {
        v = default(T);
      }

      return v.Value;
    }
    #endregion
  }
}
