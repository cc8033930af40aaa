/*
 * Implements a Windows Forms trend graph that lays out value axes, a time axis, a plot area and
 * one scroll bar, then draws every layer into an off-screen bitmap that OnPaint copies to the
 * screen. Changes from the parts (axes, series, cursors, messages, marker texts, script images)
 * arrive through one shared PropertyChanged handler and the collection events. Each change either
 * sets a flag and invalidates, or first recomputes the layout and scroll range through ReDraw. The
 * actual bitmap rebuild is deferred to ApplyBufferUpdate during painting, so several changes
 * between two paints cost one redraw. When EnabledManual is on, mouse and key input picks a
 * FocusItem by hit testing and forwards later input to it. A pair of orientation painters hides
 * the difference between horizontal and vertical time axes.
 */
namespace NorroRio.ProjectARC.Controls.TrendGraph
{
  using NorroRio.Extensions;
  using NorroRio.ProjectARC.Properties;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Printing;
  using System.Linq;
  using System.Windows.Forms;

  /// <summary>
  /// トレンドグラフコントロールのクラスです。
  /// </summary>
  public class TrendGraph : Control
  {
    #region Fields

    /// <summary>
    /// 横スクロールバーの高さを表します。
    /// </summary>
    private const int hScrolbarHeight = 17;

    /// <summary>
    /// 縦スクロールバーの幅を表します。
    /// </summary>
    private const int vScrolbarWidth = 17;

    /// <summary>
    /// 方向のデフォルト値を表します。
    /// </summary>
    private const Orientation DefaultOrientation = Orientation.Horizontal;

    /// <summary>
    /// 手動モードのデフォルト値を表します。
    /// </summary>
    private const Boolean DefaultEnabledManual = false;

    /// <summary>
    /// マニュアル操作のデフォルト値を表します。
    /// </summary>
    private const ManualEnables DefaultManualEnables = ManualEnables.All;

    /// <summary>
    /// カーソルの表示／非表示方法のデフォルト値を表します。
    /// </summary>
    private const CursorMode DefaultCursorMode = CursorMode.OnFocus;

    /// <summary>
    /// バッファ再描画要求フラグを示します。
    /// </summary>
    private Boolean _redrawBufferFlag;

    /// <summary>
    /// バッファサイズ変更要求フラグを示します。
    /// </summary>
    private Boolean _reSizeBufferFlag;

    /// <summary>
    /// バッファ用イメージを示します。
    /// </summary>
    private Bitmap _bufferImage;

    /// <summary>
    /// コントロールの方向を保持します。
    /// </summary>
    private Orientation _orientation;

    /// <summary>
    /// 方向が変更されたときに発生します。
    /// </summary>
    private EventHandler OrientationChangedEvent;

    /// <summary>
    /// フォーカスのあたっているアイテムを保持します。
    /// </summary>
    private FocusItem _focusItem;

    /// <summary>
    /// 手動操作モードを使用するかどうかを示す値を保持します。
    /// </summary>
    private Boolean _enabledManual;

    /// <summary>
    /// 手動操作モードの値が変更されたときに発生します。
    /// </summary>
    private EventHandler EnabledManualChangedEvent;

    /// <summary>
    /// マニュアル操作可能なものを保持します。
    /// </summary>
    private ManualEnables _manualEnables = ManualEnables.All;

    /// <summary>
    /// マニュアル操作可能なものの値が変更されたときに発生します。
    /// </summary>
    private EventHandler ManualEnablesChangedEvent;

    /// <summary>
    /// カーソル表示モードを保持します。
    /// </summary>
    private CursorMode _cursorMode;

    /// <summary>
    /// カーソル表示モードの値が変更されたときに発生します。
    /// </summary>
    private EventHandler CursorModeChangedEvent;

    /// <summary>
    /// カーソルが描画変更されているかどうかを示します。
    /// </summary>
    private Boolean _isCursorChaged;

    /// <summary>
    /// サイズ変更されているかどうかを示します。
    /// </summary>
    private Boolean _isResizeChaged;

    /// <summary>
    /// バッファ画像の再描画が開始される前に発生します。
    /// </summary>
    private EventHandler<BufferChangedEventArgs> BeginUpdateImageEvent;

    /// <summary>
    /// バッファ画像の再描画が終了した後に発生します。
    /// </summary>
    private EventHandler<BufferChangedEventArgs> EndUpdateImageEvent;

    #region 方向でのパンターの処理を委譲する為のクラス

    #region HorizontalPainter

    /// <summary>
    /// 方向が横の時のパンターです。
    /// </summary>
    private class HorizontalPainter : IOrientationPainter
    {
      #region IOrientationPainter メンバー

      /// <summary>
      /// With a horizontal time axis the value scale runs up and down, so the scale coordinate of a
      /// point is its Y and the time coordinate is its X.
      /// </summary>
      public int GetScalePoint(Point point)
      {
        return point.Y;
      }
      public int GetTimePoint(Point point)
      {
        return point.X;
      }
      /// <summary>
      /// Scroll values grow with the pixel offset from the start time: with minimum 0 an offset of
      /// 120 becomes 120. The maximum argument is not needed in this direction.
      /// </summary>
      public int GetScrollPosition(int scrollPos, int minimum, int maximum)
      {
        return minimum + scrollPos;
      }
      /// <summary>
      /// Start is the bar's Minimum and end is Maximum - LargeChange, the largest value the
      /// ScrollPosition getter reports.
      /// </summary>
      public int GetScrollToStart(ScrollBar scrollbar)
      {
        return scrollbar.Minimum;
      }
      public int GetScrollToEnd(ScrollBar scrollbar)
      {
        return (scrollbar.Maximum - scrollbar.LargeChange);
      }

      #endregion
    }

    #endregion

    #region VerticalPainter

    /// <summary>
    /// 方向が縦の時のパンターです。
    /// </summary>
    private class VerticalPainter : IOrientationPainter
    {
      #region IOrientationPainter メンバー

      /// <summary>
      /// With a vertical time axis the roles swap: X is the scale coordinate and Y is the time
      /// coordinate.
      /// </summary>
      public int GetScalePoint(Point point)
      {
        return point.X;
      }
      public int GetTimePoint(Point point)
      {
        return point.Y;
      }
      /// <summary>
      /// The direction is mirrored: with maximum 400 an offset of 120 becomes 280, so later times
      /// lie nearer the bar's Minimum.
      /// </summary>
      public int GetScrollPosition(int scrollPos, int minimum, int maximum)
      {
        return maximum - scrollPos;
      }
      /// <summary>
      /// Mirrors the horizontal painter: the start is Maximum - LargeChange and the end is Minimum.
      /// </summary>
      public int GetScrollToStart(ScrollBar scrollbar)
      {
        return (scrollbar.Maximum - scrollbar.LargeChange);
      }
      public int GetScrollToEnd(ScrollBar scrollbar)
      {
        return scrollbar.Minimum;
      }

      #endregion
    }

    #endregion

