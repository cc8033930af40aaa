using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls
{
	/// <summary>
	/// Shows an empty date by switching the base control to a blank custom format while IsNull is
	/// set; the base Value still holds the last real date underneath.
	/// </summary>
	public class NullableDateTimePicker : DateTimePicker
	{
		private static readonly DateTime? DefaultValue = null;
		private const string DefaultNullValue = "";
		private const DateTimePickerFormat DefaultFormat = DateTimePickerFormat.Long;
		private const string DefaultCustomFormat = "";

		private static readonly Keys[] DefaultSetTodayKeys = new[] { Keys.Return };
		private static readonly Keys[] DefaultDeleteKeys = new[] { Keys.Delete };

		private string _nullValue = DefaultNullValue;
		private DateTimePickerFormat _format = DefaultFormat;
		private string _customFormat = DefaultCustomFormat;
		private Keys[] _setTodayKeys = DefaultSetTodayKeys;
		private Keys[] _deleteKeys = DefaultDeleteKeys;

		public NullableDateTimePicker()
			: base()
		{
			InitializeComponent();

			// The base control always stays in Custom format; the shadowing Format property only
			// picks which pattern GetFormat feeds into base.CustomFormat.
			base.Format = DateTimePickerFormat.Custom;
			// Starts empty. Because IsNull is still false here, the setter sees a non-null current
			// value and SetValue switches the display to the null format.
			this.Value = DefaultValue;

			this.todayMenuItem.Click += (sender, e) => this.Value = DateTime.Today;
			this.deleteMenuItem.Click += (sender, e) => this.Value = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region デザイナ生成

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
		private System.Windows.Forms.ToolStripMenuItem todayMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.todayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.todayMenuItem,
            this.toolStripSeparator1,
            this.deleteMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(191, 54);
			// 
			// todayMenuItem
			// 
			this.todayMenuItem.Name = "todayMenuItem";
			this.todayMenuItem.Size = new System.Drawing.Size(190, 22);
			this.todayMenuItem.Text = "今日の日付を設定(&T)";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Name = "deleteMenuItem";
			this.deleteMenuItem.Size = new System.Drawing.Size(190, 22);
			this.deleteMenuItem.Text = "削除(&D)";
			// 
			// NullableDateTimePicker
			// 
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		/// <summary>
		/// 現在の値が null かどうかを示す値を取得します。
		/// </summary>
		[Browsable(false)]
		public bool IsNull { get; protected set; }

		/// <summary>
		/// null 値を表示する書式指定文字列を取得します。
		/// </summary>
		protected virtual string NullFormat { get { return string.IsNullOrEmpty(this.NullValue) ? " " : this.NullValue; } }

		/// <summary>
		/// 現在の <see cref="DateTimePickerFormat"/> を取得します。
		/// </summary>
		/// <returns>現在の <see cref="DateTimePickerFormat"/>。</returns>
		private string GetFormat()
		{
			// Long, Short and Time patterns come from the current thread culture, so the displayed
			// text follows that culture rather than a fixed pattern.
			var format = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			switch (this.Format)
			{
				case DateTimePickerFormat.Custom:
					return this.CustomFormat;
				case DateTimePickerFormat.Long:
					return format.LongDatePattern;
				case DateTimePickerFormat.Short:
					return format.ShortDatePattern;
				case DateTimePickerFormat.Time:
					return format.ShortTimePattern;
				default:
					// An undefined format cannot reach this point, because the Format setter
					// rejects values outside the enum.
					return string.Empty;
			}
		}

		#region Value

		/// <summary>
		/// 日付を取得/設定します。
		/// </summary>
		[Description("このコントロールの現在の日付/時間の値です。")]
		[Category("動作")]
		public new DateTime? Value
		{
			get
			{
				// Reads through IsNull because the base Value is never empty; without this check a
				// cleared picker would report its stale date.
				return this.IsNull ? default(DateTime?) : new DateTime?(base.Value);
			}
			set
			{
				// The setter compares against the nullable value, so assigning null twice, or the
				// same date again, does nothing and raises no event.
				if (this.Value != value)
				{
					this.SetValue(value);
				}
			}
		}

		/// <summary>
		/// デザイナで <see cref="Value"/> プロパティをシリアル化するかどうかを示す値を取得します。
		/// </summary>
		/// <returns>デザイナで <see cref="Value"/> プロパティをシリアル化する場合は true。それ以外の場合は false。</returns>
		protected internal virtual bool ShouldSerializeValue()
		{
			// Both sides are nullable, so the designer writes Value only when a date is set.
			return this.Value != DefaultValue;
		}

		/// <summary>
		/// デザイナで <see cref="Value"/> プロパティ値を既定値にリセットします。
		/// </summary>
		protected internal virtual void ResetValue()
		{
			this.Value = DefaultValue;
		}

		#endregion

		#region NullValue

		/// <summary>
		/// <see cref="NullValue"/> を取得/設定する際に発生します。
		/// </summary>
		[Description("コントロールの値が null であったときに表示するテキストの値が変更されたときに発生します。")]
		[Category("プロパティの変更")]
		public event EventHandler NullValueChanged;

		/// <summary>
		/// 値が null の場合に表示する文字列を取得または設定します。
		/// </summary>
		[DefaultValue(DefaultNullValue)]
		[Category("表示")]
		[Description("値が null の場合に表示する文字列です。")]
		public virtual string NullValue
		{
			get
			{
				return this._nullValue;
			}
			set
			{
				if (this._nullValue != value)
				{
					this._nullValue = value;
					// The display format must be reapplied at once if the control is currently
					// showing the null text.
					this.SetBaseCustomFormat();
					this.OnNullValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// <see cref="NullValueChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="e">イベント データを格納している <see cref="EventArgs"/> オブジェクト。</param>
		protected virtual void OnNullValueChanged(EventArgs e)
		{
			if (this.NullValueChanged != null)
			{
				this.NullValueChanged(this, e);
			}
		}

		#endregion

		#region Format

		/// <summary>
		/// 表示する日付または時間の書式を取得または設定します。
		/// </summary>
		/// <returns>値のいずれか。既定値は <see cref="DateTimePickerFormat.Long"/> です。</returns>
		/// <exception cref="InvalidEnumArgumentException">値の割り当てに失敗しました。指定した値のいずれかではありません。</exception>
		[DefaultValue(DefaultFormat)]
		public virtual new DateTimePickerFormat Format
		{
			get
			{
				return this._format;
			}
			set
			{
				// Checks the value against the enum, because the property is typed and a cast
				// integer could still be out of range.
				if (!Enum.IsDefined(value.GetType(), value))
				{
					throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
				}
				if (this._format != value)
				{
					this._format = value;
					// Reapplies the base format right away. While the value is null the null text
					// stays shown, and the new format only appears once a date is set.
					this.SetBaseCustomFormat();
					this.OnFormatChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region CustomFormat

		/// <summary>
		/// <see cref="DateTimePicker.CustomFormat"/> を取得/設定する際に発生します。
		/// </summary>
		[Description("保存または操作されている日付および時間のデータの表示に使用される書式文字列はカスタムです。")]
		[Category("プロパティの変更")]
		public event EventHandler CustomFormatChanged;

		/// <summary>
		/// 日付を表示する書式指定文字列、保存されている日付、または操作されている日付の時間データを表示するために使用されるカスタム書式を取得または設定します。
		/// </summary>
		/// <returns>
		/// 書式指定文字列。既定値は空の文字列 ("") です。
		/// </returns>
		[DefaultValue(DefaultCustomFormat)]
		public virtual new string CustomFormat
		{
			get
			{
				return this._customFormat;
			}
			set
			{
				if (this._customFormat != value)
				{
					this._customFormat = value;
					this.SetBaseCustomFormat();
					this.OnCustomFormatChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// <see cref="CustomFormatChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="e">イベント データを格納している <see cref="EventArgs"/> オブジェクト。</param>
		protected virtual void OnCustomFormatChanged(EventArgs e)
		{
			if (this.CustomFormatChanged != null)
			{
				this.CustomFormatChanged(this, e);
			}
		}

		#endregion

		#region キー

		#region SetTodayKeys

		/// <summary>
		/// <see cref="SetTodayKeys"/> を取得/設定する際に発生します。
		/// </summary>
		[Description("現在の日付にするキーが変更されたときに発生します。")]
		[Category("プロパティの変更")]
		public event EventHandler SetTodayKeysChanged;

		/// <summary>
		/// 現在の日付を表示するキーを取得または設定します。
		/// </summary>
		public Keys[] SetTodayKeys
		{
			get
			{
				return this._setTodayKeys;
			}
			set
			{
				if (this._setTodayKeys != value)
				{
					this._setTodayKeys = value;
					this.OnSetTodayKeysChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// デザイナで <see cref="SetTodayKeys"/> プロパティをシリアル化するかどうかを示す値を取得します。
		/// </summary>
		/// <returns>デザイナで <see cref="SetTodayKeys"/> プロパティをシリアル化する場合は true。それ以外の場合は false。</returns>
		protected internal virtual bool ShouldSerializeSetTodayKeys()
		{
			// Compares contents rather than references, so an array equal to the default is not
			// written by the designer. A null array set here would throw in this call and in
			// OnKeyDown.
			return !(this.SetTodayKeys.SequenceEqual(DefaultSetTodayKeys));
		}

		/// <summary>
		/// デザイナで <see cref="SetTodayKeys"/> プロパティ値を既定値にリセットします。
		/// </summary>
		protected internal virtual void ResetSetTodayKeys()
		{
			this.SetTodayKeys = DefaultSetTodayKeys;
		}

		/// <summary>
		/// <see cref="SetTodayKeysChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="e">イベント データを格納している <see cref="EventArgs"/> オブジェクト。</param>
		protected virtual void OnSetTodayKeysChanged(EventArgs e)
		{
			if (this.SetTodayKeysChanged != null)
			{
				this.SetTodayKeysChanged(this, e);
			}
		}

		#endregion

		#region DeleteKeys

		/// <summary>
		/// <see cref="DeleteKeys"/> を取得/設定する際に発生します。
		/// </summary>
		[Description("日付を削除するキーが変更されたときに発生します。")]
		[Category("プロパティの変更")]
		public event EventHandler DeleteKeysChanged;

		/// <summary>
		/// 日付を削除するキーを取得または設定します。
		/// </summary>
		public Keys[] DeleteKeys
		{
			get
			{
				return this._deleteKeys;
			}
			set
			{
				if (this._deleteKeys != value)
				{
					this._deleteKeys = value;
					this.OnDeleteKeysChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// デザイナで <see cref="DeleteKeys"/> プロパティをシリアル化するかどうかを示す値を取得します。
		/// </summary>
		/// <returns>デザイナで <see cref="DeleteKeys"/> プロパティをシリアル化する場合は true。それ以外の場合は false。</returns>
		protected internal virtual bool ShouldSerializeDeleteKeys()
		{
			return !(this.DeleteKeys.SequenceEqual(DefaultDeleteKeys));
		}

		/// <summary>
		/// デザイナで <see cref="DeleteKeys"/> プロパティ値を既定値にリセットします。
		/// </summary>
		protected internal virtual void ResetDeleteKeys()
		{
			this.DeleteKeys = DefaultDeleteKeys;
		}

		/// <summary>
		/// <see cref="DeleteKeysChanged"/> イベントを発生させます。
		/// </summary>
		/// <param name="e">イベント データを格納している <see cref="EventArgs"/> オブジェクト。</param>
		protected virtual void OnDeleteKeysChanged(EventArgs e)
		{
			if (this.DeleteKeysChanged != null)
			{
				this.DeleteKeysChanged(this, e);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// 値を設定します。
		/// </summary>
		/// <param name="value">値</param>
		protected void SetValue(DateTime? value)
		{
			// The format is restored before base.Value is assigned, so the date shows in the right
			// pattern. Setting base.Value raises ValueChanged itself, except when the new date
			// equals the stored one; leaving null for that date, it is raised by hand.
			if (value.HasValue)
			{
				bool raiseManually = this.IsNull && base.Value == value.Value;
				base.CustomFormat = this.GetFormat();
				this.IsNull = false;
				base.Value = value.Value;
				if (raiseManually)
				{
					this.OnValueChanged(EventArgs.Empty);
				}
			}
			else
			{
				// null 処理
				if (!this.IsNull)
				{
					this.IsNull = true;
					// Blanks the text. An empty NullValue becomes a single space via NullFormat,
					// because an empty base CustomFormat would fall back to a default format and
					// show a date again.
					base.CustomFormat = this.NullFormat;   // 必須処理
					// Raised by hand because base.Value does not change when the picker is
					// cleared.
					this.OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// 表示書式を更新します。
		/// </summary>
		private void SetBaseCustomFormat()
		{
			if (this.IsNull)
			{
				// 値が null の場合は NullFormat を適用
				base.CustomFormat = this.NullFormat;
			}
			else
			{
				// 値が null でない場合は GetFormat で得られる値に従う
				base.CustomFormat = this.GetFormat();
			}
		}

		/// <summary>
		/// ドロップダウン カレンダーが閉じられたときに呼び出されます。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);

			// 選択時に日付が表示されるように戻す
			if (this.IsNull)
			{
				// Choosing from the calendar makes the picker non-null again, and ValueChanged
				// is raised by hand, as the same date may have been picked.
				base.CustomFormat = this.GetFormat();
				this.IsNull = false;
				this.OnValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// キー押下時に呼び出されます。
		/// </summary>
		/// <param name="e">キーイベント情報。</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// e.KeyData includes modifier keys, so Shift+Enter does not match a plain Return
			// entry. The IsNull checks make each key act only in the state where it changes
			// something.
			if (this.IsNull && this.SetTodayKeys.Contains(e.KeyData))
			{
				// null のときに、Enter を押すと本日の日付になる
				this.Value = DateTime.Today;
			}
			else if (!this.IsNull && this.DeleteKeys.Contains(e.KeyData))
			{
				// null でないときに、Delete を押すと null になる
				this.Value = null;
			}
		}
	}
}
