using System;
using System.Collections.Generic;
using System.Linq;
using NorroRio.ProjectARC.Properties;
using System.Xml.Serialization;

namespace NorroRio.ProjectARC
{
	/// <summary>
	/// 2種類の型を定義するクラスです。
	/// </summary>
	/// <typeparam name="T1">1個目の型</typeparam>
	/// <typeparam name="T2">2個目の型</typeparam>
	public class TwinType<T1, T2>
	{
		/// <summary>
		/// TwinTypeクラスの新しいインスタンスを初期化します。
		/// </summary>
		public TwinType() : this(default(T1), default(T2))
		{
		}

		/// <summary>
		/// TwinTypeクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="hiParam">1個目の型</param>
		/// <param name="lowParam">2個目の型</param>
		public TwinType(T1 hiParam, T2 lowParam)
		{
			this.HiParam = hiParam;
			this.LowParam = lowParam;
		}

		/// <summary>
		/// 指定されたバイト配列からTwinTypeを初期化します。
		/// </summary>
		/// <param name="code">入力のバイト配列（エンディアン：Big とする）</param>
		/// <param name="hiConv">T1を取得するプロセス</param>
		/// <param name="lowConv">T2を取得するプロセス</param>
		public TwinType(byte[] code, Func<byte, T1> hiConv, Func<byte, T2> lowConv)
			: this(code, false, hiConv, lowConv)
		{
		}

		/// <summary>
		/// 指定されたバイト配列からTwinTypeを初期化します。
		/// </summary>
		/// <param name="code">入力のバイト配列</param>
		/// <param name="isLittle">オーダーが逆順（エンディアン：Little）かを指定します。</param>
		/// <param name="hiConv">T1を取得するプロセス</param>
		/// <param name="lowConv">T2を取得するプロセス</param>
		public TwinType(byte[] code, bool isLittle, Func<byte, T1> hiConv, Func<byte, T2> lowConv)
		{

			// Exactly two bytes are required: one for each value.
			if (code.Count() != 2)
			{

				// 例外：バイト配列が２要素でない場合
				throw new System.ArgumentOutOfRangeException("code", code, Resources.TwinType_NumberOfCodeNotMatch);
			}

			byte hiByte;
			byte lowByte;

			// In the default big-endian order code[1] is taken as the high byte and code[0] as the
			// low byte; with isLittle the order is code[0] then code[1].
			if (!isLittle)
			{
				IEnumerable<byte> reverse = code.Reverse();
				hiByte = reverse.ElementAt(0);
				lowByte = reverse.ElementAt(1);
			}
			else
			{
				hiByte = code[0];
				lowByte = code[1];
			}

			this.HiParam = hiConv.Invoke(hiByte);
			this.LowParam = lowConv.Invoke(lowByte);
		}

		/// <summary>
		/// The converters are delegates, which cannot be serialized, so XML serialization skips
		/// them.
		/// </summary>
		[XmlIgnore]
		public Func<T1, string> hiConverter = null;

		[XmlIgnore]
		public Func<T2, string> lowConverter = null;

		/// <summary>
		/// 上位に割り当てられた型を取得します。
		/// </summary>
		public System.Type HiParamType
		{
			get { return typeof(T1); }
		}

		/// <summary>
		/// 下位に割り当てられた型を取得します。
		/// </summary>
		public System.Type LowParamType
		{
			get { return typeof(T2); }
		}

		/// <summary>
		/// 対象クラスの上位の型を設定または取得する
		/// </summary>
		public T1 HiParam { get; set; }

		/// <summary>
		/// 対象クラスの下位の型を設定または取得する
		/// </summary>
		public T2 LowParam { get; set; }

		/// <summary>
		/// 現在のインスタンスの値を指定された文字列で表示文字列を生成します。
		/// </summary>
		/// <param name="formatter">値を表示する文字列
		/// 書式設定オブジェクトに基づいて文字列を挿入する{書式アイテム}が含まれる複合書式指定文字列</param>
		/// <param name="hiConverter">上位の型をどのように文字列に変換するか記載されたメソッドのデリゲート(デフォルトはToString())</param>
		/// <param name="lowConverter">下位の型をどのように文字列に変換するか記載されたメソッドのデリゲート(デフォルトはToString())</param>
		/// <returns>	指定した書式で文字列
		/// 変換された文字列。
		/// 文字列が指定されていない場合は「[上位] : [下位]」となります。</returns>
		public string ToDisplayString(string formatter, Func<T1, string> hiConverter, Func<T2, string> lowConverter)
		{

			string resultText = string.Empty;
			// Without a converter, ToString is used; a null value of a reference type throws here.
			string textHi = hiConverter != null ? hiConverter(this.HiParam) : this.HiParam.ToString();
			string textLow = lowConverter != null ? lowConverter(this.LowParam) : this.LowParam.ToString();

			// An empty or null format gives "hi : low", for example "3 : 7".
			if (string.IsNullOrEmpty(formatter))
			{
				resultText = string.Format("{0} : {1}", textHi, textLow);
			}
			else
			{
				resultText = string.Format(formatter, textHi, textLow);
			}

			return resultText;
		}

		/// <summary>
		/// バイトコードを取得。
		/// </summary>
		/// <param name="hiConverter">上位の型をバイトコードに変換するメソッドのデリゲート</param>
		/// <param name="lowConverter">下位の型をバイトコードに変換するメソッドのデリゲート</param>
		/// <returns>バイトコード配列</returns>
		public byte[] GetCode(Func<T1, byte> hiConverter, Func<T2, byte> lowConverter)
		{

			// The low value comes first in the array and the high value second.
			List<byte> returnCode = new List<byte>()
			{
				lowConverter(this.LowParam),
				hiConverter(this.HiParam),
			};

			return returnCode.ToArray();
		}			

		/// <summary>
		/// ToDisplayStringを継承.
		/// </summary>
		/// <returns>"[HiParam.ToString()] : [LowParam.ToString()]"</returns>
		public override string ToString()
		{
			// The converter fields set on this instance are used, so ToString output depends on
			// them.
			return this.ToDisplayString(string.Empty, hiConverter, lowConverter);
		}
	}
}
