/*
 * Shows and edits the data-recording settings of one entry group, and starts and stops a
 * DataMemoryWorker for it. The constructor builds the controls, subscribes to the worker's
 * StatusChanged and BeforeStart events, binds the combo box lists and then loads the group's
 * DataMemoryConfigRecord into the controls. Start first validates the file name and then passes
 * the group record to the worker. When the worker raises BeforeStart, the form copies every
 * control value back into the record and writes it. StatusChanged switches the enabled state of
 * the inputs and the status image on the UI thread. On closing, unsaved edits lead to a save
 * prompt, and once the form has closed the worker handlers are removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorroRio.Extensions;
using NorroRio.ProjectARC.Extentions;
using NorroRio.ProjectARC.License;
using NorroRio.ProjectARC.Recorder.Recording;

namespace NorroRio.ProjectARC.Recorder
{
  /// <summary>
  /// The form keeps no copy of the settings. It reads from and writes to the DataMemoryConfigRecord
  /// held by the group record passed to the constructor.
  /// </summary>
  public class DataMemoryConfigForm
    : Form
  {

    /// <summary>
    /// Serves as the source for the initial display and as the target of ReflectDataMemoryConfig.
    /// IsModified also compares the controls against it, so it must hold the last saved values.
    /// </summary>
    private EntryGroupConfigRecord _entryGroupConfigRecord;
    /// <summary>
    /// Subscribed to in the constructor and unsubscribed in DataMemoryConfigDialog_FormClosed. Its
    /// Status decides which controls can be edited.
    /// </summary>
    private readonly DataMemoryWorker _worker;

    /// <summary>
    /// Disposes the designer container, which owns the tooltip, before the base form releases its
    /// controls.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region コンポーネント デザイナで生成されたコード

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataMemoryConfigForm));
      this.memoryStartButton = new System.Windows.Forms.Button();
      this.memoryStopButton = new System.Windows.Forms.Button();
      this.directoryNameLabel = new System.Windows.Forms.Label();
      this.directoryNameTextBox = new System.Windows.Forms.TextBox();
      this.directoryReferenceButton = new System.Windows.Forms.Button();
      this.fileNameTextBox = new System.Windows.Forms.TextBox();
      this.fileNameLabel = new System.Windows.Forms.Label();
      this.intervalLabel = new System.Windows.Forms.Label();
      this.intervalValueComboBox = new System.Windows.Forms.ComboBox();
      this.intervalUnitComboBox = new System.Windows.Forms.ComboBox();
      this.memoryModeGroupBox = new System.Windows.Forms.GroupBox();
      this.endTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
      this.startTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
      this.label1 = new System.Windows.Forms.Label();
      this.endTimeLabel = new System.Windows.Forms.Label();
      this.startTimeLabel = new System.Windows.Forms.Label();
      this.setTimeRadioButton = new System.Windows.Forms.RadioButton();
      this.manualRadioButton = new System.Windows.Forms.RadioButton();
      this.statusPictureBox = new System.Windows.Forms.PictureBox();
      this.fileSplitGroupBox = new System.Windows.Forms.GroupBox();
      this.everydayDateTimePicker = new System.Windows.Forms.DateTimePicker();
      this.onceMonthDateTimePicker = new System.Windows.Forms.DateTimePicker();
      this.suffixComboBox = new System.Windows.Forms.ComboBox();
      this.suffixLabel = new System.Windows.Forms.Label();
      this.everydayRadioButton = new System.Windows.Forms.RadioButton();
      this.onceMonthRadioButton = new System.Windows.Forms.RadioButton();
      this.startRadioButton = new System.Windows.Forms.RadioButton();
      this.noneRadioButton = new System.Windows.Forms.RadioButton();
      this.memoryToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.memoryModeGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
      this.fileSplitGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // memoryStartButton
      // 
      this.memoryStartButton.Image = global::NorroRio.ProjectARC.Recorder.Properties.Resources.Play;
      resources.ApplyResources(this.memoryStartButton, "memoryStartButton");
      this.memoryStartButton.Name = "memoryStartButton";
      this.memoryToolTip.SetToolTip(this.memoryStartButton, resources.GetString("memoryStartButton.ToolTip"));
      this.memoryStartButton.UseVisualStyleBackColor = true;
      this.memoryStartButton.Click += new System.EventHandler(this.MemoryStartButton_Click);
      // 
      // memoryStopButton
      // 
      this.memoryStopButton.Image = global::NorroRio.ProjectARC.Recorder.Properties.Resources.Stop;
      resources.ApplyResources(this.memoryStopButton, "memoryStopButton");
      this.memoryStopButton.Name = "memoryStopButton";
      this.memoryToolTip.SetToolTip(this.memoryStopButton, resources.GetString("memoryStopButton.ToolTip"));
      this.memoryStopButton.UseVisualStyleBackColor = true;
      this.memoryStopButton.Click += new System.EventHandler(this.MemoryStopButton_Click);
      // 
      // directoryNameLabel
      // 
      resources.ApplyResources(this.directoryNameLabel, "directoryNameLabel");
      this.directoryNameLabel.Name = "directoryNameLabel";
      // 
      // directoryNameTextBox
      // 
      this.directoryNameTextBox.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.directoryNameTextBox, "directoryNameTextBox");
      this.directoryNameTextBox.Name = "directoryNameTextBox";
      this.directoryNameTextBox.ReadOnly = true;
      // 
      // directoryReferenceButton
      // 
      resources.ApplyResources(this.directoryReferenceButton, "directoryReferenceButton");
      this.directoryReferenceButton.Name = "directoryReferenceButton";
      this.directoryReferenceButton.UseVisualStyleBackColor = true;
      this.directoryReferenceButton.Click += new System.EventHandler(this.DirectoryReferenceButton_Click);
      // 
      // fileNameTextBox
      // 
      resources.ApplyResources(this.fileNameTextBox, "fileNameTextBox");
      this.fileNameTextBox.Name = "fileNameTextBox";
      // 
      // fileNameLabel
      // 
      resources.ApplyResources(this.fileNameLabel, "fileNameLabel");
      this.fileNameLabel.Name = "fileNameLabel";
      // 
      // intervalLabel
      // 
      resources.ApplyResources(this.intervalLabel, "intervalLabel");
      this.intervalLabel.Name = "intervalLabel";
      // 
      // intervalValueComboBox
      // 
      this.intervalValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.intervalValueComboBox.FormattingEnabled = true;
      resources.ApplyResources(this.intervalValueComboBox, "intervalValueComboBox");
      this.intervalValueComboBox.Name = "intervalValueComboBox";
      // 
      // intervalUnitComboBox
      // 
      this.intervalUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.intervalUnitComboBox.FormattingEnabled = true;
      resources.ApplyResources(this.intervalUnitComboBox, "intervalUnitComboBox");
      this.intervalUnitComboBox.Name = "intervalUnitComboBox";
      this.intervalUnitComboBox.SelectedValueChanged += new System.EventHandler(this.IntervalUnitComboBox_SelectedValueChanged);
      // 
      // memoryModeGroupBox
      // 
      resources.ApplyResources(this.memoryModeGroupBox, "memoryModeGroupBox");
      this.memoryModeGroupBox.Controls.Add(this.endTimeDateTimePicker);
      this.memoryModeGroupBox.Controls.Add(this.startTimeDateTimePicker);
      this.memoryModeGroupBox.Controls.Add(this.label1);
      this.memoryModeGroupBox.Controls.Add(this.endTimeLabel);
      this.memoryModeGroupBox.Controls.Add(this.startTimeLabel);
      this.memoryModeGroupBox.Controls.Add(this.setTimeRadioButton);
      this.memoryModeGroupBox.Controls.Add(this.manualRadioButton);
      this.memoryModeGroupBox.Name = "memoryModeGroupBox";
      this.memoryModeGroupBox.TabStop = false;
      // 
      // endTimeDateTimePicker
      // 
      resources.ApplyResources(this.endTimeDateTimePicker, "endTimeDateTimePicker");
      this.endTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.endTimeDateTimePicker.Name = "endTimeDateTimePicker";
      this.endTimeDateTimePicker.ShowUpDown = true;
      this.endTimeDateTimePicker.Validating += new System.ComponentModel.CancelEventHandler(this.DateTimePicker_Validating);
      // 
      // startTimeDateTimePicker
      // 
      resources.ApplyResources(this.startTimeDateTimePicker, "startTimeDateTimePicker");
      this.startTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.startTimeDateTimePicker.Name = "startTimeDateTimePicker";
      this.startTimeDateTimePicker.ShowUpDown = true;
      this.startTimeDateTimePicker.Validating += new System.ComponentModel.CancelEventHandler(this.DateTimePicker_Validating);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // endTimeLabel
      // 
      resources.ApplyResources(this.endTimeLabel, "endTimeLabel");
      this.endTimeLabel.Name = "endTimeLabel";
      // 
      // startTimeLabel
      // 
      resources.ApplyResources(this.startTimeLabel, "startTimeLabel");
      this.startTimeLabel.Name = "startTimeLabel";
      // 
      // setTimeRadioButton
      // 
      resources.ApplyResources(this.setTimeRadioButton, "setTimeRadioButton");
      this.setTimeRadioButton.Name = "setTimeRadioButton";
      this.setTimeRadioButton.TabStop = true;
      this.setTimeRadioButton.UseVisualStyleBackColor = true;
      this.setTimeRadioButton.Click += new System.EventHandler(this.MemoryMode_CheckedChanged);
      // 
      // manualRadioButton
      // 
      resources.ApplyResources(this.manualRadioButton, "manualRadioButton");
      this.manualRadioButton.Name = "manualRadioButton";
      this.manualRadioButton.TabStop = true;
      this.manualRadioButton.UseVisualStyleBackColor = true;
      this.manualRadioButton.CheckedChanged += new System.EventHandler(this.MemoryMode_CheckedChanged);
      this.manualRadioButton.Click += new System.EventHandler(this.MemoryMode_CheckedChanged);
      // 
      // statusPictureBox
      // 
      resources.ApplyResources(this.statusPictureBox, "statusPictureBox");
      this.statusPictureBox.Name = "statusPictureBox";
      this.statusPictureBox.TabStop = false;
      // 
      // fileSplitGroupBox
      // 
      resources.ApplyResources(this.fileSplitGroupBox, "fileSplitGroupBox");
      this.fileSplitGroupBox.Controls.Add(this.everydayDateTimePicker);
      this.fileSplitGroupBox.Controls.Add(this.onceMonthDateTimePicker);
      this.fileSplitGroupBox.Controls.Add(this.suffixComboBox);
      this.fileSplitGroupBox.Controls.Add(this.suffixLabel);
      this.fileSplitGroupBox.Controls.Add(this.everydayRadioButton);
      this.fileSplitGroupBox.Controls.Add(this.onceMonthRadioButton);
      this.fileSplitGroupBox.Controls.Add(this.startRadioButton);
      this.fileSplitGroupBox.Controls.Add(this.noneRadioButton);
      this.fileSplitGroupBox.Name = "fileSplitGroupBox";
      this.fileSplitGroupBox.TabStop = false;
      // 
      // everydayDateTimePicker
      // 
      resources.ApplyResources(this.everydayDateTimePicker, "everydayDateTimePicker");
      this.everydayDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.everydayDateTimePicker.Name = "everydayDateTimePicker";
      this.everydayDateTimePicker.ShowUpDown = true;
      // 
      // onceMonthDateTimePicker
      // 
      resources.ApplyResources(this.onceMonthDateTimePicker, "onceMonthDateTimePicker");
      this.onceMonthDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.onceMonthDateTimePicker.Name = "onceMonthDateTimePicker";
      this.onceMonthDateTimePicker.ShowUpDown = true;
      // 
      // suffixComboBox
      // 
      this.suffixComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.suffixComboBox.FormattingEnabled = true;
      resources.ApplyResources(this.suffixComboBox, "suffixComboBox");
      this.suffixComboBox.Name = "suffixComboBox";
      // 
      // suffixLabel
      // 
      resources.ApplyResources(this.suffixLabel, "suffixLabel");
      this.suffixLabel.Name = "suffixLabel";
      // 
      // everydayRadioButton
      // 
      resources.ApplyResources(this.everydayRadioButton, "everydayRadioButton");
      this.everydayRadioButton.Name = "everydayRadioButton";
      this.everydayRadioButton.TabStop = true;
      this.everydayRadioButton.UseVisualStyleBackColor = true;
      this.everydayRadioButton.CheckedChanged += new System.EventHandler(this.FileSplitType_CheckedChanged);
      // 
      // onceMonthRadioButton
      // 
      resources.ApplyResources(this.onceMonthRadioButton, "onceMonthRadioButton");
      this.onceMonthRadioButton.Name = "onceMonthRadioButton";
      this.onceMonthRadioButton.TabStop = true;
      this.onceMonthRadioButton.UseVisualStyleBackColor = true;
      this.onceMonthRadioButton.CheckedChanged += new System.EventHandler(this.FileSplitType_CheckedChanged);
      // 
      // startRadioButton
      // 
      resources.ApplyResources(this.startRadioButton, "startRadioButton");
      this.startRadioButton.Name = "startRadioButton";
      this.startRadioButton.TabStop = true;
      this.startRadioButton.UseVisualStyleBackColor = true;
      this.startRadioButton.CheckedChanged += new System.EventHandler(this.FileSplitType_CheckedChanged);
      // 
      // noneRadioButton
      // 
      resources.ApplyResources(this.noneRadioButton, "noneRadioButton");
      this.noneRadioButton.Name = "noneRadioButton";
      this.noneRadioButton.TabStop = true;
      this.noneRadioButton.UseVisualStyleBackColor = true;
      this.noneRadioButton.CheckedChanged += new System.EventHandler(this.FileSplitType_CheckedChanged);
      // 
      // memoryToolTip
      // 
      this.memoryToolTip.UseAnimation = false;
      // 
      // DataMemoryConfigForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.fileSplitGroupBox);
      this.Controls.Add(this.statusPictureBox);
      this.Controls.Add(this.memoryModeGroupBox);
      this.Controls.Add(this.intervalUnitComboBox);
      this.Controls.Add(this.intervalValueComboBox);
      this.Controls.Add(this.intervalLabel);
      this.Controls.Add(this.fileNameTextBox);
      this.Controls.Add(this.fileNameLabel);
      this.Controls.Add(this.directoryReferenceButton);
      this.Controls.Add(this.directoryNameTextBox);
      this.Controls.Add(this.directoryNameLabel);
      this.Controls.Add(this.memoryStopButton);
      this.Controls.Add(this.memoryStartButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "DataMemoryConfigForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataMemoryConfigForm_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DataMemoryConfigDialog_FormClosed);
      this.memoryModeGroupBox.ResumeLayout(false);
      this.memoryModeGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
      this.fileSplitGroupBox.ResumeLayout(false);
      this.fileSplitGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button memoryStartButton;
    private System.Windows.Forms.Button memoryStopButton;
    private System.Windows.Forms.Label directoryNameLabel;
    private System.Windows.Forms.TextBox directoryNameTextBox;
    private System.Windows.Forms.Button directoryReferenceButton;
    private System.Windows.Forms.TextBox fileNameTextBox;
    private System.Windows.Forms.Label fileNameLabel;
    private System.Windows.Forms.Label intervalLabel;
    private System.Windows.Forms.ComboBox intervalValueComboBox;
    private System.Windows.Forms.ComboBox intervalUnitComboBox;
    private System.Windows.Forms.GroupBox memoryModeGroupBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label endTimeLabel;
    private System.Windows.Forms.Label startTimeLabel;
    private System.Windows.Forms.RadioButton setTimeRadioButton;
    private System.Windows.Forms.RadioButton manualRadioButton;
    private System.Windows.Forms.PictureBox statusPictureBox;
    private System.Windows.Forms.GroupBox fileSplitGroupBox;
    private System.Windows.Forms.ComboBox suffixComboBox;
    private System.Windows.Forms.Label suffixLabel;
    private System.Windows.Forms.RadioButton everydayRadioButton;
    private System.Windows.Forms.RadioButton onceMonthRadioButton;
    private System.Windows.Forms.RadioButton startRadioButton;
    private System.Windows.Forms.RadioButton noneRadioButton;
    private System.Windows.Forms.DateTimePicker startTimeDateTimePicker;
    private System.Windows.Forms.DateTimePicker endTimeDateTimePicker;
    private System.Windows.Forms.DateTimePicker everydayDateTimePicker;
    private System.Windows.Forms.DateTimePicker onceMonthDateTimePicker;
    private System.Windows.Forms.ToolTip memoryToolTip;

    /// <summary>
    /// Read straight from the group record, so it stays valid as long as that record does.
    /// </summary>
    public int GroupIndex
    {
      get { return _entryGroupConfigRecord.GroupIndex; }
    }

    /// <summary>
    /// InitializeComponent must run first, because the title change and Initialize both use
    /// controls it creates. Initialize sets the radio buttons, which raises the CheckedChanged
    /// handlers wired there, so dependent controls start out enabled or disabled to match.
    /// </summary>
    public DataMemoryConfigForm(
        EntryGroupConfigRecord entryGroupConfigRecord, DataMemoryWorker worker )
    {
      InitializeComponent();
      // For example, a designer title "Recorder" and group name "A" give "Recorder - [A]".
      Text += string.Format( " - [{0}]", entryGroupConfigRecord.GroupName );
      _entryGroupConfigRecord = entryGroupConfigRecord;
      _worker = worker;
      _worker.StatusChanged +=
          new EventHandler<DataMemoryStatusChangedEventArgs>(
              DataMemoryWorker_StatusChanged );
      _worker.BeforeStart +=
          new EventHandler(
              DataMemoryWorker_BeforeStart );
      Initialize( entryGroupConfigRecord.DataMemoryConfigRecord );
    }

    #region 初期化メソッド

    private void Initialize( DataMemoryConfigRecord configRecord )
    {
      // Layout must come before display, because InitializeDisplay selects combo box items by
      // SelectedValue, and that can only match once the data sources are bound.
      InitializeLayout( configRecord );
      InitializeDisplay( configRecord );
    }

    private void InitializeLayout( DataMemoryConfigRecord configRecord )
    {
      // Lists only the interval units that the current license type allows. A saved unit outside
      // this list is not loaded by InitializeDisplay.
      var intervalUnits =
          from IntervalUnitType r in Enum.GetValues(typeof(IntervalUnitType))
          where r.GetLicenseEnabled( LicenseUtil.Info.Type)
          select r;
      intervalUnitComboBox.ApplyDataSource(
          intervalUnits, r => r.GetDisplayName() );
      suffixComboBox.SetDataSource( EnumExtentions.GetEnumMenber<SuffixType>(
              item => item.GetDisplayName() ) );
      // If the worker is already recording when the form opens, the inputs start disabled and only
      // Stop can be used.
      this.SetEnabled( _worker.Status );
    }

    private void InitializeDisplay( DataMemoryConfigRecord configRecord )
    {
      directoryNameTextBox.Text = configRecord.DirectoryName;
      fileNameTextBox.Text = configRecord.FileName;
      // 記録時間間隔
      if( configRecord.IntervalUnit.GetLicenseEnabled( LicenseUtil.Info.Type ) ) {
        // データソースに存在しない値の場合はnullがセットされる
        intervalUnitComboBox.SelectedValue =
            configRecord.IntervalUnit;
        // Set after the unit, because changing the unit raises SelectedValueChanged, which
        // rebuilds this list for that unit. Setting the value first would select it in the old
        // list.
        intervalValueComboBox.SelectedValue =
            configRecord.IntervalValue;
        // UIに反映したため、内部設定はそのままにしておく
      }
      // 記録モード
      switch( configRecord.MemoryMode ) {
        case MemoryMode.Manual:
          manualRadioButton.Checked = true;
          break;
        case MemoryMode.SetTime:
          setTimeRadioButton.Checked = true;
          break;
        // Any mode other than Manual or SetTime throws, so the constructor fails and the form is
        // never shown.
        default:
          throw new ArgumentOutOfRangeException(
              "configRecord.MemoryMode" );
      }
      // The start and end times are loaded even in Manual mode, so switching to SetTime shows the
      // saved times.
      startTimeDateTimePicker.Value = configRecord.MemoryStartTime;
      endTimeDateTimePicker.Value = configRecord.MemoryEndTime;
      // ファイル分割
      switch( configRecord.FileSplitType ) {
        case FileSplitType.None:
          noneRadioButton.Checked = true;
          break;
        case FileSplitType.Start:
          startRadioButton.Checked = true;
          break;
        case FileSplitType.OnceMonth:
          onceMonthRadioButton.Checked = true;
          break;
        // Setting Checked raises FileSplitType_CheckedChanged, which enables only the picker for
        // the chosen split.
        case FileSplitType.EveryDay:
          everydayRadioButton.Checked = true;
          break;
        default:
          throw new ArgumentOutOfRangeException(
              "configRecord.FileSplitType" );
      }
      // Both split pickers are loaded whatever the split type, so switching type does not lose a
      // saved time.
      onceMonthDateTimePicker.Value = configRecord.MonthSetDateTime;
      everydayDateTimePicker.Value = configRecord.EveryDaySetDateTime;
      suffixComboBox.SelectedValue = configRecord.SuffixType;
      // The initial image comes from the worker's status when the form opens. Later changes arrive
      // through DataMemoryWorker_StatusChanged.
      statusPictureBox.Image = _worker.Status.GetImage();
    }

    #endregion 初期化メソッド

    /// <summary>
    /// Copies every control into the shared record in the same field order that IsModified
    /// compares, then writes it. Both interval combo boxes must have a selection, because the
    /// unboxing casts need a non-null value. It runs from BeforeStart and from a confirmed save on
    /// close.
    /// </summary>
    private void ReflectDataMemoryConfig()
    {
      _entryGroupConfigRecord.DataMemoryConfigRecord.DirectoryName =
          directoryNameTextBox.Text;
      _entryGroupConfigRecord.DataMemoryConfigRecord.FileName =
        fileNameTextBox.Text;
      _entryGroupConfigRecord.DataMemoryConfigRecord.IntervalValue =
          (int)intervalValueComboBox.SelectedValue;
      _entryGroupConfigRecord.DataMemoryConfigRecord.IntervalUnit =
          (IntervalUnitType)intervalUnitComboBox.SelectedValue;
      // Only two modes exist here, so any state other than Manual checked is stored as SetTime.
      _entryGroupConfigRecord.DataMemoryConfigRecord.MemoryMode =
          manualRadioButton.Checked ? MemoryMode.Manual : MemoryMode.SetTime;
      _entryGroupConfigRecord.DataMemoryConfigRecord.MemoryStartTime =
          startTimeDateTimePicker.Value;
      _entryGroupConfigRecord.DataMemoryConfigRecord.MemoryEndTime =
          endTimeDateTimePicker.Value;
      // The split type is read from the first checked button. If none of Start, OnceMonth or
      // EveryDay is checked, it falls back to None.
      if( startRadioButton.Checked ) {
        _entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType =
          FileSplitType.Start;
      } else if( onceMonthRadioButton.Checked ) {
        _entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType =
          FileSplitType.OnceMonth;
      } else if( everydayRadioButton.Checked ) {
        _entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType =
          FileSplitType.EveryDay;
      } else {
        _entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType =
          FileSplitType.None;
      }
      _entryGroupConfigRecord.DataMemoryConfigRecord.MonthSetDateTime =
        onceMonthDateTimePicker.Value;
      _entryGroupConfigRecord.DataMemoryConfigRecord.EveryDaySetDateTime =
        everydayDateTimePicker.Value;
      _entryGroupConfigRecord.DataMemoryConfigRecord.SuffixType =
        (SuffixType)suffixComboBox.SelectedValue;

      // Writing happens only after all fields are updated, so the stored settings reflect a single
      // consistent snapshot of the form.
      _entryGroupConfigRecord.WriteDataMemoryConfig();
    }

    #region ゲッター/セッター

    /// <summary>
    /// Only the Stop status counts as editable. With Stop, Start and the inputs are enabled and
    /// Stop is disabled. Any other status reverses this, so the settings cannot change while
    /// recording.
    /// </summary>
    private void SetEnabled( DataMemoryStatus status )
    {
      bool enabled = status == DataMemoryStatus.Stop;
      memoryStartButton.Enabled = enabled;
      memoryStopButton.Enabled = !enabled;
      directoryNameLabel.Enabled = enabled;
      directoryNameTextBox.Enabled = enabled;
      directoryReferenceButton.Enabled = enabled;
      fileNameLabel.Enabled = enabled;
      fileNameTextBox.Enabled = enabled;
      intervalLabel.Enabled = enabled;
      intervalValueComboBox.Enabled = enabled;
      intervalUnitComboBox.Enabled = enabled;
      // Disabling a group box disables all the radio buttons and pickers inside it, without
      // touching each one.
      memoryModeGroupBox.Enabled = enabled;
      fileSplitGroupBox.Enabled = enabled;
    }

    #endregion ゲッター/セッター　おわり

    #region バリデートメソッド

    /// <summary>
    /// Checks only the file name, and both checks always run. An empty name keeps the empty-name
    /// message, because IndexOfAny on an empty string returns -1. A name such as "a&lt;b" gets the
    /// invalid-character message. The directory is not checked.
    /// </summary>
    private bool ValidateConfig( out string errorMessage )
    {
      errorMessage = string.Empty;
      bool result = true;
      // ファイル名
      if( string.IsNullOrEmpty( fileNameTextBox.Text ) ) {
        result = false;
        errorMessage = Properties.Resources.DataMemoryConfigForm_FileNameEmpty;
      }
      // ファイル名に使用できない文字
      char[] fileNameChars = Path.GetInvalidFileNameChars();
      // IndexOfAny returns the first position of any listed character, or -1 if there is none, so
      // any match counts as invalid.
      if( fileNameTextBox.Text.IndexOfAny( fileNameChars ) >= 0 ) {
        result = false;
        errorMessage = Properties.Resources.DataMemoryConfigForm_FileNameImpossibility;
      }
      return result;
    }

    /// <summary>
    /// Compares the controls with the stored record field by field, and each later check runs only
    /// while result is still false. So the first difference found ends the comparison. DateTime
    /// equality compares full ticks, so a changed date part counts even on a time-only picker.
    /// </summary>
    private bool IsModified()
    {
      bool result = !_entryGroupConfigRecord.DataMemoryConfigRecord.DirectoryName.Equals(
              directoryNameTextBox.Text );
      if( !result ) {
        result = !_entryGroupConfigRecord.DataMemoryConfigRecord.FileName.Equals(
                fileNameTextBox.Text );
      }
      if( !result ) {
        // Needs a selected interval value, because the cast unboxes SelectedValue.
        result = _entryGroupConfigRecord.DataMemoryConfigRecord.IntervalValue !=
                (int)intervalValueComboBox.SelectedValue;
      }
      if( !result ) {
        result = _entryGroupConfigRecord.DataMemoryConfigRecord.IntervalUnit !=
                (IntervalUnitType)intervalUnitComboBox.SelectedValue;
      }
      if( !result ) {
        result = _entryGroupConfigRecord.DataMemoryConfigRecord.MemoryMode !=
                (manualRadioButton.Checked ? MemoryMode.Manual : MemoryMode.SetTime);
      }
      if( !result ) {
        result =
          !_entryGroupConfigRecord.DataMemoryConfigRecord.MemoryStartTime.Equals(
              startTimeDateTimePicker.Value );
      }
      if( !result ) {
        result =
          !_entryGroupConfigRecord.DataMemoryConfigRecord.MemoryEndTime.Equals(
              endTimeDateTimePicker.Value );
      }
      // Only one split radio button can be checked, so at most one branch applies. It reports a
      // change when the checked button differs from the stored type.
      if( !result ) {
        if( startRadioButton.Checked &&
          (_entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType != FileSplitType.Start) ) {
          result = true;
        } else if( onceMonthRadioButton.Checked &&
          (_entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType != FileSplitType.OnceMonth) ) {
          result = true;
        } else if( everydayRadioButton.Checked &&
          (_entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType != FileSplitType.EveryDay) ) {
          result = true;
        } else if( noneRadioButton.Checked &&
          (_entryGroupConfigRecord.DataMemoryConfigRecord.FileSplitType != FileSplitType.None) ) {
          result = true;
        }
      }
      if( !result ) {
        result =
          !_entryGroupConfigRecord.DataMemoryConfigRecord.MonthSetDateTime.Equals(
              onceMonthDateTimePicker.Value );
      }
      if( !result ) {
        result =
          !_entryGroupConfigRecord.DataMemoryConfigRecord.EveryDaySetDateTime.Equals(
              everydayDateTimePicker.Value );
      }
      if( !result ) {
        result =
          _entryGroupConfigRecord.DataMemoryConfigRecord.SuffixType !=
          (SuffixType)suffixComboBox.SelectedValue;
      }
      return result;
    }

    #endregion バリデートメソッド　おわり

    #region コントロールイベントハンドラ

    /// <summary>
    /// Saving does not happen here. The worker's BeforeStart event triggers
    /// ReflectDataMemoryConfig, so an invalid file name stops the process before anything is
    /// written.
    /// </summary>
    private void MemoryStartButton_Click( object sender, EventArgs e )
    {
      string errorMessage = string.Empty;
      if( ValidateConfig( out errorMessage ) ) {
        _worker.Start( this, _entryGroupConfigRecord );
      } else {
        MessageBox.Show( this,
            errorMessage,
            AppConfigUtil.Title,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error );
      }
    }

    private void MemoryStopButton_Click( object sender, EventArgs e )
    {
      _worker.Stop( this );
    }

    /// <summary>
    /// The as-cast yields null when nothing is selected or the value is not an IntervalUnitType,
    /// and in that case the value list is left unchanged. Otherwise the list is replaced by the
    /// intervals that unit supports under the current license.
    /// </summary>
    private void IntervalUnitComboBox_SelectedValueChanged( object sender, EventArgs e )
    {
      IntervalUnitType? selectedValue =
          intervalUnitComboBox.SelectedValue as IntervalUnitType?;
      if( selectedValue != null ) {
        intervalValueComboBox.ApplyDataSource(
            selectedValue.Value.GetSupportInterval( LicenseUtil.Info.Type ),
            r => r.ToString() );
      }
    }

    /// <summary>
    /// Reads setTimeRadioButton whichever event called it, so the result is the same from any
    /// sender. The start and end pickers are usable only in SetTime mode.
    /// </summary>
    private void MemoryMode_CheckedChanged( object sender, EventArgs e )
    {
      bool enabled = setTimeRadioButton.Checked;
      startTimeLabel.Enabled = enabled;
      startTimeDateTimePicker.Enabled = enabled;
      endTimeLabel.Enabled = enabled;
      endTimeDateTimePicker.Enabled = enabled;
    }

    /// <summary>
    /// Each date picker is enabled only with its own split option. The suffix applies to every
    /// split except None, so for example Start disables both pickers but enables the suffix.
    /// </summary>
    private void FileSplitType_CheckedChanged( object sender, EventArgs e )
    {
      onceMonthDateTimePicker.Enabled = onceMonthRadioButton.Checked;
      everydayDateTimePicker.Enabled = everydayRadioButton.Checked;
      suffixComboBox.Enabled = !noneRadioButton.Checked;
      suffixLabel.Enabled = !noneRadioButton.Checked;
    }

    /// <summary>
    /// The directory text box is read-only, so this dialog is the only way to change it. Cancelling
    /// leaves the current path unchanged.
    /// </summary>
    private void DirectoryReferenceButton_Click( object sender, EventArgs e )
    {
      using( FolderBrowserDialog dialog = new FolderBrowserDialog() ) {
        if( !string.IsNullOrEmpty( directoryNameTextBox.Text ) ) {
          dialog.SelectedPath = directoryNameTextBox.Text;
        }
        if( dialog.ShowDialog() == DialogResult.OK ) {
          directoryNameTextBox.Text = dialog.SelectedPath;
        }
      }
    }

    #endregion コントロールイベントハンドラ　おわり

    #region ウォーカーイベントハンドラ

    /// <summary>
    /// The event may arrive on a worker thread. Invoke runs the update on the UI thread and waits
    /// for it, and a direct call is made when already on that thread.
    /// </summary>
    private void DataMemoryWorker_StatusChanged( object sender, DataMemoryStatusChangedEventArgs e )
    {
      MethodInvoker method = new MethodInvoker( () => {
          SetEnabled( e.NewStatus );
          // The old image is disposed only after the new one is assigned, so the picture box never
          // shows a disposed image.
          using( Image deleteImage = statusPictureBox.Image ) {
            statusPictureBox.Image = e.NewStatus.GetImage();
          }
        } );
      if( this.InvokeRequired ) {
        this.Invoke( method );
      } else {
        method();
      }
    }

    /// <summary>
    /// Saves what the form shows into the record just before recording begins, so the worker starts
    /// with the displayed settings.
    /// </summary>
    private void DataMemoryWorker_BeforeStart( object sender, EventArgs e )
    {
      ReflectDataMemoryConfig();
    }

    #endregion ウォーカーイベントハンドラ　おわり

    /// <summary>
    /// Prompts only when IsModified finds a change. Cancel is offered only while periodic
    /// communication is running. Yes with invalid input shows the error and keeps the form open, No
    /// closes without saving, and Cancel keeps it open.
    /// </summary>
    private void DataMemoryConfigForm_FormClosing( object sender, FormClosingEventArgs e )
    {
      string errorMessage = string.Empty;
      // 表示内容が初期値から変更されているか？
      if( IsModified() ) {
        MessageBoxButtons buttons =
          PeriodicCommunication.Instance.IsRunning ?
            MessageBoxButtons.YesNoCancel :
            MessageBoxButtons.YesNo;
        DialogResult result = MessageBox.Show( this,
            Properties.Resources.DataMemoryConfigForm_SaveConfirm,
            AppConfigUtil.Title,
            buttons,
            MessageBoxIcon.Asterisk );
        if( result == DialogResult.Yes ) {
          if( ValidateConfig( out errorMessage ) ) {
            ReflectDataMemoryConfig();
          } else {
            MessageBox.Show( this,
                errorMessage,
                AppConfigUtil.Title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand );
            // Cancelling the close keeps the invalid edits on screen so they can be corrected.
            e.Cancel = true;
          }
        } else if( result == DialogResult.No ) {
          // Nothing.
        } else if( result == DialogResult.Cancel ) {
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// A new delegate for the same method and target compares equal to the one added, so removal
    /// works. Without this step the worker would keep calling into the closed form.
    /// </summary>
    private void DataMemoryConfigDialog_FormClosed( object sender, FormClosedEventArgs e )
    {
      _worker.StatusChanged -=
        new EventHandler<DataMemoryStatusChangedEventArgs>(
            DataMemoryWorker_StatusChanged );
      _worker.BeforeStart -=
        new EventHandler(
            DataMemoryWorker_BeforeStart);
    }

    private void DateTimePicker_Validating( object sender, CancelEventArgs e )
    {
    }
  }
}
