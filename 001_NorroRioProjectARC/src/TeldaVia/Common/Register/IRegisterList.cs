using System;
using System.Collections.Generic;

namespace TeldaVia.Common.Register
{
  /// <summary>
  /// Catalog of register kinds, looked up by data code or by symbol.
  /// </summary>
  public interface IRegisterList
  {
    /// <summary>
    /// レジスタリストの名称を取得します。
    /// </summary>
    string Name
    {
      get;
    }

    string CultureName
    {
      get;
    }

    System.Drawing.Image Icon
    {
      get;
    }

    /// <summary>
    /// レジスタリストを取得します。
    /// </summary>
    List<Register> RegisterList
    {
      get;
    }

    #region "インデックサ"
    /// <summary>
    /// Indexer keyed by the register code (RegisterData).
    /// </summary>
    Register this[byte data]
    {
      get;
    }

    Register this[string symbol]
    {
      get;
    }
    #endregion

    /// <summary>
    /// IRegisterList を初期化します。
    /// </summary>
    void Initialize();

    /// <summary>
    /// 文字列から、レジスタ、アドレスを取得します。
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    Tuple<Register,ushort> FromString(string text);

  }
}