    /// <summary>
    /// 方向ごとのパンターを汎用的に処理するためのメソッドを提供するインターフェースです。
    /// </summary>
    private interface IOrientationPainter
    {
      /// <summary>
      /// Each member maps a client point or a scroll offset to the axis the current Orientation
      /// assigns; the OrientationPainter property picks the implementation on every call.
      /// </summary>
      int GetScalePoint(Point point);
      int GetTimePoint(Point point);
      int GetScrollPosition(int scrollPos, int minimum, int maximum);
      int GetScrollToStart(ScrollBar scrollbar);
      int GetScrollToEnd(ScrollBar scrollbar);
    }

    #region パンターを取得するフィールド

    /// <summary>
    /// 水平方向でのパンターを保持します。
    /// </summary>
    private readonly HorizontalPainter _horizontalPainter = new HorizontalPainter();

    /// <summary>
    /// 垂直方向でのパンターを保持します。
    /// </summary>
    private readonly VerticalPainter _verticalPainter = new VerticalPainter();

    #endregion

    #endregion

    #endregion

    #region KeepOuts Function

    /// <summary>
    /// トレンドグラフのプロットエリアを取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public PlotArea PlotArea { get; private set; }

    /// <summary>
    /// トレンドグラフの左右の軸尺の軸尺集合を取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public AxisScaleCollection AxisScales { get; private set; }

    /// <summary>
    /// トレンドグラフの時間軸を取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public AxisTime AxisTime { get; private set; }

    /// <summary>
    /// トレンドグラフの目盛り線を取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Rule Rule { get; private set; }

    /// <summary>
    /// トレンドグラフのデータ系列を取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SeriesCollection Series { get; private set; }

    /// <summary>
    /// トレンドグラフのカーソル集合を取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Cursors Cursors { get; private set; }

    /// <summary>
    /// トレンドグラフのメッセージを取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MessageCollection Messages { get; private set; }

    /// <summary>
    /// トレンドグラフのマーカーテキストを取得します。
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public MessageCollection MarkerText { get; private set; }

    /// <summary>
    /// トレンドグラフのスクリプト画像を取得します。
    /// </summary>
    [Browsable(false)]
    public ScriptMetaDataCollection ScriptImages { get; private set; }

    /// <summary>
    /// 現在内部でフォーカスの当たっているアイテムを取得、設定します。
    /// </summary>
    [Browsable(false)]
    public FocusItem FocusItem
    {
      // When no item is stored, each read returns a new empty item without keeping it, so two
      // reads need not return the same object.
      get { return _focusItem ?? FocusItem.CreateEmpty(this); }
      protected internal set
      {
        // The control owns the assigned item: the old one is disposed before the new one is
        // stored, so assigning the instance already held disposes it.
        if (_focusItem != null)
        {
          _focusItem.Dispose();
        }
        _focusItem = value;
        // Invalidate is needed because the focus item is painted over the buffer bitmap in
        // OnPaint, not into the bitmap.
        Invalidate();
      }
    }

    #endregion

    #region Properties

    #region Orientation

