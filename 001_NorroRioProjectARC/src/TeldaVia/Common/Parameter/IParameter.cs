/*
 * Declares a parameter addressed by an integer reference, with optional read and write codes and a
 * byte buffer that is read through Data and replaced through SetData. Values are read or set as
 * int, as T, or scaled by a decimal-point count.
 */
using TeldaVia.Common.Register;

namespace TeldaVia.Common.Parameter
{
  public interface IParameter
  {
    /// <summary>
    /// 参照番号を取得・設定します。
    /// </summary>
    int ReferenceCode
    {
      get;
      set;
    }

    /// <summary>
    /// 読み込み用のコードを取得・設定します。
    /// </summary>
    byte? ReadCode
    {
      get;
      set;
    }

    /// <summary>
    /// 書き込み用のコードを取得・設定します。
    /// </summary>
    byte? WriteCode
    {
      get;
      set;
    }

    byte[] Data
    {
      get;
    }

    int GetValue();
    double GetValue(int decimalpoint);
    T GetValue<T>() where T : struct;
    T GetValue<T>(int decimalpoint) where T : struct;
    void SetValue(object value);
    void SetValue(object value, int decimalpoint);

    #region "byte[]"
    void SetData(byte[] data);
    #endregion
  }
}
