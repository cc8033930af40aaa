/*
 * Abstract base for an addressable register described by a symbol, a data type, a number base and
 * a highest address. It precomputes a display name for each address and turns addresses into such
 * names on demand. Subclasses may change the write data and the read/write flags through the
 * protected setters.
 */
using System.Collections.Generic;
using System.Resources;

namespace TeldaVia.Common.Register
{
  public abstract class Register
  {
    /// <summary>
    /// レジスタ名を取得します。
    /// </summary>
    public virtual string Name
    {
      get;
    }

    /// <summary>
    /// レジスタ略号を取得します。
    /// </summary>
    public virtual string Symbol
    {
      get;
      private set;
    } = string.Empty;

    /// <summary>
    /// データタイプを取得します。
    /// </summary>
    public virtual byte DataType
    {
      get;
      private set;
    }
        
    /// <summary>
    /// 略号から参照される内容のコードを取得します。
    /// </summary>
    public virtual byte RegisterData
    {
      get;
      private set;
    }

    /// <summary>
    /// 書き込み用のデータタイプを取得します。
    /// </summary>
    public virtual byte WriteData
    {
      get;
      protected set;
    }

    /// <summary>
    /// ベースとなる番号を取得・設定します。
    /// </summary>
    public virtual short BaseNumber
    {
      get;
      private set;
    } = 10;

    /// <summary>
    /// 最大のデータ数を取得・設定します。
    /// </summary>
    public virtual int MaxDataCount
    {
      get;
      private set;
    }

    /// <summary>
    /// コレクションを取得・設定します。
    /// </summary>
    public virtual Dictionary<int, string> AddressMap
    {
      get;
      private set;
    } = new Dictionary<int, string>();
    
    #region "属性"
    /// <summary>
    /// 情報を参照できるかどうかを取得・設定します。
    /// </summary>
    public virtual bool CanRead
    {
      get;
      protected set;
    } = true;

    /// <summary>
    /// 情報を書き換えることができるかどうかを取得・設定します。
    /// </summary>
    public virtual bool CanWrite
    {
      get;
      protected set;
    } = true;

    #endregion

    /// <summary>
    /// オブジェクトを初期化します。
    /// </summary>
    public Register(string symbol, byte type, short b, byte data,int count)
    {
   Symbol=symbol;
      DataType = type;
      BaseNumber = b;
      RegisterData = data;
      WriteData = data;
      MaxDataCount = count;
      // Initialize is virtual and called here, so an override runs before the derived
      // constructor's own body.
      Initialize();
    }
            
    public virtual void Initialize()
    {
      // Clearing first keeps a second call from throwing on duplicate keys.
      AddressMap.Clear();

      // Any base other than 10 gets four hex digits.
      string format = BaseNumber == 10 ? "D5" : "X4";

      // The bound is inclusive, so MaxDataCount 2 with symbol D in base 10 gives D00000, D00001
      // and D00002; a negative count leaves the map empty.
      for (int i = 0; i <= MaxDataCount; i++)
      {
        AddressMap.Add(i, Symbol + i.ToString(format));
      }
    }

    /// <summary>
    /// アドレスの名称を取得します。
    /// </summary>
    /// <param name="address"></param>
    /// <returns></returns>
    public virtual string GetName(int address)
    {
      if (AddressMap.ContainsKey(address))
      {
        return AddressMap[address];
      }

      // Unmapped addresses fall back to plain decimal digits without the symbol.
      return address.ToString();
    }


    /// <summary>
    /// このオブジェクトの文字列表現を返します。
    /// </summary>
    public override string ToString()
    {
      return Symbol;
    }

    public virtual string ToString(int address)
    {
      if (AddressMap.ContainsKey(address))
      {
        return AddressMap[address];
      }

      // Outside the map, only bases 10 and 16 get formatted names, so 255 in base 16 with symbol R
      // gives R00FF; other bases give an empty string.
      if (BaseNumber == 10)
      {
        return string.Format("{0}{1:D5}", Symbol, address);
      }

      if (BaseNumber == 16)
      {
        return string.Format("{0}{1:X4}", Symbol, address);
      }

      return string.Empty;
    }

    public virtual string ToString(int address,string format)
    {
      return ToString(address);
    }


  }
}
