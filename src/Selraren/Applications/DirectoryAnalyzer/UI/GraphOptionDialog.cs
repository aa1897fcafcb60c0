/*
 * A modal options dialog for a graph whose public properties read and write its controls directly,
 * so a caller sets the properties, calls the three-argument ShowDialog and reads the properties
 * back once it returns. ShowDialog can hide the compare group or the output group and shrink the
 * form to close the gap. It then refreshes three derived displays: the hue swatch, the
 * inner-diameter label and the enabled state of the volume options panel. Handlers wired in the
 * constructor keep those displays current while the user edits. Radio-group getters fall back to a
 * default when no button in the group is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Selraren.Applications.DirectoryAnalyzer.Analysis;
using Selraren.Applications.DirectoryAnalyzer.Rendering;
using Selraren.Imaging;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  public class GraphOptionDialog : Form {
    #region "Public Properties"
    /// <summary>
    /// The getter returns Directory when neither radio button is checked. The setter maps every
    /// value other than Volume to Directory.
    /// </summary>
    public ColoringMode ColoringMode {
      get {
        if(radioButtonColorMode_Directory.Checked)
          return ColoringMode.Directory;
        else if(radioButtonColorMode_Volume.Checked)
          return ColoringMode.Volume;
        else
          return ColoringMode.Directory;
      }
      set {
        switch(value) {
          case ColoringMode.Volume:
            radioButtonColorMode_Volume.Checked = true;
            break;
          case ColoringMode.Directory:
          default:
            radioButtonColorMode_Directory.Checked = true;
            break;
        }
      }
    }

    /// <summary>
    /// The track bar runs from 0 to 359. TrackBar.Value throws ArgumentOutOfRangeException for
    /// values outside that range.
    /// </summary>
    public int ColoringHue {
      get { return trackBarColorModeVolumeHue.Value; }
      set { trackBarColorModeVolumeHue.Value = value; }
    }

    /// <summary>
    /// This is the inverse of the checkbox, so checking the box makes this property false.
    /// </summary>
    public bool DrawHighQuality {
      get { return !checkBoxDrawHighPriority.Checked; }
      set { checkBoxDrawHighPriority.Checked = !value; }
    }

    public bool DrawSmallEntries {
      get { return checkBoxDrawSmallEntries.Checked; }
      set { checkBoxDrawSmallEntries.Checked = value; }
    }

    public Color GraphBackgroundColor {
      get {
        if(radioButtonBackgroundColor_White.Checked)
          return System.Drawing.Color.White;
        else if(radioButtonBackgroundColor_Black.Checked)
          return System.Drawing.Color.Black;
        else
          return System.Drawing.Color.White;
      }
      // Only White and Black can be shown, and any other color selects White. System.Drawing.Color
      // equality also compares the named state, so Color.FromArgb(255, 255, 255) is not equal to
      // Color.White and also falls through to White.
      set {
        if(value == Color.White)
          radioButtonBackgroundColor_White.Checked = true;
        else if(value == Color.Black)
          radioButtonBackgroundColor_Black.Checked = true;
        else
          radioButtonBackgroundColor_White.Checked = true;
      }
    }

    /// <summary>
    /// This is read-only and derived from the background radio buttons: black on white, white on
    /// black, and black when neither button is checked.
    /// </summary>
    public Color GraphTextColor {
      get {
        if(radioButtonBackgroundColor_White.Checked)
          return System.Drawing.Color.Black;
        else if(radioButtonBackgroundColor_Black.Checked)
          return System.Drawing.Color.White;
        else
          return System.Drawing.Color.Black;
      }
    }

    public DirectoryEntryCompareMode EntryCompareMode {
      get {

        // Falls back to ByName when neither radio button is checked.
        if(radioButtonComparison_ByName.Checked)
          return DirectoryEntryCompareMode.ByName;
        else if(radioButtonComparison_BySize.Checked)
          return DirectoryEntryCompareMode.BySize;
        else
          return DirectoryEntryCompareMode.ByName;
      }
      set {
        switch(value) {
          case DirectoryEntryCompareMode.BySize:
            radioButtonComparison_BySize.Checked = true;
            break;
          case DirectoryEntryCompareMode.ByName:
          default:
            radioButtonComparison_ByName.Checked = true;
            break;
        }
      }
    }

    public bool CompareEntryType {
      get { return checkBoxCompareEntryType.Checked; }
      set { checkBoxCompareEntryType.Checked = value; }
    }

    /// <summary>
    /// NumericUpDown.Value throws outside its designer limits, which are 6 to 60 here and 320 to
    /// 12800 for OutputSize.
    /// </summary>
    public int FontSize {
      get { return (int)numericUpDownFontSize.Value; }
      set { numericUpDownFontSize.Value = value; }
    }

    public int OutputSize {
      get { return (int)numericUpDownOutputSize.Value; }
      set { numericUpDownOutputSize.Value = value; }
    }

    public bool DrawNames {
      get { return checkBoxDrawNames.Checked; }
      set { checkBoxDrawNames.Checked = value; }
    }

    public bool DrawStatistics {
      get { return checkBoxDrawStatistics.Checked; }
      set { checkBoxDrawStatistics.Checked = value; }
    }

    /// <summary>
    /// The track bar holds whole percent from 10 to 90, so a value of 35 reads as 0.35F. The setter
    /// scales by 100 and truncates, and a result outside 10 to 90 throws.
    /// </summary>
    public float InnerDiameterPercent {
      get { return trackBarInnerDiameterPercent.Value / 100.0F; }
      set { trackBarInnerDiameterPercent.Value = (int)(value * 100.0F); }
    }
    #endregion

    #region "Constructor"
    public GraphOptionDialog()
    {
      this.InitializeComponent();

      trackBarColorModeVolumeHue.ValueChanged += delegate(object sender, System.EventArgs e) {
        this.UpdateColoringHuePreview();
      };

      trackBarInnerDiameterPercent.ValueChanged += delegate(object sender, System.EventArgs e) {
        this.UpdateInnerDiameterPercentValue();
      };

      // CheckedChanged also fires when Volume becomes unchecked, so choosing Directory disables
      // the hue panel.
      radioButtonColorMode_Volume.CheckedChanged += delegate(object sender, System.EventArgs e) {
        this.SetEnabilityOfColorModeVolumeOptions();
      };
    }
    #endregion

    #region "Public Methods"
    /// <summary>
    /// A hidden group gives its height back to the form. The buttons are anchored to the bottom, so
    /// they move up with it. The group that stays visible moves to panelLocator's top, which is
    /// 201, so it sits directly under the rendering group. The layout change is applied to the
    /// form's current size and position.
    /// </summary>
    public DialogResult ShowDialog(IWin32Window owner, bool configureCompareOptions, bool configureOutputOptions)
    {
      if(!configureCompareOptions) {
        this.groupBoxCompareOptions.Visible = false;

        this.Height -= this.groupBoxCompareOptions.Height;
        this.groupBoxOutputOptions.Top = this.panelLocator.Top;
      }

      if(!configureOutputOptions) {
        this.groupBoxOutputOptions.Visible = false;

        this.Height -= this.groupBoxOutputOptions.Height;
        this.groupBoxCompareOptions.Top = this.panelLocator.Top;
      }

      // These calls are needed even though handlers exist, because a property set to a control's
      // current value raises no event. Without them the label would keep its designer text "0%"
      // while the bar sits at 10.
      this.UpdateColoringHuePreview();
      this.UpdateInnerDiameterPercentValue();
      this.SetEnabilityOfColorModeVolumeOptions();

      // This calls the inherited Form.ShowDialog(IWin32Window) overload. It returns OK or Cancel
      // through the buttons' DialogResult, or through AcceptButton and CancelButton.
      return ShowDialog(owner);
    }
    #endregion

    #region "Private Methods"
    private void SetEnabilityOfColorModeVolumeOptions()
    {
      // Before either radio button is checked, this disables the panel.
      this.panelColorModeVolumeOptions.Enabled = this.radioButtonColorMode_Volume.Checked;
    }

    private void UpdateColoringHuePreview()
    {
      // The swatch shows the chosen hue with both other components passed as 255.
      var hsv = new HsvColor(this.trackBarColorModeVolumeHue.Value, 255, 255);
      this.pictureBoxColorModeVolumeHuePreview.BackColor = ColorModel.ToRgb(hsv);
    }

    private void UpdateInnerDiameterPercentValue()
    {
      this.labelInnerDiameterPercent.Text = this.trackBarInnerDiameterPercent.Value.ToString() + "%";
    }
    #endregion

    #region "Dispose"
    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region "Designer"
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckBox checkBoxDrawHighPriority;
    private System.Windows.Forms.CheckBox checkBoxDrawSmallEntries;
    private System.Windows.Forms.GroupBox groupBoxCompareOptions;
    private System.Windows.Forms.CheckBox checkBoxCompareEntryType;
    private System.Windows.Forms.RadioButton radioButtonComparison_ByName;
    private System.Windows.Forms.RadioButton radioButtonComparison_BySize;
    private System.Windows.Forms.RadioButton radioButtonBackgroundColor_Black;
    private System.Windows.Forms.RadioButton radioButtonBackgroundColor_White;
    private System.Windows.Forms.GroupBox groupBoxOutputOptions;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown numericUpDownFontSize;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numericUpDownOutputSize;
    private System.Windows.Forms.GroupBox groupBoxColorModeOptions;
    private System.Windows.Forms.RadioButton radioButtonColorMode_Volume;
    private System.Windows.Forms.RadioButton radioButtonColorMode_Directory;
    private System.Windows.Forms.PictureBox pictureBoxColorModeVolumeHuePreview;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.GroupBox groupBoxRenderingOptions;
    private System.Windows.Forms.Panel panelColorModeVolumeOptions;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.TrackBar trackBarColorModeVolumeHue;
    private System.Windows.Forms.CheckBox checkBoxDrawNames;
    private System.Windows.Forms.CheckBox checkBoxDrawStatistics;
    private System.Windows.Forms.TrackBar trackBarInnerDiameterPercent;
    private System.Windows.Forms.Label labelInnerDiameterPercent;
    private System.Windows.Forms.Label label5;
    /// <summary>
    /// An empty panel whose only role is to mark the Top that ShowDialog moves the remaining group
    /// to.
    /// </summary>
    private System.Windows.Forms.Panel panelLocator;

    /// <summary>
    /// The designer limits set here bound the public properties: hue 0 to 359, inner diameter 10 to
    /// 90, font size 6 to 60 and output size 320 to 12800.
    /// </summary>
    private void InitializeComponent()
    {
      this.checkBoxDrawHighPriority = new System.Windows.Forms.CheckBox();
      this.checkBoxDrawSmallEntries = new System.Windows.Forms.CheckBox();
      this.groupBoxCompareOptions = new System.Windows.Forms.GroupBox();
      this.checkBoxCompareEntryType = new System.Windows.Forms.CheckBox();
      this.radioButtonComparison_ByName = new System.Windows.Forms.RadioButton();
      this.radioButtonComparison_BySize = new System.Windows.Forms.RadioButton();
      this.radioButtonBackgroundColor_White = new System.Windows.Forms.RadioButton();
      this.radioButtonBackgroundColor_Black = new System.Windows.Forms.RadioButton();
      this.groupBoxOutputOptions = new System.Windows.Forms.GroupBox();
      this.labelInnerDiameterPercent = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.trackBarInnerDiameterPercent = new System.Windows.Forms.TrackBar();
      this.checkBoxDrawStatistics = new System.Windows.Forms.CheckBox();
      this.checkBoxDrawNames = new System.Windows.Forms.CheckBox();
      this.label2 = new System.Windows.Forms.Label();
      this.numericUpDownFontSize = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.numericUpDownOutputSize = new System.Windows.Forms.NumericUpDown();
      this.groupBoxColorModeOptions = new System.Windows.Forms.GroupBox();
      this.panelColorModeVolumeOptions = new System.Windows.Forms.Panel();
      this.trackBarColorModeVolumeHue = new System.Windows.Forms.TrackBar();
      this.pictureBoxColorModeVolumeHuePreview = new System.Windows.Forms.PictureBox();
      this.label3 = new System.Windows.Forms.Label();
      this.radioButtonColorMode_Volume = new System.Windows.Forms.RadioButton();
      this.radioButtonColorMode_Directory = new System.Windows.Forms.RadioButton();
      this.groupBoxRenderingOptions = new System.Windows.Forms.GroupBox();
      this.label4 = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.panelLocator = new System.Windows.Forms.Panel();
      this.groupBoxCompareOptions.SuspendLayout();
      this.groupBoxOutputOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarInnerDiameterPercent)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFontSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOutputSize)).BeginInit();
      this.groupBoxColorModeOptions.SuspendLayout();
      this.panelColorModeVolumeOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarColorModeVolumeHue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorModeVolumeHuePreview)).BeginInit();
      this.groupBoxRenderingOptions.SuspendLayout();
      this.SuspendLayout();
      // checkBoxDrawHighPriority
      this.checkBoxDrawHighPriority.AutoSize = true;
      this.checkBoxDrawHighPriority.Location = new System.Drawing.Point(6, 18);
      this.checkBoxDrawHighPriority.Name = "checkBoxDrawHighPriority";
      this.checkBoxDrawHighPriority.Size = new System.Drawing.Size(195, 16);
      this.checkBoxDrawHighPriority.TabIndex = 0;
      this.checkBoxDrawHighPriority.Text = "品質を落として描画速度を優先する";
      this.checkBoxDrawHighPriority.UseVisualStyleBackColor = true;
      // checkBoxDrawSmallEntries
      this.checkBoxDrawSmallEntries.AutoSize = true;
      this.checkBoxDrawSmallEntries.Location = new System.Drawing.Point(6, 40);
      this.checkBoxDrawSmallEntries.Name = "checkBoxDrawSmallEntries";
      this.checkBoxDrawSmallEntries.Size = new System.Drawing.Size(185, 16);
      this.checkBoxDrawSmallEntries.TabIndex = 1;
      this.checkBoxDrawSmallEntries.Text = "微小なファイル・フォルダも描画する";
      this.checkBoxDrawSmallEntries.UseVisualStyleBackColor = true;
      // groupBoxCompareOptions
      this.groupBoxCompareOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxCompareOptions.Controls.Add(this.checkBoxCompareEntryType);
      this.groupBoxCompareOptions.Controls.Add(this.radioButtonComparison_ByName);
      this.groupBoxCompareOptions.Controls.Add(this.radioButtonComparison_BySize);
      this.groupBoxCompareOptions.Location = new System.Drawing.Point(12, 217);
      this.groupBoxCompareOptions.Name = "groupBoxCompareOptions";
      this.groupBoxCompareOptions.Size = new System.Drawing.Size(361, 94);
      this.groupBoxCompareOptions.TabIndex = 4;
      this.groupBoxCompareOptions.TabStop = false;
      this.groupBoxCompareOptions.Text = "並び順のオプション";
      // checkBoxCompareEntryType
      this.checkBoxCompareEntryType.AutoSize = true;
      this.checkBoxCompareEntryType.Location = new System.Drawing.Point(6, 62);
      this.checkBoxCompareEntryType.Name = "checkBoxCompareEntryType";
      this.checkBoxCompareEntryType.Size = new System.Drawing.Size(184, 16);
      this.checkBoxCompareEntryType.TabIndex = 2;
      this.checkBoxCompareEntryType.Text = "ファイルとフォルダを分けて描画する";
      this.checkBoxCompareEntryType.UseVisualStyleBackColor = true;
      // radioButtonComparison_ByName
      this.radioButtonComparison_ByName.AutoSize = true;
      this.radioButtonComparison_ByName.Location = new System.Drawing.Point(6, 40);
      this.radioButtonComparison_ByName.Name = "radioButtonComparison_ByName";
      this.radioButtonComparison_ByName.Size = new System.Drawing.Size(111, 16);
      this.radioButtonComparison_ByName.TabIndex = 1;
      this.radioButtonComparison_ByName.TabStop = true;
      this.radioButtonComparison_ByName.Text = "名前順に描画する";
      this.radioButtonComparison_ByName.UseVisualStyleBackColor = true;
      // radioButtonComparison_BySize
      this.radioButtonComparison_BySize.AutoSize = true;
      this.radioButtonComparison_BySize.Location = new System.Drawing.Point(6, 18);
      this.radioButtonComparison_BySize.Name = "radioButtonComparison_BySize";
      this.radioButtonComparison_BySize.Size = new System.Drawing.Size(116, 16);
      this.radioButtonComparison_BySize.TabIndex = 0;
      this.radioButtonComparison_BySize.TabStop = true;
      this.radioButtonComparison_BySize.Text = "サイズ順に描画する";
      this.radioButtonComparison_BySize.UseVisualStyleBackColor = true;
      // radioButtonBackgroundColor_White
      this.radioButtonBackgroundColor_White.AutoSize = true;
      this.radioButtonBackgroundColor_White.Location = new System.Drawing.Point(53, 66);
      this.radioButtonBackgroundColor_White.Name = "radioButtonBackgroundColor_White";
      this.radioButtonBackgroundColor_White.Size = new System.Drawing.Size(35, 16);
      this.radioButtonBackgroundColor_White.TabIndex = 3;
      this.radioButtonBackgroundColor_White.TabStop = true;
      this.radioButtonBackgroundColor_White.Text = "白";
      this.radioButtonBackgroundColor_White.UseVisualStyleBackColor = true;
      // radioButtonBackgroundColor_Black
      this.radioButtonBackgroundColor_Black.AutoSize = true;
      this.radioButtonBackgroundColor_Black.Location = new System.Drawing.Point(94, 66);
      this.radioButtonBackgroundColor_Black.Name = "radioButtonBackgroundColor_Black";
      this.radioButtonBackgroundColor_Black.Size = new System.Drawing.Size(35, 16);
      this.radioButtonBackgroundColor_Black.TabIndex = 4;
      this.radioButtonBackgroundColor_Black.TabStop = true;
      this.radioButtonBackgroundColor_Black.Text = "黒";
      this.radioButtonBackgroundColor_Black.UseVisualStyleBackColor = true;
      // groupBoxOutputOptions
      this.groupBoxOutputOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxOutputOptions.Controls.Add(this.labelInnerDiameterPercent);
      this.groupBoxOutputOptions.Controls.Add(this.label5);
      this.groupBoxOutputOptions.Controls.Add(this.trackBarInnerDiameterPercent);
      this.groupBoxOutputOptions.Controls.Add(this.checkBoxDrawStatistics);
      this.groupBoxOutputOptions.Controls.Add(this.checkBoxDrawNames);
      this.groupBoxOutputOptions.Controls.Add(this.label2);
      this.groupBoxOutputOptions.Controls.Add(this.numericUpDownFontSize);
      this.groupBoxOutputOptions.Controls.Add(this.label1);
      this.groupBoxOutputOptions.Controls.Add(this.numericUpDownOutputSize);
      this.groupBoxOutputOptions.Location = new System.Drawing.Point(12, 317);
      this.groupBoxOutputOptions.Name = "groupBoxOutputOptions";
      this.groupBoxOutputOptions.Size = new System.Drawing.Size(361, 120);
      this.groupBoxOutputOptions.TabIndex = 5;
      this.groupBoxOutputOptions.TabStop = false;
      this.groupBoxOutputOptions.Text = "画像出力のオプション";
      // labelInnerDiameterPercent
      this.labelInnerDiameterPercent.Location = new System.Drawing.Point(257, 53);
      this.labelInnerDiameterPercent.Name = "labelInnerDiameterPercent";
      this.labelInnerDiameterPercent.Size = new System.Drawing.Size(77, 18);
      this.labelInnerDiameterPercent.TabIndex = 6;
      this.labelInnerDiameterPercent.Text = "0%";
      this.labelInnerDiameterPercent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // label5
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(182, 20);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(64, 12);
      this.label5.TabIndex = 4;
      this.label5.Text = "グラフの内径";
      // trackBarInnerDiameterPercent
      this.trackBarInnerDiameterPercent.LargeChange = 10;
      this.trackBarInnerDiameterPercent.Location = new System.Drawing.Point(249, 17);
      this.trackBarInnerDiameterPercent.Maximum = 90;
      this.trackBarInnerDiameterPercent.Minimum = 10;
      this.trackBarInnerDiameterPercent.Name = "trackBarInnerDiameterPercent";
      this.trackBarInnerDiameterPercent.Size = new System.Drawing.Size(91, 45);
      this.trackBarInnerDiameterPercent.SmallChange = 5;
      this.trackBarInnerDiameterPercent.TabIndex = 5;
      this.trackBarInnerDiameterPercent.TickFrequency = 10;
      this.trackBarInnerDiameterPercent.Value = 10;
      // checkBoxDrawStatistics
      this.checkBoxDrawStatistics.AutoSize = true;
      this.checkBoxDrawStatistics.Location = new System.Drawing.Point(6, 94);
      this.checkBoxDrawStatistics.Name = "checkBoxDrawStatistics";
      this.checkBoxDrawStatistics.Size = new System.Drawing.Size(169, 16);
      this.checkBoxDrawStatistics.TabIndex = 8;
      this.checkBoxDrawStatistics.Text = "フォルダの統計情報を表示する";
      this.checkBoxDrawStatistics.UseVisualStyleBackColor = true;
      // checkBoxDrawNames
      this.checkBoxDrawNames.AutoSize = true;
      this.checkBoxDrawNames.Location = new System.Drawing.Point(6, 72);
      this.checkBoxDrawNames.Name = "checkBoxDrawNames";
      this.checkBoxDrawNames.Size = new System.Drawing.Size(121, 16);
      this.checkBoxDrawNames.TabIndex = 7;
      this.checkBoxDrawNames.Text = "エントリ名を表示する";
      this.checkBoxDrawNames.UseVisualStyleBackColor = true;
      // label2
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(6, 45);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(67, 12);
      this.label2.TabIndex = 2;
      this.label2.Text = "フォントサイズ";
      // numericUpDownFontSize
      this.numericUpDownFontSize.Location = new System.Drawing.Point(88, 43);
      this.numericUpDownFontSize.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
      this.numericUpDownFontSize.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
      this.numericUpDownFontSize.Name = "numericUpDownFontSize";
      this.numericUpDownFontSize.Size = new System.Drawing.Size(63, 19);
      this.numericUpDownFontSize.TabIndex = 3;
      this.numericUpDownFontSize.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
      // label1
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(6, 20);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(58, 12);
      this.label1.TabIndex = 0;
      this.label1.Text = "画像サイズ";
      // numericUpDownOutputSize
      this.numericUpDownOutputSize.Location = new System.Drawing.Point(88, 18);
      this.numericUpDownOutputSize.Maximum = new decimal(new int[] {
            12800,
            0,
            0,
            0});
      this.numericUpDownOutputSize.Minimum = new decimal(new int[] {
            320,
            0,
            0,
            0});
      this.numericUpDownOutputSize.Name = "numericUpDownOutputSize";
      this.numericUpDownOutputSize.Size = new System.Drawing.Size(63, 19);
      this.numericUpDownOutputSize.TabIndex = 1;
      this.numericUpDownOutputSize.Value = new decimal(new int[] {
            320,
            0,
            0,
            0});
      // groupBoxColorModeOptions
      this.groupBoxColorModeOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxColorModeOptions.Controls.Add(this.panelColorModeVolumeOptions);
      this.groupBoxColorModeOptions.Controls.Add(this.radioButtonColorMode_Volume);
      this.groupBoxColorModeOptions.Controls.Add(this.radioButtonColorMode_Directory);
      this.groupBoxColorModeOptions.Location = new System.Drawing.Point(12, 12);
      this.groupBoxColorModeOptions.Name = "groupBoxColorModeOptions";
      this.groupBoxColorModeOptions.Size = new System.Drawing.Size(361, 78);
      this.groupBoxColorModeOptions.TabIndex = 0;
      this.groupBoxColorModeOptions.TabStop = false;
      this.groupBoxColorModeOptions.Text = "グラフの色付けモード";
      // panelColorModeVolumeOptions
      this.panelColorModeVolumeOptions.Controls.Add(this.trackBarColorModeVolumeHue);
      this.panelColorModeVolumeOptions.Controls.Add(this.pictureBoxColorModeVolumeHuePreview);
      this.panelColorModeVolumeOptions.Controls.Add(this.label3);
      this.panelColorModeVolumeOptions.Location = new System.Drawing.Point(163, 38);
      this.panelColorModeVolumeOptions.Name = "panelColorModeVolumeOptions";
      this.panelColorModeVolumeOptions.Size = new System.Drawing.Size(186, 34);
      this.panelColorModeVolumeOptions.TabIndex = 2;
      // trackBarColorModeVolumeHue
      this.trackBarColorModeVolumeHue.LargeChange = 60;
      this.trackBarColorModeVolumeHue.Location = new System.Drawing.Point(89, 3);
      this.trackBarColorModeVolumeHue.Maximum = 359;
      this.trackBarColorModeVolumeHue.Name = "trackBarColorModeVolumeHue";
      this.trackBarColorModeVolumeHue.Size = new System.Drawing.Size(62, 45);
      this.trackBarColorModeVolumeHue.SmallChange = 5;
      this.trackBarColorModeVolumeHue.TabIndex = 1;
      this.trackBarColorModeVolumeHue.TickFrequency = 60;
      // pictureBoxColorModeVolumeHuePreview
      this.pictureBoxColorModeVolumeHuePreview.BackColor = System.Drawing.Color.Red;
      this.pictureBoxColorModeVolumeHuePreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pictureBoxColorModeVolumeHuePreview.Location = new System.Drawing.Point(157, 4);
      this.pictureBoxColorModeVolumeHuePreview.Name = "pictureBoxColorModeVolumeHuePreview";
      this.pictureBoxColorModeVolumeHuePreview.Size = new System.Drawing.Size(20, 19);
      this.pictureBoxColorModeVolumeHuePreview.TabIndex = 4;
      this.pictureBoxColorModeVolumeHuePreview.TabStop = false;
      // label3
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(10, 6);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(73, 12);
      this.label3.TabIndex = 0;
      this.label3.Text = "色付けの色相";
      // radioButtonColorMode_Volume
      this.radioButtonColorMode_Volume.AutoSize = true;
      this.radioButtonColorMode_Volume.Location = new System.Drawing.Point(157, 18);
      this.radioButtonColorMode_Volume.Name = "radioButtonColorMode_Volume";
      this.radioButtonColorMode_Volume.Size = new System.Drawing.Size(153, 16);
      this.radioButtonColorMode_Volume.TabIndex = 1;
      this.radioButtonColorMode_Volume.TabStop = true;
      this.radioButtonColorMode_Volume.Text = "サイズに従って濃度を変える";
      this.radioButtonColorMode_Volume.UseVisualStyleBackColor = true;
      // radioButtonColorMode_Directory
      this.radioButtonColorMode_Directory.AutoSize = true;
      this.radioButtonColorMode_Directory.Location = new System.Drawing.Point(6, 18);
      this.radioButtonColorMode_Directory.Name = "radioButtonColorMode_Directory";
      this.radioButtonColorMode_Directory.Size = new System.Drawing.Size(132, 16);
      this.radioButtonColorMode_Directory.TabIndex = 0;
      this.radioButtonColorMode_Directory.TabStop = true;
      this.radioButtonColorMode_Directory.Text = "フォルダ別に色分けする";
      this.radioButtonColorMode_Directory.UseVisualStyleBackColor = true;
      // groupBoxRenderingOptions
      this.groupBoxRenderingOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxRenderingOptions.Controls.Add(this.label4);
      this.groupBoxRenderingOptions.Controls.Add(this.radioButtonBackgroundColor_Black);
      this.groupBoxRenderingOptions.Controls.Add(this.checkBoxDrawHighPriority);
      this.groupBoxRenderingOptions.Controls.Add(this.radioButtonBackgroundColor_White);
      this.groupBoxRenderingOptions.Controls.Add(this.checkBoxDrawSmallEntries);
      this.groupBoxRenderingOptions.Location = new System.Drawing.Point(12, 96);
      this.groupBoxRenderingOptions.Name = "groupBoxRenderingOptions";
      this.groupBoxRenderingOptions.Size = new System.Drawing.Size(361, 99);
      this.groupBoxRenderingOptions.TabIndex = 2;
      this.groupBoxRenderingOptions.TabStop = false;
      this.groupBoxRenderingOptions.Text = "グラフの描画オプション";
      // label4
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(6, 68);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(41, 12);
      this.label4.TabIndex = 2;
      this.label4.Text = "背景色";
      // buttonCancel
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(304, 446);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(69, 28);
      this.buttonCancel.TabIndex = 0;
      this.buttonCancel.Text = "キャンセル";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // buttonOK
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(223, 446);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(69, 28);
      this.buttonOK.TabIndex = 6;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // panelLocator
      this.panelLocator.Location = new System.Drawing.Point(12, 201);
      this.panelLocator.Name = "panelLocator";
      this.panelLocator.Size = new System.Drawing.Size(361, 10);
      this.panelLocator.TabIndex = 3;
      // GraphOptionDialog
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(385, 486);
      this.Controls.Add(this.groupBoxCompareOptions);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.groupBoxRenderingOptions);
      this.Controls.Add(this.groupBoxColorModeOptions);
      this.Controls.Add(this.groupBoxOutputOptions);
      this.Controls.Add(this.panelLocator);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GraphOptionDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "グラフのオプション";
      this.groupBoxCompareOptions.ResumeLayout(false);
      this.groupBoxCompareOptions.PerformLayout();
      this.groupBoxOutputOptions.ResumeLayout(false);
      this.groupBoxOutputOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarInnerDiameterPercent)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFontSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOutputSize)).EndInit();
      this.groupBoxColorModeOptions.ResumeLayout(false);
      this.groupBoxColorModeOptions.PerformLayout();
      this.panelColorModeVolumeOptions.ResumeLayout(false);
      this.panelColorModeVolumeOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.trackBarColorModeVolumeHue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColorModeVolumeHuePreview)).EndInit();
      this.groupBoxRenderingOptions.ResumeLayout(false);
      this.groupBoxRenderingOptions.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