    /// <summary>
    /// 時間軸の方向を取得、設定します。
    /// </summary>
    [DefaultValue(DefaultOrientation)]
    public virtual Orientation Orientation
    {
      get { return _orientation; }
      set
      {
        // Enum.IsDefined rejects cast values outside Horizontal and Vertical before any state
        // changes, which keeps OrientationPainter's default branch from being reached through this
        // setter.
        if (!Enum.IsDefined(value.GetType(), value))
        {
          throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
        }
        // Assigning the current value again raises no event and causes no relayout.
        if (_orientation != value)
        {
          _orientation = value;
          OnOrientationChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// 方向が変更されたときに発生します。
    /// </summary>
    public event EventHandler OrientationChanged { add { OrientationChangedEvent += value; } remove { OrientationChangedEvent -= value; } }

    /// <summary>
    /// <see cref="OrientationChanged"/> イベントを発生させます。
    /// </summary>
    /// <param name="e"><see cref="OrientationChanged"/> イベントのデータを格納しています。</param>
    protected virtual void OnOrientationChanged(EventArgs e)
    {
      // Handlers run before ReDraw, so they see the new Orientation while the bounds of all parts
      // still belong to the old layout.
      if (OrientationChangedEvent != null)
      {
        OrientationChangedEvent(this, e);
      }

      ReDraw();
    }

    #endregion

    #region OrientationPainter

    /// <summary>
    /// 方向毎のパンターを取得します。
    /// </summary>
    IOrientationPainter OrientationPainter
    {
      get
      {
        // Evaluated on every access, so a change of Orientation takes effect at the next call
        // without caching.
        switch (this.Orientation)
        {
          case Orientation.Horizontal:
            return _horizontalPainter;
          case Orientation.Vertical:
            return _verticalPainter;
          default:
            // Reached only for a value that is neither Horizontal nor Vertical.
            throw new NotSupportedException(Resources.Shared_NotSupportedOrientation);
        }
      }
    }

    #endregion

    /// <summary>
    /// トレンドグラフ上の描画領域を取得します。
    /// </summary>
    protected Rectangle CanvasArea
    {
      get
      {
        // The client rectangle is narrowed by one pixel on the right and bottom, because a GDI+
        // outline drawn with a given width and height covers one extra pixel in each direction;
        // e.g. a 300x200 client gives 299x199.
        var bounds = ClientRectangle;
        bounds.Width -= 1;
        bounds.Height -= 1;
        return bounds;
      }
    }

    #region EnabledManual

    /// <summary>
    ///  手動操作モードを使うかどうかを示す値を取得、設定します。
    /// </summary>
    [DefaultValue(DefaultEnabledManual)]
    public Boolean EnabledManual
    {
      get { return _enabledManual; }
      set
      {
        // Only the event is raised; input handlers and OnPaint read the flag on each call, so no
        // redraw is requested here.
        if (_enabledManual != value)
        {
          _enabledManual = value;
          OnEnabledManualChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// 手動操作モードの値が変更されたときに発生します。
    /// </summary>
    public event EventHandler EnabledManualChanged { add { EnabledManualChangedEvent += value; } remove { EnabledManualChangedEvent -= value; } }

    /// <summary>
    /// <see cref="EnabledManualChanged"/> イベントを発生させます。
    /// </summary>
    /// <param name="e"><see cref="EnabledManualChanged"/> イベントのデータを格納しています。</param>
    protected virtual void OnEnabledManualChanged(EventArgs e)
    {
      if (EnabledManualChangedEvent != null)
      {
        EnabledManualChangedEvent(this, e);
      }
    }

    #endregion

    #region ManualEnables

    /// <summary>
    ///  マニュアル操作可能なものを取得、設定します。
    /// </summary>
    [DefaultValue(DefaultManualEnables)]
    public ManualEnables ManualEnables
    {
      get { return _manualEnables; }
      set
      {
        // Unlike Orientation and CursorMode, no Enum.IsDefined check is made, which lets flag
        // combinations tested with HasFlag through.
        if (_manualEnables != value)
        {
          _manualEnables = value;
          OnManualEnablesChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// マニュアル操作可能なものの値が変更されたときに発生します。
    /// </summary>
    public event EventHandler ManualEnablesChanged { add { ManualEnablesChangedEvent += value; } remove { ManualEnablesChangedEvent -= value; } }

    /// <summary>
    /// <see cref="ManualEnablesChanged"/> イベントを発生させます。
    /// </summary>
    /// <param name="e"><see cref="ManualEnablesChanged"/> イベントのデータを格納しています。</param>
    protected virtual void OnManualEnablesChanged(EventArgs e)
    {
      if (ManualEnablesChangedEvent != null)
      {
        ManualEnablesChangedEvent(this, e);
      }
    }

    #endregion

    #region CursorMode

    /// <summary>
    ///  カーソルの表示／非表示方法を取得、設定します。
    /// </summary>
    [DefaultValue(DefaultCursorMode)]
    public CursorMode CursorMode
    {
      get { return _cursorMode; }
      set
      {
        // Undefined CursorMode values are rejected the same way as in Orientation.
        if (!Enum.IsDefined(value.GetType(), value))
        {
          throw new InvalidEnumArgumentException("value", (int)value, value.GetType());
        }
        if (_cursorMode != value)
        {
          _cursorMode = value;
          OnCursorModeChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// カーソル表示モードの値が変更されたときに発生します。
    /// </summary>
    public event EventHandler CursorModeChanged { add { CursorModeChangedEvent += value; } remove { CursorModeChangedEvent -= value; } }

    /// <summary>
    /// <see cref="CursorModeChanged"/> イベントを発生させます。
    /// </summary>
    /// <param name="e"><see cref="CursorModeChanged"/> イベントのデータを格納しています。</param>
    protected virtual void OnCursorModeChanged(EventArgs e)
    {
      if (CursorModeChangedEvent != null)
      {
        CursorModeChangedEvent(this, e);
      }
    }

    #endregion

    #region ScrollLargeChange

    /// <summary>
    /// スクロールバーの大きな変更量を取得、設定します。
    /// </summary>
    public Int32 ScrollLargeChange
    {
      // Only the horizontal bar is read; the setter keeps both bars equal. SetScrolBarParam adds
      // LargeChange to Maximum, so the range stays stale until the next ReDraw.
      get { return this.hScrollBar1.LargeChange; }
      set
      {
        this.hScrollBar1.LargeChange = value;
        this.vScrollBar1.LargeChange = value;
      }
    }

    #endregion

    #region ScrollPosition

    /// <summary>
    /// スクロールバーの位置を取得、設定します。
    /// </summary>
    [Browsable(false)]
    public Int32 ScrollPosition
    {
      get
      {
        // The visible bar decides which scroll bar the position refers to; with none visible the
        // position is 0.
        ScrollBar scrollBar = GetActiveScrollBar();
        if (scrollBar != null)
        {
          // ScrollBar.Value can reach Maximum, so it is capped at Maximum - LargeChange; e.g.
          // Maximum 510 and LargeChange 10 with Value 505 reports 500.
          return Math.Min(scrollBar.Value, scrollBar.Maximum - scrollBar.LargeChange);
        }
        return 0;
      }
      set
      {
        // With no visible bar the assignment is dropped. Values outside Minimum..Maximum are
        // rejected by ScrollBar.Value with ArgumentOutOfRangeException, so callers bound them
        // first.
        ScrollBar scrollBar = GetActiveScrollBar();
        if (scrollBar != null)
        {
          scrollBar.Value = value;
        }
      }
    }

    #endregion

    #region ScrollMinimum

    /// <summary>
    /// スクロールバーの最小値を取得します。
    /// </summary>
    [Browsable(false)] 
    public Int32 ScrollMinimum
    {
      get
      {
        // Both getters fall back to 0 when no bar is visible, which makes ScrollTo and
        // ScrollToCenter work with an empty range.
        ScrollBar scrollBar = GetActiveScrollBar();
        if (scrollBar != null)
        {
          return scrollBar.Minimum;
        }
        return 0;
      }
    }


    #endregion

    #region ScrollMaximum

    /// <summary>
    /// スクロールバーの最大値を取得します。
    /// </summary>
    [Browsable(false)] 
    public Int32 ScrollMaximum
    {
      get
      {
        ScrollBar scrollBar = GetActiveScrollBar();
        if (scrollBar != null)
        {
          return scrollBar.Maximum;
        }
        return 0;
      }
    }


    #endregion

    #endregion

    #region Events

    #region BeginUpdateImage

    /// <summary>
    /// 表示画像の再描画が開始される前に発生します。
    /// </summary>
    public event EventHandler<BufferChangedEventArgs> BeginUpdateImage { add { BeginUpdateImageEvent += value; } remove { BeginUpdateImageEvent -= value; } }

    /// <summary>
    /// <see cref="BeginUpdateImage"/> イベントを発生させます。
    /// </summary>
    private void OnBeginUpdateImage()
    {
      if (BeginUpdateImageEvent != null)
      {
        // The argument is true only when neither a cursor change nor a resize has happened since
        // the last rebuild, so handlers can tell a plain data redraw from those two cases.
        BeginUpdateImageEvent(this, new BufferChangedEventArgs(!_isCursorChaged && !_isResizeChaged));
      }
    }

    #endregion

    #region EndUpdateImage

    /// <summary>
    /// 表示画像再描画が終了した後に発生します。
    /// </summary>
    public event EventHandler<BufferChangedEventArgs> EndUpdateImage { add { EndUpdateImageEvent += value; } remove { EndUpdateImageEvent -= value; } }

    /// <summary>
    /// <see cref="EndUpdateImage"/> イベントを発生させます。
    /// </summary>
    private void OnEndUpdateImage()
    {
      if (EndUpdateImageEvent != null)
      {
        EndUpdateImageEvent(this, new BufferChangedEventArgs(!_isCursorChaged && !_isResizeChaged));
      }
    }

    #endregion

    #endregion

    #region Constructors

    /// <summary>
    /// トレンドグラフを初期化するクラスの新しいインスタンスを初期化します。
    /// </summary>
    public TrendGraph()
    {
      // Must run first: the scroll bars it creates are used by the FocusItem setter's Invalidate,
      // by layout and by the Controls.Add calls below.
      InitializeComponent();
      DoubleBuffered = true;

      // Every part except PlotArea receives the graph, so each one can reach the graph's other
      // parts; the handlers below are attached only after all of them exist.
      PlotArea = new PlotArea();
      AxisScales = new AxisScaleCollection(this);
      AxisTime = new AxisTime(this);
      Rule = new Rule(this);
      Series = new SeriesCollection(this);
      Cursors = new Cursors(this);
      Messages = new MessageCollection(this);
      MarkerText = new MessageCollection(this);
      ScriptImages = new ScriptMetaDataCollection(this);
      // Goes through the setter; the field is still null, so nothing is disposed.
      FocusItem = FocusItem.CreateEmpty(this);

      InitializeEventHandler();

      // The scroll bars become child controls; they stay hidden until a layout method sets
      // Visible.
      Controls.Add(this.hScrollBar1);
      Controls.Add(this.vScrollBar1);
    }

    /// <summary>
    /// イベントハンドラーを登録します。
    /// </summary>
    private void InitializeEventHandler()
    {
      EventHandler<PropertyChangedEventArgs> H;
      // One handler serves all nine parts; it checks whether the sender is the Cursors collection
      // so the buffer events can report a cursor-only change.
      H = (sender, e) =>
      {
        //レイアウト処理
        if (sender is Cursors)
        {
          // Cleared again in ApplyBufferUpdate after EndUpdateImage.
          _isCursorChaged = true;
        }

        // Only properties marked as affecting layout trigger LayoutTrend; every change, layout or
        // not, schedules a bitmap rebuild.
        if (e.IsLayoutProp)
        {
          LayoutTrend();
        }
        UpdateBufferImage();
      };

      this.PlotArea.PropertyChanged += H;
      this.AxisScales.PropertyChanged += H;
      this.AxisTime.PropertyChanged += H;
      this.Rule.PropertyChanged += H;
      this.Series.PropertyChanged += H;
      this.Cursors.PropertyChanged += H;
      this.Messages.PropertyChanged += H;
      this.MarkerText.PropertyChanged += H;
      this.ScriptImages.PropertyChanged += H;

      // Adding or removing an axis changes the space left for the plot area, so it needs the full
      // ReDraw; the other collections only change what is drawn and just schedule a rebuild.
      this.AxisScales.CollectionChanged += (sender, e) => ReDraw();
      this.Series.CollectionChanged += (sender, e) => UpdateBufferImage();
      this.Cursors.CollectionChanged += (sender, e) => UpdateBufferImage();
      this.Messages.CollectionChanged += (sender, e) => UpdateBufferImage();
      this.MarkerText.CollectionChanged += (sender, e) => UpdateBufferImage();
      this.ScriptImages.CollectionChanged += (sender, e) => UpdateBufferImage();
      // A new axis type or scroll span changes the scroll range, and ReDraw is the path that calls
      // SetScrolBarParam.
      this.AxisTime.AxisTypeChanged += (sender, e) => ReDraw();
      this.AxisTime.ScrollSpanChanged += (sender, e) => ReDraw();
    }

    #endregion

    #region Layout

    /// <summary>
    /// コントロールのレイアウトを行います。
    /// </summary>
    internal void LayoutTrend() { LayoutTrend(CanvasArea); }

    /// <summary>
    /// コントロールのレイアウトを行います。
    /// </summary>
    internal void LayoutTrend(Rectangle bounds)
    {
      // There is no default case, so an undefined Orientation leaves every bound unchanged.
      switch (this.Orientation)
      {
        case Orientation.Horizontal:
          LayoutTrendHorizontal(bounds);
          break;
        case Orientation.Vertical:
          LayoutTrendVertical(bounds);
          break;
      }
    }

    /// <summary>
    /// 横方向でトレンドグラフコントロールのレイアウトを行います。
    /// </summary>
    /// <param name="bounds"></param>
    protected virtual void LayoutTrendHorizontal(Rectangle bounds)
    {
      // Only the horizontal bar can show in this direction, and only when the time axis asks for
      // it.
      this.hScrollBar1.Visible = this.AxisTime.ShowScrollBar;
      this.vScrollBar1.Visible = false;

      // Axes are split into enabled and disabled lists; the loop below can move enabled axes to
      // the disabled one.
      var enableAxesList = AxisScales.Where(r => r.Enabled).ToList();
      var hideAxesList = AxisScales.Where(r => !r.Enabled).ToList();

      // Enabled axes are dropped from the end until their widths fit; e.g. width 300 and axes 120,
      // 100, 90 sum to 310, so the 90 axis is hidden and 220 stops the loop. The Count check ends
      // it once the list is empty.
      while (enableAxesList.Sum(r => r.Width) >= bounds.Width && enableAxesList.Count > 0)
      {
        var removeAxis = enableAxesList.Last();
        removeAxis.SetBounds(Rectangle.Empty, false);
        enableAxesList.Remove(removeAxis);
        hideAxesList.Add(removeAxis);
      }

      // These queries are lazy and read enableAxesList after the loop, so they see only the axes
      // that fit.
      var topAxesList = enableAxesList.Where(r => r.Direction == AxisDirection.TopOrLeft);
      var bottomAxesList = enableAxesList.Where(r => r.Direction == AxisDirection.BottomOrRight);

      // Each axis adds one pixel for the gap between neighbours.
      var topAxesWidth = topAxesList.Sum(r => r.Width + 1);
      var bottomAxesWidth = bottomAxesList.Sum(r => r.Width + 1);

      //描画矩形のレイアウトを決定する
      var defaultHeight = bounds.Height - this.AxisTime.Width - 1;
      // The scroll bar takes its height from the space of the plot area and the axes.
      if (this.hScrollBar1.Visible)
      {
        defaultHeight -= this.hScrollBar1.Height;
      }
      int left = bounds.Left;

      // Reverse places the last TopOrLeft axis at the far left, so the first one in the collection
      // sits next to the plot area.
      foreach (var axis in topAxesList.Reverse())
      {
        var newBounds = new Rectangle(left, bounds.Top, axis.Width, defaultHeight);
        axis.SetBounds(newBounds, true);
        left += axis.Width + 1;
      }

      // The plot area gets what is left; e.g. width 500 with one 50 axis on each side gives 500 -
      // (51 + 51) = 398.
      var remainWidth = bounds.Width - (topAxesWidth + bottomAxesWidth);
      var newPlotAreaBounds = new Rectangle(left, bounds.Top, remainWidth, defaultHeight);
      this.PlotArea.SetBounds(newPlotAreaBounds);
      left += remainWidth + 1;

      // BottomOrRight axes follow the plot area to its right in collection order.
      foreach (var axis in bottomAxesList)
      {
        var newBounds = new Rectangle(left, bounds.Top, axis.Width, defaultHeight);
        axis.SetBounds(newBounds, true);
        left += axis.Width + 1;
      }

      // Disabled and overflowing axes still get bounds at x 0 with the full height, but the false
      // argument marks them as not shown.
      foreach (var axis in hideAxesList)
      {
        var newBounds = new Rectangle(0, bounds.Top, axis.Width, defaultHeight);
        axis.SetBounds(newBounds, false);
      }

      // The time axis spans exactly the plot area's width, one pixel below its bottom edge.
      var timeAxisBounds = new Rectangle(newPlotAreaBounds.Left, newPlotAreaBounds.Bottom + 1, newPlotAreaBounds.Width, this.AxisTime.Width);
      this.AxisTime.SetBounds(timeAxisBounds);

      if (this.hScrollBar1.Visible)
      {
        // The scroll bar goes one pixel below the time axis with the same left edge and width.
        this.hScrollBar1.SetBounds(timeAxisBounds.Left, timeAxisBounds.Bottom + 1, timeAxisBounds.Width, hScrolbarHeight);
      }
    }

    /// <summary>
    /// 縦方向でトレンドグラフコントロールのレイアウトを行います。
    /// </summary>
    /// <param name="bounds"></param>
    protected virtual void LayoutTrendVertical(Rectangle bounds)
    {
      // Only the vertical bar can show in this direction.
      this.hScrollBar1.Visible = false;
      this.vScrollBar1.Visible = this.AxisTime.ShowScrollBar;

      var enableAxesList = AxisScales.Where(r => r.Enabled).ToList();
      var hideAxesList = AxisScales.Where(r => !r.Enabled).ToList();

      // Axes are stacked top to bottom here, so their Width acts as a height and the sum is tested
      // against bounds.Height.
      while (enableAxesList.Sum(r => r.Width) >= bounds.Height && enableAxesList.Count > 0)
      {
        var removeAxis = enableAxesList.Last();
        removeAxis.SetBounds(Rectangle.Empty, false);
        enableAxesList.Remove(removeAxis);
        hideAxesList.Add(removeAxis);
      }

      var topAxesList = enableAxesList.Where(r => r.Direction == AxisDirection.TopOrLeft);
      var bottomAxesList = enableAxesList.Where(r => r.Direction == AxisDirection.BottomOrRight);

      var topAxesWidth = topAxesList.Sum(r => r.Width + 1);
      var bottomAxesWidth = bottomAxesList.Sum(r => r.Width + 1);

      //描画矩形のレイアウトを決定する
      int defaultWidth = bounds.Width - this.AxisTime.Width - 1;
      // The time axis, its one-pixel gap and, when visible, the scroll bar take the left strip, so
      // axes and plot area start to the right of it.
      int left = bounds.Left + this.AxisTime.Width + 1;
      if (this.vScrollBar1.Visible)
      {
        left += this.vScrollBar1.Width;
        defaultWidth -= this.vScrollBar1.Width;
      }
      int top = bounds.Top;
      // Same ordering as the horizontal case: the first TopOrLeft axis ends up directly above the
      // plot area.
      foreach (var axis in topAxesList.Reverse())
      {
        var newBounds = new Rectangle(left, top, defaultWidth, axis.Width);
        axis.SetBounds(newBounds, true);
        top += axis.Width + 1;
      }

      // The plot area height is what the axes leave, counting one gap pixel per axis.
      var remainHeight = bounds.Height - (topAxesWidth + bottomAxesWidth);
      var newPlotAreaBounds = new Rectangle(left, top, defaultWidth, remainHeight);
      this.PlotArea.SetBounds(newPlotAreaBounds);
      if (this.vScrollBar1.Visible)
      {
        // The scroll bar sits at the left edge and covers exactly the plot area's vertical span.
        this.vScrollBar1.SetBounds(bounds.Left, top, vScrolbarWidth, remainHeight);
      }
      top += remainHeight + 1;

      foreach (var axis in bottomAxesList)
      {
        var newBounds = new Rectangle(left, top, defaultWidth, axis.Width);
        axis.SetBounds(newBounds, true);
        top += axis.Width + 1;
      }

      foreach (var axis in hideAxesList)
      {
        // Hidden axes get bounds at y 0 with the common width and are marked as not shown.
        var newBounds = new Rectangle(left, 0, defaultWidth, axis.Width);
        axis.SetBounds(newBounds, false);
      }

      // The time axis runs beside the plot area over its full height, shifted right past the
      // scroll bar when the bar is visible.
      var timeAxisBounds = new Rectangle(bounds.Left, newPlotAreaBounds.Top, this.AxisTime.Width, newPlotAreaBounds.Height);
      if (this.vScrollBar1.Visible)
      {
        timeAxisBounds.X += this.vScrollBar1.Width;
      }
      this.AxisTime.SetBounds(timeAxisBounds);
    }

    /// <summary>
    /// 可視状態のスクロールバーを取得します。
    /// </summary>
    /// <returns></returns>
    private ScrollBar GetActiveScrollBar()
    {
      // The horizontal bar is checked first; the layout methods never show both. Control.Visible
      // also reads false while the graph itself is not shown, and then all scroll members act as
      // if there is no bar.
      ScrollBar[] scrollBars = new ScrollBar[] { this.hScrollBar1, this.vScrollBar1 };
      return scrollBars.FirstOrDefault(r => r.Visible);
    }

    /// <summary>
    /// スクロールバーを再計算します。
    /// </summary>
    private void SetScrolBarParam()
    {
      // Nothing changes until a layout has shown a bar and ShowScrollBar is set.
      ScrollBar activeScrollBar = GetActiveScrollBar();
      if (activeScrollBar != null && AxisTime.ShowScrollBar)
      {
        // LargeChange is added because a scroll bar can only be dragged to Maximum - LargeChange +
        // 1; e.g. span 500 and LargeChange 10 give Minimum 0 and Maximum 510.
        var maximum = AxisTime.GetScrollSpan() + activeScrollBar.LargeChange;
        // Min and Max keep Minimum at or below Maximum even for a negative span: span -30 with
        // LargeChange 10 gives Minimum -20 and Maximum 0.
        activeScrollBar.Minimum = Math.Min(0, maximum);
        activeScrollBar.Maximum = Math.Max(0, maximum);
      }
    }

    /// <summary>
    /// 時刻軸を先頭へスクロールします。
    /// </summary>
    public void ScrollToStart()
    {
      // Uses the painter, so the start is the bar's Minimum when horizontal and Maximum -
      // LargeChange when vertical.
      ScrollBar scr = GetActiveScrollBar();
      if (scr != null)
      {
        this.ScrollPosition = OrientationPainter.GetScrollToStart(scr);
      }
    }

    /// <summary>
    /// 時刻軸を末尾へスクロールします。
    /// </summary>
    public void ScrollToEnd()
    {
      // The mirror of ScrollToStart for the end of the time span.
      ScrollBar scr = GetActiveScrollBar();
      if (scr != null)
      {
        this.ScrollPosition = OrientationPainter.GetScrollToEnd(scr);
      }
    }

    /// <summary>
    /// 指定した時刻が時刻軸の表示の左端になるようにスクロールします。
    /// </summary>
    /// <param name="time">スクロール対象の時刻</param>
    public void ScrollTo(DateTime time)
    {
      ScrollBar scr = GetActiveScrollBar();
      if (scr != null)
      {
        // Pixel positions of the axis start and of the target time are rounded, and their
        // difference is the scroll offset.
        var startXPoint = (int)Math.Round(this.AxisTime.GetPoint(AxisTime.StartTime));
        var xPoint = (int)Math.Round(this.AxisTime.GetPoint(time));
        // E.g. horizontal, start at 0 px, the time at 300 px and Minimum 0 give 300; vertically
        // with Maximum 510 and LargeChange 10 the same offset gives 500 - 300 = 200.
        var scroll = OrientationPainter.GetScrollPosition(xPoint - startXPoint, this.ScrollMinimum, this.ScrollMaximum - this.ScrollLargeChange);
        // RoundingRange gets the bar's Minimum and Maximum before the value is assigned, since the
        // setter passes it straight to ScrollBar.Value.
        this.ScrollPosition = scroll.RoundingRange(this.ScrollMinimum, this.ScrollMaximum);
      }
    }

    /// <summary>
    /// 指定した時刻が時刻軸の表示の中央になるようにスクロールします。
    /// </summary>
    /// <param name="time">スクロール対象の時刻。</param>
    public void ScrollToCenter(DateTime time)
    {
      ScrollBar scr = GetActiveScrollBar();
      if (scr != null)
      {
        // The distance from the start to the visible end gives the width of the view, and half of
        // it is subtracted so the time lands in the middle.
        var startDt = AxisTime.StartTime;
        var endDt = AxisTime.GetDisplayEnd();
        var startXPoint = (int)Math.Round(this.AxisTime.GetPoint(startDt));
        var xPoint = (int)Math.Round(this.AxisTime.GetPoint(time));
        var endPoint = (int)Math.Round(this.AxisTime.GetPoint(endDt));
        // E.g. start 0 px, visible end 400 px and the time at 1000 px give an offset of 1000 - 200
        // = 800 before the painter maps it.
        var scroll = OrientationPainter.GetScrollPosition(xPoint - startXPoint - (endPoint - startXPoint) / 2, this.ScrollMinimum, this.ScrollMaximum - this.ScrollLargeChange);
        this.ScrollPosition = scroll.RoundingRange(this.ScrollMinimum, this.ScrollMaximum);
      }
    }

    #endregion

    #region Draw

    /// <summary>
    /// バッファ画像の更新を要求します。
    /// </summary>
    private void UpdateBufferImage()
    {
      // Only flags and invalidates; the bitmap is rebuilt in OnPaint, so several changes before
      // one paint lead to a single Draw.
      _redrawBufferFlag = true;
      Invalidate();
    }

    /// <summary>
    /// バッファ画像の更新とサイズ更新を要求します。
    /// </summary>
    private void UpdateBufferSize()
    {
      // Besides the redraw, the bitmap must be recreated at the new size, and the resize flag
      // changes the buffer event argument.
      _redrawBufferFlag = true;
      _reSizeBufferFlag = true;
      _isResizeChaged = true;
      Invalidate();
    }

    /// <summary>
    /// トレンドグラフコントロールの描画を更新します。
    /// </summary>
    internal void ApplyBufferUpdate()
    {
      // The bitmap covers the whole control, including the area under the scroll bars, not only
      // CanvasArea.
      ApplyBufferUpdate(this.Width, this.Height);
    }

    /// <summary>
    /// トレンドグラフコントロールの描画を更新します。
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    void ApplyBufferUpdate(int width, int height)
    {
      // A missing bitmap is recreated even without a resize request, which covers the first paint
      // and a previous zero size.
      if (_reSizeBufferFlag || _bufferImage == null)
      {
        if (_bufferImage != null)
        {
          _bufferImage.Dispose();
          _bufferImage = null;
        }


        // A zero or negative size leaves no bitmap; the resize flag is still cleared, and the null
        // check above brings creation back on a later paint.
        if (width > 0 && height > 0)
        {
          _bufferImage = new Bitmap(width, height);
        }
        _reSizeBufferFlag = false;
      }

      // Without a bitmap the redraw flag stays set, so the pending drawing happens as soon as a
      // bitmap exists.
      if (_redrawBufferFlag && _bufferImage != null)
      {
        OnBeginUpdateImage();

        using (var gr = Graphics.FromImage(_bufferImage))
        {
          // Clearing to Color.Empty removes the previous frame before every layer is drawn again.
          gr.Clear(Color.Empty);
          Draw(gr);
        }

        _redrawBufferFlag = false;

        // The change flags are cleared only after EndUpdateImage, so both events carry the same
        // argument for one rebuild.
        OnEndUpdateImage();
        _isResizeChaged = false;
        _isCursorChaged = false;
      }
    }

    /// <summary>
    /// コントールの描画をサイズ計算を含めて更新（再生成）します。
    /// </summary>
    public void ReDraw()
    {
      //レイアウト計算
      LayoutTrend();
      //スクロールバーのパラメータ再設定
      SetScrolBarParam();
      //画像の更新と描画
      UpdateBufferImage();
    }

    /// <summary>
    /// コントロールを描画するときには以下の順番で描画する
    /// 描画順
    /// ① 目盛りを描画する
    /// ② 時間軸を描画する
    /// ③ 描画領域を描画する
    /// ④ 目盛線を描画する
    /// ⑤ データ系列を描画する
    /// ⑥ メッセージを描画する
    /// ⑦ マーカーテキストを描画する
    /// ⑧ スクリプト画像を描画する
    /// ⑨ カーソルを描画する
    /// </summary>
    internal void Draw(Graphics g)
    {
      // Layers are drawn in order and later ones paint over earlier ones; the offset is computed
      // once so every time-based layer shifts by the same amount.
      this.AxisScales.Draw(g);
      int offset = this.AxisTime.CalcOffset();
      this.AxisTime.Draw(g, offset);
      this.PlotArea.Draw(g);
      this.Rule.Draw(g, offset);
      this.Series.Draw(g, offset);
      this.Messages.Draw(g, offset);
      this.MarkerText.Draw(g, offset);
      this.ScriptImages.Draw(g, offset);
      this.Cursors.Draw(g, offset);
    }

    #endregion

    #region Method

    /// <summary>
    /// 指定した点の縦横の座標位置から目盛り座標の位置を取得します。
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public int GetScalePoint(Point point)
    {
      // Delegates to the painter, so callers get Y when horizontal and X when vertical.
      return OrientationPainter.GetScalePoint(point);
    }

    /// <summary>
    /// 指定した点の縦横の座標位置から時刻座標の位置を取得します。
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public int GetTimePoint(Point point)
    {
      // Delegates to the painter, so callers get X when horizontal and Y when vertical.
      return OrientationPainter.GetTimePoint(point);
    }

    /// <summary>
    /// トレンドグラフに表示している画像の左端の時刻を取得します。
    /// </summary>
    /// <returns></returns>
    public DateTime GetDisplayStart()
    {
      // Adds the axis's current offset time to StartTime, so the result follows the scroll
      // position.
      return this.AxisTime.StartTime + AxisTime.GetOffsetTime();
    }

    /// <summary>
    /// トレンドグラフに表示している画像の右端の時刻を取得します。
    /// </summary>
    /// <returns></returns>
    public DateTime GetDisplayEnd()
    {
      // Adds the same offset to the axis's own display end.
      return this.AxisTime.GetDisplayEnd() + AxisTime.GetOffsetTime();
    }

    /// <summary>
    /// 指定した点に当たるアイテムを全て取得します。
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public IEnumerable<HitInfo> HitTest(Point point)
    {
      // OrderByDescending is a stable sort, so hits with equal priority keep HitTestBase's order:
      // axes, time axis, plot area, cursors, messages, marker texts.
      return HitTestBase(point).OrderByDescending(r => r.Elements.GetFocusPriority());
    }

    /// <summary>
    /// 指定した点に当たるアイテムを全て取得します。
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    IEnumerable<HitInfo> HitTestBase(Point point)
    {
      //目盛りのHitTestを行う
      //左右
      foreach (AxisScale scale in AxisScales)
      {
        // Hidden axes still hold bounds from layout, so they are skipped explicitly.
        if (scale.Enabled)
        {
          if (scale.GetBounds().Contains(point))
          {
            yield return new HitInfo(point, HitInfo.HitElements.AxisScale, scale);
          }
        }
      }

      //時刻軸
      if (this.AxisTime.GetBounds().Contains(point))
      {
        yield return new HitInfo(point, HitInfo.HitElements.AxisTime, this.AxisTime);
      }

      //グラフの描画領域を示すRectangleを取得する。
      if (this.PlotArea.GetBounds().Contains(point))
      {
        yield return new HitInfo(point, HitInfo.HitElements.PlotArea, this.PlotArea);
      }

      //カーソルのHitTestを行う
      foreach (var cursor in Cursors)
      {
        // Cursors without a time are not hit; the 3 by 3 size gives some tolerance around the
        // cursor.
        if (cursor.Time != null && cursor.Contains(point, new Size(3, 3)))
        {
          yield return new HitInfo(point, HitInfo.HitElements.Cursor, cursor);
        }
      }

      //メッセージのHitTestを行う
      foreach (var message in Messages)
      {
        if (message.Contans(point))
        {
          yield return new HitInfo(point, HitInfo.HitElements.Message, message);
        }
      }

      //マーカーテキストのHitTestを行う
      foreach (var message in MarkerText)
      {
        if (message.Contans(point))
        {
          yield return new HitInfo(point, HitInfo.HitElements.MarkerText, message);
        }
      }
    }

    /// <summary>
    /// 指定した場所に貼り付けます。
    /// </summary>
    /// <param name="location"></param>
    internal void PasteMessage(Point location)
    {
      // The clipboard content is cloned, so each paste adds an independent message and the
      // clipboard item can be pasted again; anything other than MessageInfo is ignored.
      var message = LocalClipboard.CoppyBuffer as MessageInfo;
      if (message != null)
      {
        // The clone is added to Messages before SetLocation is called.
        var cloneItem = message.CreateClone();
        Messages.Add(cloneItem);
        cloneItem.SetLocation(location);
      }
    }

    /// <summary>
    /// Replacing the item through the setter disposes the current focus item.
    /// </summary>
    public void LeaveFocus()
    {
      this.FocusItem = FocusItem.CreateEmpty(this);
    }

    /// <summary>
    /// Landscape is preselected for a horizontal graph and portrait otherwise; AllowOrientation is
    /// false so the paper orientation follows the graph.
    /// </summary>
    public void Print(PrintInfo printInfo)
    {
      using (var printDocument = new TrendPrintDocument(this, printInfo))
      {
        using (var printOperationDialog = new NorroRio.Controls.PrintOperationDialog())
        {
          printOperationDialog.Document = printDocument;
          printOperationDialog.SetLandscape(this.Orientation == System.Windows.Forms.Orientation.Horizontal);
          printOperationDialog.AllowOrientation = false;
          printOperationDialog.ShowDialog(this);
        }
      }
    }
    #endregion

    #region Base Override

    /// <summary>
    /// 指定したキーが入力キーかどうかを指定します。
    /// </summary>
    /// <param name="keyData"></param>
    /// <returns></returns>
    protected override bool IsInputKey(Keys keyData)
    {
      // The KeyCode mask ignores modifiers, so Shift+Left counts too; returning true makes arrow
      // keys reach OnKeyDown instead of moving focus, but only in manual mode.
      if (this.EnabledManual && new[] { Keys.Up, Keys.Down, Keys.Left, Keys.Right }.Contains(keyData & Keys.KeyCode))
      {
        return true;
      }
      else
      {
        return base.IsInputKey(keyData);
      }
    }

    /// <summary>
    /// コントロールが作成されたときに発生します。
    /// </summary>
    protected override void OnCreateControl()
    {
      // The scroll range is set before the first layout here; ReDraw and OnResize run them in the
      // opposite order.
      base.OnCreateControl();
      SetScrolBarParam();
      LayoutTrend();
    }

    /// <summary>
    /// サイズ変更されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnResize(EventArgs e)
    {
      // Layout is redone first so the parts have their new bounds before the bitmap is recreated
      // at the new size.
      base.OnResize(e);

      LayoutTrend();

      UpdateBufferSize();
    }

    /// <summary>
    /// フォーカスを失ったときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLeave(EventArgs e)
    {
      base.OnLeave(e);
      LeaveFocus();
    }

    /// <summary>
    /// コントロールの描画をするときに発生します。
    /// </summary>
    /// <param name="pe"></param>
    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);

      try
      {
        // Any pending resize or redraw is applied before copying, so the screen always shows an
        // up-to-date bitmap.
        ApplyBufferUpdate();

        if (_bufferImage != null)
        {
          pe.Graphics.DrawImage(_bufferImage, 0, 0, _bufferImage.Width, _bufferImage.Height);
        }

        //マニュアル操作が有効な場合は前景で作成した部分を描画
        if (EnabledManual)
        {
          // The focus item draws over the bitmap, for example selection marks, and is redrawn on
          // each paint.
          this.FocusItem.Paint(pe);
        }
      }
      catch (Exception ex)
      {
        // Exceptions during painting are logged and rethrown unchanged.
        NorroRio.Log.TraceLog.TraceError(ex);
        throw;
      }
    }

    /// <summary>
    /// キーが離されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      //マニュアル操作の場合は前景にコントロールが当たっているので、前景にキーアップ状態を伝播します。
      if (EnabledManual)
      {
        // Key-up is forwarded only in manual mode, matching OnKeyDown.
        this.FocusItem.KeyUp(e);
      }
    }
    /// <summary>
    /// キーが押されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (EnabledManual)
      {
        // The focus item sees the key first; paste is handled only if it leaves e.Handled false.
        this.FocusItem.KeyDown(e);
        if (!e.Handled)
        {
          // 貼り付けも可能にする
          if (e.KeyData == (Keys.V | Keys.Control) ||
              e.KeyData == (Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift))
          {
            // The paste position uses the plot area's content bounds and the current mouse
            // position converted to client coordinates.
            var plotArea = PlotArea.GetContaintsBounds();

            // マウスの位置を取得し、プロット領域内ならマウスの位置に貼り付けます。
            var p = PointToClient(MousePosition);
            if (plotArea.Contains(p))
            {
              PasteMessage(p);
            }
            else
            {
              // プロット領域外ならプロット領域の左上から15, 15の位置に貼り付け
              var point = plotArea.Location;
              // Outside the plot area the message goes 15 pixels right and down from its top-left
              // corner, so it is still placed inside the plot area.
              point.Offset(15, 15);
              PasteMessage(point);
            }
          }
        }
      }
    }

    /// <summary>
    /// マウスボタンが離されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      //マニュアル操作の場合は前景にコントロールが当たっているので、前景にマウスアップ状態を伝播します。
      if (EnabledManual)
      {
        this.FocusItem.MouseUp(e);
      }
    }

    /// <summary>
    /// マウスボタンが押されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Taking focus here makes later key input, including arrows and paste, go to this control.
      Focus();

      if (EnabledManual)
      {
        if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
        {
          // Only hits that ManualEnables allows to take focus are considered, and the first one is
          // the highest priority from HitTest.
          HitInfo hitInfo = HitTest(e.Location).Where(r => this.ManualEnables.CanFocus(r.Elements)).FirstOrDefault();

          //ヒットしたのを有効化
          if (hitInfo != null)
          {
            //プロット領域の左クリックでカーソル位置を設定
            if (e.Button == System.Windows.Forms.MouseButtons.Left
              && CursorModeExtensions.CanSetPosition(this.CursorMode)
              && hitInfo != null && hitInfo.Elements == HitInfo.HitElements.PlotArea
              && ManualEnables.HasFlag(ManualEnables.Cursor))
            {
              //基準時間を取得する
              var cursorBaseTime = AxisTime.GetTimeOfClient(GetTimePoint(e.Location));

              //近い時間に丸めます。
              Cursors.CursorA.Time = Series.ToRoundingTime(cursorBaseTime);
              // Cursor B is cleared, so a new click always starts a single-cursor selection, and
              // focus moves to both cursors together.
              Cursors.CursorB.Time = null;
              this.FocusItem = new CursorFocus(this, Cursors.CursorA, Cursors.CursorB);
            }
            else
            {
              // Any other hit becomes the focus item through FromHitInfo, replacing and disposing
              // the previous one.
              this.FocusItem = FocusItem.FromHitInfo(this, hitInfo);
            }
          }
          else
          {
            // A click that hits nothing focusable drops the focus; other buttons, such as the
            // middle one, keep the current item. After this, MouseDown goes to whichever item is
            // now focused.
            LeaveFocus();
          }
        }

        //マニュアル操作の場合は前景にコントロールが当たっているので、前景にマウスダウン状態を伝播します。
        this.FocusItem.MouseDown(e);
      }
    }

    /// <summary>
    /// マウスが移動されたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      //マニュアル操作の場合は前景にコントロールが当たっているので、前景にマウス移動状態を伝播します。
      if (EnabledManual)
      {
        // Moves are forwarded only in manual mode, so a focus item can follow a drag started in
        // OnMouseDown.
        this.FocusItem.MouseMove(e);
      }
    }

    /// <summary>
    /// マウスのホイールが動いたときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);

      // Wheel scrolling is ignored while any mouse button is held.
      if (MouseButtons != MouseButtons.None)
      {
        return;   // マウスのいづれかのボタンが押されている場合は実行しない
      }
      
      ScrollBar scr = GetActiveScrollBar();
      if (scr != null)
      {
        // Each 120-unit notch moves one LargeChange, with up moving toward Minimum; e.g. Value 50,
        // Delta 120 and LargeChange 10 give 40. Integer division turns a Delta below 120 into no
        // movement.
        int val = scr.Value - (e.Delta / 120 * scr.LargeChange);
        // The upper bound Maximum - LargeChange + 1 is the largest value the bar itself lets a
        // user reach.
        scr.Value = val.RoundingRange(scr.Minimum, scr.Maximum - scr.LargeChange + 1);
      }
    }

    /// <summary>
    /// マウスのクリックイベントが発生したときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      // The focus item can keep the public MouseClick event from being raised.
      if (!this.FocusItem.CancelMouseClick)
      {
        base.OnMouseClick(e);
      }
    }

    /// <summary>
    /// クリックイベントが発生したときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClick(EventArgs e)
    {
      // Click can be suppressed for subscribers, but the focus item still receives it in manual
      // mode.
      if (!this.FocusItem.CancelClick)
      {
        base.OnClick(e);
      }
      if (EnabledManual)
      {
        this.FocusItem.Click(e);
      }
    }

    /// <summary>
    /// ダブルクリックイベントが発生したときに発生します。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnDoubleClick(EventArgs e)
    {
      // Same rule as OnClick: DoubleClick can be suppressed for subscribers while the focus item
      // still gets it.
      if (!this.FocusItem.CancelDoubleClick)
      {
        base.OnDoubleClick(e);
      }

      if (EnabledManual)
      {
        this.FocusItem.DoubleClick(e);
      }
    }


    /// <summary>
    /// Value プロパティの値が変更されたときに発生します。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ScrollBar_ValueChanged(object sender, EventArgs e)
    {
      // Both bars share this handler. Value changes on a hidden bar do not rebuild the bitmap;
      // only the visible one drives the offset.
      ScrollBar scrollbar = (ScrollBar)sender;
      // Visibleの時だけ再描画を開始
      if (scrollbar.Visible)
      {
        UpdateBufferImage();
      }
    }

    /// <summary>
    /// スクロールバーを操作した時に発生します。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
    {
      // Taking focus when a scroll bar is used keeps key input going to the graph.
      Focus();
    }

    /// <summary>
    /// 使用されているリソースを破棄します。
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(Boolean disposing)
    {
      // The bitmap and focus item below are disposed whether or not disposing is true; the
      // designer container only when it is.
      if (disposing && components != null)
      {
        components.Dispose();
      }

      if (_bufferImage != null)
      {
        _bufferImage.Dispose();
        _bufferImage = null;
      }

      if (_focusItem != null)
      {
        _focusItem.Dispose();
        _focusItem = null;
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Components

    #region Fields

    /// <summary>
    /// 必要なデザイナ変数
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// コントロールの横スクロールを操作する横スクロールバー
    /// </summary>
    private System.Windows.Forms.HScrollBar hScrollBar1;

    /// <summary>
    /// コントロールの縦スクロールを操作する縦スクロールバー
    /// </summary>
    private System.Windows.Forms.VScrollBar vScrollBar1;

    #endregion

    #region Private Methods

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。 
    /// このメソッドの内容をコード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
      this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
      this.SuspendLayout();
      // 
      // hScrollBar1
      // 
      this.hScrollBar1.Location = new System.Drawing.Point(0, 0);
      this.hScrollBar1.Name = "hScrollBar1";
      this.hScrollBar1.Size = new System.Drawing.Size(80, 17);
      this.hScrollBar1.TabIndex = 0;
      this.hScrollBar1.Visible = false;
      this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ScrollBar_Scroll);
      this.hScrollBar1.ValueChanged += new System.EventHandler(this.ScrollBar_ValueChanged);
      // 
      // vScrollBar1
      // 
      this.vScrollBar1.Location = new System.Drawing.Point(0, 0);
      this.vScrollBar1.Name = "vScrollBar1";
      this.vScrollBar1.Size = new System.Drawing.Size(17, 80);
      this.vScrollBar1.TabIndex = 0;
      this.vScrollBar1.Visible = false;
      this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ScrollBar_Scroll);
      this.vScrollBar1.ValueChanged += new System.EventHandler(this.ScrollBar_ValueChanged);
      this.ResumeLayout(false);

    }

    #endregion

    #endregion
  }
}
