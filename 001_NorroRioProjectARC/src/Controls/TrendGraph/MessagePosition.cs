/*
 * Holds how a message is placed on the trend graph: a scale offset, a time offset and a layout
 * position. Each setter stores a value only when it differs from the current one, then raises that
 * property's own XxxChanged event followed by the shared internal PropertyChanged. A listener on
 * PropertyChanged therefore hears about a change to any of the three properties. IsDefault and
 * HasOffset compare the current values with the same constants that the DefaultValue attributes
 * use. Reset and the three-argument constructor assign through the setters, so validation and
 * change events apply to them as well.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	/// <summary>
	/// メッセージの位置情報
	/// </summary>
	public class MessagePosition
	{
		#region IsDefault/HasXxxのサポート

		/// <summary>
		/// メッセージ表示領域のオフセット倍数の初期値
		/// </summary>
		private const float DefaultOffsetScale = 0f;

		/// <summary>
		/// メッセージ表示領域の時間オフセットの初期値
		/// </summary>
		private const float DefaultOffsetTime = 0f;

		/// <summary>
		/// レイアウトの初期値
		/// </summary>
		private const LayoutPosition DefaultLayout = LayoutPosition.TopCenter;

		#endregion

		#region OffsetScaleプロパティ関連

		/// <summary>
		/// メッセージ表示領域のオフセット倍数
		/// </summary>
		private float _offsetScale;

		/// <summary>
		/// メッセージ表示領域のオフセット倍数を取得/設定する
		/// </summary>
		[DefaultValue(DefaultOffsetScale)]
		public float OffsetScale
		{
			get
			{
				return this._offsetScale;
			}
			set
			{
				// The float comparison is exact, so assigning the current value raises nothing. A
				// NaN never equals itself, so assigning NaN again raises the events each time.
				if (this._offsetScale != value)
				{
					this._offsetScale = value;
					this.OnOffsetScaleChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// OffsetScaleプロパティ値変更イベント
		/// </summary>
		public event System.EventHandler OffsetScaleChanged;

		/// <summary>
		/// OffsetScaleプロパティ値変更イベント呼び出し
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnOffsetScaleChanged(System.EventArgs e)
		{
			// The specific event fires first and the shared PropertyChanged second; a handler on
			// both sees the change in that order.
			if (this.OffsetScaleChanged != null) this.OffsetScaleChanged(this, e);
			this.OnPropertyChanged(new PropertyChangedEventArgs(false));
		}

		#endregion

		#region Timeプロパティ関連

		/// <summary>
		/// メッセージ表示領域の時間オフセット
		/// </summary>
		private float _offsetTime;

		/// <summary>
		/// メッセージ表示領域の時間オフセットを取得/設定する
		/// </summary>
		[DefaultValue(DefaultOffsetTime)]
		public float OffsetTime
		{
			get
			{
				return this._offsetTime;
			}
			set
			{
				if (this._offsetTime != value)
				{
					this._offsetTime = value;
					this.OnOffsetTimeChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// OffsetTimeプロパティ値変更イベント
		/// </summary>
		public event System.EventHandler OffsetTimeChanged;

		/// <summary>
		/// OffsetTimeプロパティ値変更イベント呼び出し
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnOffsetTimeChanged(System.EventArgs e)
		{
			// This follows the same order as OffsetScale: OffsetTimeChanged fires first, then
			// PropertyChanged.
			if (this.OffsetTimeChanged != null) this.OffsetTimeChanged(this, e);
			this.OnPropertyChanged(new PropertyChangedEventArgs(false));
		}

		#endregion

		#region Layoutプロパティ関連

		/// <summary>
		/// メッセージのレイアウト
		/// </summary>
		private LayoutPosition _layout = LayoutPosition.TopCenter;

		/// <summary>
		/// メッセージのレイアウトを取得/設定する
		/// </summary>
		[DefaultValue(DefaultLayout)]
		public LayoutPosition Layout
		{
			get
			{
				return this._layout;
			}
			set
			{
				// enumの有効な値かどうか検査
				if (!System.Enum.IsDefined(value.GetType(), value))
				{
					// The check runs before the comparison and assignment, so an undefined value
					// such as (LayoutPosition)999 throws and _layout keeps its old value.
					throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
				}

				if (this._layout != value)
				{
					this._layout = value;
					this.OnLayoutChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Layoutプロパティ値変更イベント
		/// </summary>
		public event System.EventHandler LayoutChanged;

		/// <summary>
		/// Layoutプロパティ値変更イベント呼び出し
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnLayoutChanged(System.EventArgs e)
		{
			// This follows the same order as the other properties: LayoutChanged fires first, then
			// PropertyChanged.
			if (this.LayoutChanged != null) this.LayoutChanged(this, e);
			this.OnPropertyChanged(new PropertyChangedEventArgs(false));
		}

		#endregion

		#region IsDefault/HasXxxのサポート

		/// <summary>
		/// デフォルト状態かどうかを取得する
		/// </summary>
		/// <remarks>
		/// このオブジェクトがデフォルト状態ならtrue、すでにプロパティ値が設定されていたらfalse
		/// </remarks>
		[Browsable(false)]
		internal virtual bool IsDefault
		{
			get
			{
				// Returns true only when all three properties equal their defaults, with exact
				// float equality; a tiny nonzero offset such as 0.0001f counts as not default.
				return (this.OffsetScale == DefaultOffsetScale)
					&& (this.OffsetTime == DefaultOffsetTime)
					&& (this.Layout == DefaultLayout);
			}
		}

		/// <summary>
		/// メッセージ表示領域に設定されたオフセットがあるかどうかを取得する
		/// </summary>
		/// <remarks>
		/// OffsetScaleまたはOffsetTimeがデフォルト以外ならtrue
		/// </remarks>
		[Browsable(false)]
		internal bool HasOffset
		{
			get
			{
				// Layout is ignored here, so a non-default layout with both offsets at zero still
				// returns false.
				return this.OffsetScale != DefaultOffsetScale
					|| this.OffsetTime != DefaultOffsetTime;
			}
		}

		/// <summary>
		/// 初期値リセット
		/// </summary>
		internal virtual void Reset()
		{
			// Each assignment raises events only if that value actually changes. Calling Reset on
			// an object already at its defaults raises nothing, and otherwise raises up to three
			// PropertyChanged events, in scale, time and layout order.
			this.OffsetScale = DefaultOffsetScale;
			this.OffsetTime = DefaultOffsetTime;
			this.Layout = DefaultLayout;
		}

		/// <summary>
		/// プロパティ値変更イベント
		/// </summary>
		internal event System.EventHandler<PropertyChangedEventArgs> PropertyChanged;
		
		/// <summary>
		/// プロパティ値変更イベントの呼び出し
		/// </summary>
		/// <param name="e">イベント引数</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// As with the specific events, nothing happens unless a handler is attached.
			if (this.PropertyChanged != null) this.PropertyChanged(this, e);
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessagePosition()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="offsetScale">メッセージ表示領域のオフセット倍数</param>
		/// <param name="offsetTime">メッセージ表示領域のオフセット時間</param>
		/// <param name="layout">メッセージのレイアウト</param>
		public MessagePosition(float offsetScale, float offsetTime, LayoutPosition layout)
		{
			// These assignments run inside the constructor, before any caller can subscribe, so
			// their events reach no handlers. An invalid layout still throws here.
			this.OffsetScale = offsetScale;
			this.OffsetTime = offsetTime;
			this.Layout = layout;
		}
		
		#endregion
	}
}
