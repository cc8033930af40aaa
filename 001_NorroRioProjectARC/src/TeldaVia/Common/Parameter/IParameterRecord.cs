using System;
using System.Collections.Generic;

namespace TeldaVia.Common.Parameter
{
  /// <summary>
  /// A parameter whose limits, decimal places and status can come from other parameters;
  /// SetParameter links them.
  /// </summary>
  public interface IParameterRecord:IParameter
  {
    #region "オブジェクトの状態を取得します。"
    /// <summary>
    /// DefaultData and LastData are the baselines that ResetValue and IsEdited compare against.
    /// </summary>
    byte[] DefaultData
    {
      get;
    }

    byte[] LastData
    {
      get;
    }

    bool IsEdited
    {
      get;
    }

    #endregion

    #region "このオブジェクトの詳細"
    /// <summary>
    /// パラメータ名を取得します。
    /// </summary>
    string DataName
    {
      get;
    }

    /// <summary>
    /// 桁の値を取得します。
    /// </summary>
    int DigitValue
    {
      get;
    }
    #endregion

    #region "現在のデータ"
    /// <summary>
    /// 現在設定されている値を取得・設定します。
    /// </summary>
    double Value
    {
      get;
      set;
    }

    /// <summary>
    /// ValueChanged is raised when Value is set.
    /// </summary>
    event EventHandler ValueChanged;

    void ResetValue();

    /// <summary>
    /// Validating lets handlers check a candidate value before it is accepted.
    /// </summary>
    event EventHandler<ValidateEventArgs<Object>> Validating;

    void Validate();
    void Validate(Object value);
    #endregion
    #region "関連のデータを参照するためのインデックス"
    /// <summary>
    /// 最大値を設定している Reference を取得します。
    /// </summary>
    int? MaximumReference
    {
      // Null means the limit is fixed and not taken from another parameter.
      get;
    }

    /// <summary>
    /// 最大値を設定している パラメータインスタンスを取得します。
    /// </summary>
    IParameterRecord MaximumInstance
    {
      get;
    }

    /// <summary>
    /// パラメータの最大値を取得します。
    /// </summary>
    double Maximum
    {
      get;
    }

    /// <summary>
    /// 最小値を設定している Reference を取得します。
    /// </summary>
    int? MinimumReference
    {
      get;
    }

    /// <summary>
    /// 最小値を設定している パラメータインスタンスを取得します。
    /// </summary>
    IParameterRecord MinimumInstance
    {
      get;
    }

    /// <summary>
    /// パラメータの最小値を取得します。
    /// </summary>
    double Minimum
    {
      get;
    }

    /// <summary>
    /// 小数点を設定している Reference を取得します。
    /// </summary>
    int? DecimalReference
    {
      get;
    }

    /// <summary>
    /// 小数点位置を設定しているパラメタ
    /// </summary>
    IParameterRecord DecimalInstance
    {
      get;
    }

    /// <summary>
    /// パラメータの小数点の桁を取得します。
    /// </summary>
    int DecimalPlace
    {
      get;
    }

    /// <summary>
    /// 設定・再起動情報を設定している Reference を取得します。
    /// </summary>
    int? StatusReference
    {
      get;
    }

    /// <summary>
    /// 設定・再起動情報を参照しているパラメタ
    /// </summary>
    IParameterRecord StatusInstance
    {
      get;
    }
    #endregion
    
    /// <summary>
    /// パラメータの参照を設定します。
    /// </summary>
    /// <param name="parameters"></param>
    void SetParameter(IDictionary<int, IParameter> parameters);
  }
}
