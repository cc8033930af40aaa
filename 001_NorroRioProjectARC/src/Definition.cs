/*
 * Collects in one static class the strings and characters the project shares: String.Format
 * patterns, DateTime custom format patterns, style names, file and FTP text, and message formats.
 * Every member is a read-only property. Literal-backed members return fixed text. Members backed
 * by Resources return whatever the resource lookup yields at call time. DefaultFontFamily reads
 * the system default font on each call. The only stored value is the private space constant, which
 * both Space and SpaceChar read.
 */
using System.IO.Ports;
using System.Drawing;
using System.Xml.Serialization;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
	/// <summary>
	/// プロジェクトで定義している定数を定義しているクラス
	/// </summary>
	public static class Definition
	{
		#region スペース文字を定義（定義書#1.32参照)

		/// <summary>
		/// スペース
		/// </summary>
		private const char _space = ' ';
		
		/// <summary>
		/// スペース文字列
		/// </summary>
		public static string Space
		{
			// Builds a new one-character string from _space on each call; Space and SpaceChar
			// cannot drift apart because both read the same constant.
			get { return Definition._space.ToString(); }
		}
		
		/// <summary>
		/// スペース文字
		/// </summary>
		public static char SpaceChar
		{
			get { return Definition._space; }
		}

		#endregion

		#region フォント文字列フォーマット(定義書#1.22参照)

		/// <summary>
		/// フォントフォーマット文字列
		/// </summary>
		public static string FontFormat
		{
			// The first slot takes the family name and the second the size; for example,
			// ("Family", 9) formats to "Family, 9Pt".
			get { return "{0}, {1}Pt"; }
		}

		#endregion

		#region キー文字列フォーマット(定義書#1.29参照)

		/// <summary>
		/// キー文字列
		/// </summary>
		public static string KeyFormat
		{
			// Joins two values with a single space; for example, ("A", "B") gives "A B".
			get { return "{0} {1}"; }
		}

		#endregion

		#region 偶数行のスタイル名(定義書#1.21参照)

		/// <summary>
		/// 偶数行のスタイル名
		/// </summary>
		public static string EvenStyleName
		{
			get { return "EvenStyle"; }
		}

		#endregion

		#region 奇数行のスタイル名(定義書#1.23参照)

		/// <summary>
		/// 奇数行のスタイル名
		/// </summary>
		public static string UnevenStyleName
		{
			get { return "UnevenStyle"; }
		}

		#endregion

		#region アラームラインのスタイル名(定義書#1.24参照)

		/// <summary>
		/// アラームラインのスタイル名
		/// </summary>
		public static string AlarmStyleName
		{
			get { return "AlarmStyle"; }
		}

		#endregion

		#region デフォルトフォントファミリー(定義書#1.30参照)

		/// <summary>
		/// デフォルトフォントファミリー
		/// </summary>
		public static string DefaultFontFamily
		{
			// Evaluated on every call from SystemFonts.DefaultFont, so the result depends on the
			// system the program runs on.
			get { return SystemFonts.DefaultFont.FontFamily.Name; }
		}

		#endregion

		#region yyyy/MM/dd HH:mm:ssのフォーマット（DateTime型変換可能か調べるとき使用）

		/// <summary>
		/// yyyy/MM/dd HH:mm:ssのフォーマット（DateTime型変換可能か調べるとき使用）
		/// </summary>
		public static string DateTimeCustomFormatCondition
		{
			// In .NET custom formats, "/" and ":" are replaced by the current culture's date and
			// time separators unless an invariant culture is passed. This pattern has no fraction
			// of a second, unlike DateTimeCustomFormat.
			get { return "yyyy/MM/dd HH:mm:ss"; }
		}

		#endregion

		#region yyyy/MM/dd HH:mm:ss.ffのフォーマット（定義書#1.20参照）

		/// <summary>
		/// yyyy/MM/dd HH:mm:ss.ffのフォーマット（定義書#1.20参照）
		/// </summary>
		public static string DateTimeCustomFormat
		{
			// "ff" adds two fractional digits, which gives hundredths of a second; text without
			// them will not match this pattern in an exact parse.
			get { return "yyyy/MM/dd HH:mm:ss.ff"; }
		}

		#endregion

		#region 情報メッセージスタイル名（定義書#1.45参照）

		/// <summary>
		/// 情報メッセージスタイル名（定義書#1.45参照）
		/// </summary>
		public static string InformationStyle
		{
			get { return "InformationStyle"; }
		}

		#endregion

		#region 警告メッセージスタイル名（定義書#1.46参照）

		/// <summary>
		/// 警告メッセージスタイル名（定義書#1.46参照）
		/// </summary>
		public static string WarningStyle
		{
			get { return "WarningStyle"; }
		}

		#endregion

		#region エラーメッセージスタイル名（定義書#1.47参照）

		/// <summary>
		/// エラーメッセージスタイル名（定義書#1.47参照）
		/// </summary>
		public static string ErrorStyle
		{
			get { return "ErrorStyle"; }
		}

		#endregion

		#region Shift_JIS文字列（定義書#1.64参照）

		/// <summary>
		/// Shift_JIS文字列(定義書#1.64参照）
		/// </summary>
		public static string EncodeShiftJIS
		{
			get { return "shift-jis"; }
		}

		#endregion

		#region FTP時間変換用フォーマット（定義書#1.75）

		/// <summary>
		/// FTP時間変換用フォーマット（定義書#1.75）
		/// </summary>
		public static string FTPTimeFormat
		{
			// The two-digit year runs straight into a 12-hour "hh" with no separator, and "tt"
			// supplies the AM/PM designator that tells morning from afternoon. That designator is
			// culture-dependent, so parsing with a non-English culture may fail on English AM/PM
			// text.
			get { return "MM-dd-yyhh:mmtt"; }
		}

		#endregion

		#region 任意の文字列を表すワイルドカード

		/// <summary>
		/// 任意の文字列を表すワイルドカード
		/// </summary>
		public static string WildCard
		{
			get { return "*"; }
		}

		#endregion

		#region URIを生成する文字列フォーマット（定義書#1.77参照）

		/// <summary>
		/// URIを生成する文字列フォーマット（定義書#1.77参照）
		/// </summary>
		public static string URIStringFormat1
		{
			// String.Format only concatenates, so a first part that already ends in "/" produces a
			// doubled slash; for example, ("a/", "b") gives "a//b".
			get { return "{0}/{1}"; }
		}

		#endregion

		#region アンダーバー定数（定義書#1.19参照）

		/// <summary>
		/// アンダーバー定数（定義書#1.19参照）
		/// </summary>
		public static char UnderBarChar
		{
			get { return '_'; }
		}

		#endregion

		#region ダミーファイル名フォーマット（定義書#1.40参照）

		/// <summary>
		/// ダミーファイル名フォーマット（定義書）
		/// </summary>
		public static string SequenceNumberFileFormat
		{
			// The three slots are joined as first_secondthird; for example, ("log", "001", ".txt")
			// gives "log_001.txt".
			get { return "{0}_{1}{2}"; }
		}

		#endregion

		#region ファイル名に使用する時間フォーマット（定義書#1.33参照）

		/// <summary>
		/// ファイル名に使用する時間フォーマット（定義書#1.33参照）
		/// </summary>
		public static string DateTimeFileFormat
		{
			// Returns the same pattern text as SequenceNumberFileFormat, so both produce identical
			// names for identical arguments.
			get { return "{0}_{1}{2}"; }
		}

		#endregion

		#region DateTimeのToStringメソッドに指定する分フォーマット（定義書#1.34参照）

		/// <summary>
		/// DateTimeのToStringメソッドに指定する分フォーマット（定義書#1.34参照）
		/// </summary>
		public static string DateTimeMinuteFormat
		{
			// Fields run from year down to minute in fixed widths, so strings made with this
			// pattern sort as text in time order. The hour, day and month patterns below drop
			// fields from the right to get coarser granularity.
			get { return "yyyyMMddHHmm"; }
		}

		#endregion

		#region DateTimeのToStringメソッドに指定する時間フォーマット（定義書#1.35参照）

		/// <summary>
		/// DateTimeのToStringメソッドに指定する時間フォーマット（定義書#1.35参照）
		/// </summary>
		public static string DateTimeHourFormat
		{
			get { return "yyyyMMddHH"; }
		}

		#endregion

		#region DateTimeのToStringメソッドに指定する日フォーマット（定義書#1.36参照）

		/// <summary>
		/// DateTimeのToStringメソッドに指定する日フォーマット（定義書#1.36参照）
		/// </summary>
		public static string DateTimeDayFormat
		{
			get { return "yyyyMMdd"; }
		}

		#endregion

		#region DateTimeのToStringメソッドに指定する月フォーマット（定義書#1.37参照）

		/// <summary>
		/// DateTimeのToStringメソッドに指定する月フォーマット（定義書#1.37参照）
		/// </summary>
		public static string DateTimeMonthFormat
		{
			// Gives six digits, year then month, which is the coarsest of the four file-time
			// patterns.
			get { return "yyyyMM"; }
		}

		#endregion

		#region Key/Valueの文字列を連結する文字列（定義書#1.39参照）

		/// <summary>
		/// Key/Valueの文字列を連結する文字列（定義書#1.39参照）
		/// </summary>
		public static string AddressConjunction
		{
			// The spaces are part of the separator, so Key + AddressConjunction + Value gives "Key
			// : Value".
			get { return " : "; }
		}

		#endregion

		#region アラーム発生メッセージフォーマット

		/// <summary>
		/// アラーム発生メッセージフォーマット
		/// </summary>
		public static string AlarmAccrualMessageFormat
		{
			// Each call reads the value from Resources, so the text follows the resource culture
			// in effect at that moment.
			get { return Resources.Summary_AlarmAccrualMessageFormat; }
		}

		#endregion

		#region アラーム解除メッセージフォーマット

		/// <summary>
		/// アラーム解除メッセージフォーマット
		/// </summary>
		public static string AlarmReleaseMessageFormat
		{
			get { return Resources.Summary_AlarmReleaseMessageFormat; }
		}

		#endregion

		#region アラーム確認メッセージフォーマット

		/// <summary>
		/// アラーム確認メッセージフォーマット
		/// </summary>
		public static string AlarmConfirmedMessageFormat
		{
			get { return Resources.Summary_AlarmConfirmedMessageFormat; }
		}

		#endregion

		#region メモリエラー発生メッセージフォーマット

		/// <summary>
		/// メモリエラー発生メッセージフォーマット
		/// </summary>
		public static string MemoryErrorAccrualMessageFormat
		{
			get { return Resources.Summary_MemoryErrorAccrualMessageFormat; }
		}

		#endregion

		#region メモリエラー解除メッセージフォーマット

		/// <summary>
		/// メモリエラー解除メッセージフォーマット
		/// </summary>
		public static string MemoryReleaseAccrualMessageFormat
		{
			get { return Resources.Summary_MemoryReleaseAccrualMessageFormat; }
		}

		#endregion

		#region 開始成功メッセージフォーマット

		/// <summary>
		/// 開始成功メッセージフォーマット
		/// </summary>
		public static string SuccessStartMessageFormat
		{
			// This uses the same lookup as the alarm formats above, but reads a Shared_ resource
			// rather than a Summary_ one.
			get { return Resources.Shared_SuccessStartMessageFormat; }
		}

		#endregion

		#region 開始失敗メッセージフォーマット

		/// <summary>
		/// 開始失敗メッセージフォーマット
		/// </summary>
		public static string FailedStartMessageFormat
		{
			get { return Resources.Shared_FailedStartMessageFormat; }
		}

		#endregion

		#region 停止成功メッセージフォーマット

		/// <summary>
		/// 停止成功メッセージフォーマット
		/// </summary>
		public static string SuccessStopMessageFormat
		{
			get { return Resources.Shared_SuccessStopMessageFormat; }
		}

		#endregion

		#region 停止失敗メッセージフォーマット

		/// <summary>
		/// 停止失敗メッセージフォーマット
		/// </summary>
		public static string FailedStopMessageFormat
		{
			get { return Resources.Shared_FailedStopMessageFormat; }
		}

		#endregion

		#region 一時停止成功メッセージフォーマット

		/// <summary>
		/// 一時停止成功メッセージフォーマット
		/// </summary>
		public static string SuccessPauseMessageFormat
		{
			get { return Resources.Shared_SuccessPauseMessageFormat; }
		}

		#endregion

		#region 発生メッセージフォーマット

		/// <summary>
		/// 発生メッセージフォーマット
		/// </summary>
		public static string AccrualMessageFormat
		{
			get { return Resources.Shared_AccrualMessageFormat; }
		}

		#endregion

		#region 通信エラー発生メッセージフォーマット

		/// <summary>
		/// 通信エラー発生メッセージフォーマット
		/// </summary>
		public static string AccrualCommErrorMessageFormat
		{
			get { return Resources.Summary_AccrualCommErrorMessageFormat; }
		}

		#endregion

		#region 通信エラー解除メッセージフォーマット

		/// <summary>
		/// 通信エラー解除メッセージフォーマット
		/// </summary>
		public static string ReleaseCommErrorMessageFormat
		{
			get { return Resources.Summary_ReleaseCommErrorMessageFormat; }
		}

		#endregion

		#region 通信成功メッセージフォーマット

		/// <summary>
		/// 通信成功メッセージフォーマット
		/// </summary>
		public static string SuccessCommunicateMessageFormat
		{
			get { return Resources.Summary_SuccessCommunicateMessageFormat; }
		}

		#endregion

		#region 通信失敗メッセージフォーマット

		/// <summary>
		/// 通信失敗メッセージフォーマット
		/// </summary>
		public static string FailedCommunicateMessageFormat
		{
			get { return Resources.Summary_FailedCommunicateMessageFormat; }
		}

		#endregion

		#region 終了成功メッセージフォーマット

		/// <summary>
		/// 終了成功メッセージフォーマット
		/// </summary>
		public static string SuccessEndMessageFormat
		{
			get { return Resources.Summary_SuccessEndMessageFormat; }
		}

		#endregion

		#region 時刻変更成功メッセージフォーマット

		/// <summary>
		/// 時刻変更成功メッセージフォーマット
		/// </summary>
		public static string SuccessTimeChangedMessageFormat
		{
			get { return Resources.Summary_SuccessTimeChangedMessageFormat; }
		}

		#endregion

		#region 起動成功メッセージフォーマット

		/// <summary>
		/// 起動成功メッセージフォーマット
		/// </summary>
		public static string SuccessBootMessageFormat
		{
			get { return Resources.Summary_SuccessBootMessageFormat; }
		}

		#endregion

		#region 詳細なしを表す文字列

		/// <summary>
		/// 詳細なしを表す文字列
		/// </summary>
		public static string NonDetailText
		{
			// This is also read from Resources, so the "no detail" text is localized like the
			// message formats.
			get { return Resources.Summary_NonDetailText; }
		}

		#endregion

		#region HRシリーズの形式コードフォーマット

		/// <summary>
		/// HRシリーズの形式コードフォーマット（2項目）
		/// </summary>
		public static string HRSeriesModelCodeFormat1
		{
			// Joins two parts with a hyphen; for example, ("A", "B") gives "A-B".
			get { return "{0}-{1}"; }
		}

		/// <summary>
		/// HRシリーズの形式コードフォーマット（3項目）
		/// </summary>
		public static string HRSeriesModelCodeFormat2
		{
			// Joins three parts with hyphens; for example, ("A", "B", "C") gives "A-B-C".
			get { return "{0}-{1}-{2}"; }
		}

		#endregion

		#region zilファイルの拡張子

		/// <summary>
		/// zilファイルの拡張子
		/// </summary>
		public static string ZilFileExtension
		{
			// Includes the leading dot, so it can be appended directly to a base name, as in
			// "name" + ".zil".
			get { return ".zil"; }
		}

		#endregion

		#region FTPのディレクトリ表記

		/// <summary>
		/// FTPのディレクトリ表記
		/// </summary>
		public static string FTPDirName
		{
			// The angle brackets are part of the text, so any comparison must include them.
			get { return "<DIR>"; }
		}

		#endregion
	}
}
