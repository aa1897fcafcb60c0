using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selraren.IO.FileSystems;

namespace Selraren.Applications.DirectoryAnalyzer.UI {
  partial class MainWindow {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
    private System.Windows.Forms.MenuStrip menuStripMain;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVisualize;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile_Quit;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOption;
    private System.Windows.Forms.SplitContainer splitContainerMain;
    private System.Windows.Forms.PictureBox pictureBoxViewer;
    private System.Windows.Forms.ListView listViewTabulator;
    private System.Windows.Forms.ToolStrip toolStripMain;
    private System.Windows.Forms.ToolStripButton toolStripButtonVisualizeDirectory;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVisualize_Directory;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarStatus;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStatus;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.SplitContainer splitContainerGraph;
    private System.Windows.Forms.Label label1;
    private Selraren.Windows.Forms.QueryTextBox textBoxSearch;
    private System.Windows.Forms.RadioButton radioButtonSearchRegex;
    private System.Windows.Forms.RadioButton radioButtonSearchWildCard;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVisualize_Abort;
    private System.Windows.Forms.ToolStripButton toolStripButtonAbortVisualize;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.TextBox textBoxStatistics;
    private System.Windows.Forms.ToolStripButton toolStripButtonAscendDirectory;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonBackHistory;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonForwardHistory;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile_Save;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFileSave_Graph;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFileSave_Xml;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFileSave_Csv;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOption_Tabulation;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_Upto10;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_Upto20;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_Upto30;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_Upto100;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_All;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOptionTabulation_Upto50;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVisualize_History;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
    private System.Windows.Forms.ToolTip toolTipElementAtCursor;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelp_About;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItemVisualize_History_Separator;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVisualize_History_Clear;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOption_Graph;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
    private System.Windows.Forms.Panel panelStartUpOperation;
    private System.Windows.Forms.Button buttonStartUpVisualize_MyDocuments;
    private System.Windows.Forms.Button buttonStartUpVisualize_SelectDirectory;

    private Button buttonSearchQuery;
    private ContextMenuStrip contextMenuStripSearchQuery;
    private ToolStripMenuItem toolStripMenuItemSearchQuery_Clear;
    private ToolStripSeparator toolStripMenuItemSearchQuery_Separator;
    private Panel panelSearchQuery;
    private TextBox textBoxTabulatorTitle;
    private GraphElementContextMenuStrip directoryContextMenuStrip;
    private GraphElementContextMenuStrip fileContextMenuStrip;
    private DirectoryTreeContextMenuStrip rootDirectoryContextMenuStrip;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows フォーム デザイナで生成されたコード
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
      this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripProgressBarStatus = new System.Windows.Forms.ToolStripProgressBar();
      this.toolStripStatusLabelStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.splitContainerMain = new System.Windows.Forms.SplitContainer();
      this.splitContainerGraph = new System.Windows.Forms.SplitContainer();
      this.panelSearchQuery = new System.Windows.Forms.Panel();
      this.buttonSearchQuery = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.radioButtonSearchRegex = new System.Windows.Forms.RadioButton();
      this.radioButtonSearchWildCard = new System.Windows.Forms.RadioButton();
      this.textBoxStatistics = new System.Windows.Forms.TextBox();
      this.panelStartUpOperation = new System.Windows.Forms.Panel();
      this.buttonStartUpVisualize_SelectDirectory = new System.Windows.Forms.Button();
      this.buttonStartUpVisualize_MyDocuments = new System.Windows.Forms.Button();
      this.pictureBoxViewer = new System.Windows.Forms.PictureBox();
      this.listViewTabulator = new System.Windows.Forms.ListView();
      this.menuStripMain = new System.Windows.Forms.MenuStrip();
      this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemFile_Save = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemFileSave_Graph = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemFileSave_Xml = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemFileSave_Csv = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemFile_Quit = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemVisualize = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemVisualize_Directory = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemVisualize_History = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemVisualize_History_Separator = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemVisualize_History_Clear = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemVisualize_Abort = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemOption = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOption_Graph = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemOption_Tabulation = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOptionTabulation_Upto10 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOptionTabulation_Upto20 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOptionTabulation_Upto30 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOptionTabulation_Upto50 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOptionTabulation_Upto100 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemOptionTabulation_All = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemHelp_About = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMain = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonVisualizeDirectory = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSplitButtonBackHistory = new System.Windows.Forms.ToolStripSplitButton();
      this.toolStripSplitButtonForwardHistory = new System.Windows.Forms.ToolStripSplitButton();
      this.toolStripButtonAscendDirectory = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonAbortVisualize = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolTipElementAtCursor = new System.Windows.Forms.ToolTip(this.components);
      this.contextMenuStripSearchQuery = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemSearchQuery_Clear = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemSearchQuery_Separator = new System.Windows.Forms.ToolStripSeparator();
      this.textBoxTabulatorTitle = new System.Windows.Forms.TextBox();
      this.textBoxSearch = new Selraren.Windows.Forms.QueryTextBox();
      this.toolStripContainerMain.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainerMain.ContentPanel.SuspendLayout();
      this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
      this.toolStripContainerMain.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.splitContainerMain.Panel1.SuspendLayout();
      this.splitContainerMain.Panel2.SuspendLayout();
      this.splitContainerMain.SuspendLayout();
      this.splitContainerGraph.Panel1.SuspendLayout();
      this.splitContainerGraph.Panel2.SuspendLayout();
      this.splitContainerGraph.SuspendLayout();
      this.panelSearchQuery.SuspendLayout();
      this.panelStartUpOperation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxViewer)).BeginInit();
      this.menuStripMain.SuspendLayout();
      this.toolStripMain.SuspendLayout();
      this.contextMenuStripSearchQuery.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainerMain
      // 
      // 
      // toolStripContainerMain.BottomToolStripPanel
      // 
      this.toolStripContainerMain.BottomToolStripPanel.Controls.Add(this.statusStrip1);
      // 
      // toolStripContainerMain.ContentPanel
      // 
      this.toolStripContainerMain.ContentPanel.Controls.Add(this.splitContainerMain);
      this.toolStripContainerMain.ContentPanel.Size = new System.Drawing.Size(784, 490);
      this.toolStripContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainerMain.LeftToolStripPanelVisible = false;
      this.toolStripContainerMain.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainerMain.Name = "toolStripContainerMain";
      this.toolStripContainerMain.RightToolStripPanelVisible = false;
      this.toolStripContainerMain.Size = new System.Drawing.Size(784, 563);
      this.toolStripContainerMain.TabIndex = 6;
      this.toolStripContainerMain.Text = "toolStripContainer1";
      // 
      // toolStripContainerMain.TopToolStripPanel
      // 
      this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.menuStripMain);
      this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.toolStripMain);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBarStatus,
            this.toolStripStatusLabelStatus});
      this.statusStrip1.Location = new System.Drawing.Point(0, 0);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(784, 22);
      this.statusStrip1.TabIndex = 0;
      // 
      // toolStripProgressBarStatus
      // 
      this.toolStripProgressBarStatus.Name = "toolStripProgressBarStatus";
      this.toolStripProgressBarStatus.Size = new System.Drawing.Size(100, 16);
      // 
      // toolStripStatusLabelStatus
      // 
      this.toolStripStatusLabelStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripStatusLabelStatus.Name = "toolStripStatusLabelStatus";
      this.toolStripStatusLabelStatus.Size = new System.Drawing.Size(667, 17);
      this.toolStripStatusLabelStatus.Spring = true;
      this.toolStripStatusLabelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // splitContainerMain
      // 
      this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
      this.splitContainerMain.Name = "splitContainerMain";
      // 
      // splitContainerMain.Panel1
      // 
      this.splitContainerMain.Panel1.Controls.Add(this.splitContainerGraph);
      // 
      // splitContainerMain.Panel2
      // 
      this.splitContainerMain.Panel2.Controls.Add(this.textBoxTabulatorTitle);
      this.splitContainerMain.Panel2.Controls.Add(this.listViewTabulator);
      this.splitContainerMain.Size = new System.Drawing.Size(784, 490);
      this.splitContainerMain.SplitterDistance = 540;
      this.splitContainerMain.TabIndex = 6;
      // 
      // splitContainerGraph
      // 
      this.splitContainerGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainerGraph.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerGraph.IsSplitterFixed = true;
      this.splitContainerGraph.Location = new System.Drawing.Point(0, 0);
      this.splitContainerGraph.Name = "splitContainerGraph";
      this.splitContainerGraph.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainerGraph.Panel1
      // 
      this.splitContainerGraph.Panel1.Controls.Add(this.panelSearchQuery);
      this.splitContainerGraph.Panel1.Controls.Add(this.textBoxStatistics);
      // 
      // splitContainerGraph.Panel2
      // 
      this.splitContainerGraph.Panel2.Controls.Add(this.panelStartUpOperation);
      this.splitContainerGraph.Panel2.Controls.Add(this.pictureBoxViewer);
      this.splitContainerGraph.Size = new System.Drawing.Size(540, 490);
      this.splitContainerGraph.SplitterDistance = 70;
      this.splitContainerGraph.TabIndex = 0;
      // 
      // panelSearchQuery
      // 
      this.panelSearchQuery.Controls.Add(this.buttonSearchQuery);
      this.panelSearchQuery.Controls.Add(this.label1);
      this.panelSearchQuery.Controls.Add(this.textBoxSearch);
      this.panelSearchQuery.Controls.Add(this.radioButtonSearchRegex);
      this.panelSearchQuery.Controls.Add(this.radioButtonSearchWildCard);
      this.panelSearchQuery.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelSearchQuery.Location = new System.Drawing.Point(0, 0);
      this.panelSearchQuery.Name = "panelSearchQuery";
      this.panelSearchQuery.Size = new System.Drawing.Size(540, 30);
      this.panelSearchQuery.TabIndex = 2;
      // 
      // buttonSearchQuery
      // 
      this.buttonSearchQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSearchQuery.Location = new System.Drawing.Point(335, 6);
      this.buttonSearchQuery.Name = "buttonSearchQuery";
      this.buttonSearchQuery.Size = new System.Drawing.Size(27, 19);
      this.buttonSearchQuery.TabIndex = 5;
      this.buttonSearchQuery.Text = "...";
      this.buttonSearchQuery.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(29, 12);
      this.label1.TabIndex = 0;
      this.label1.Text = "検索";
      // 
      // radioButtonSearchRegex
      // 
      this.radioButtonSearchRegex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.radioButtonSearchRegex.AutoSize = true;
      this.radioButtonSearchRegex.Location = new System.Drawing.Point(462, 7);
      this.radioButtonSearchRegex.Name = "radioButtonSearchRegex";
      this.radioButtonSearchRegex.Size = new System.Drawing.Size(71, 16);
      this.radioButtonSearchRegex.TabIndex = 3;
      this.radioButtonSearchRegex.TabStop = true;
      this.radioButtonSearchRegex.Text = "正規表現";
      this.radioButtonSearchRegex.UseVisualStyleBackColor = true;
      // 
      // radioButtonSearchWildCard
      // 
      this.radioButtonSearchWildCard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.radioButtonSearchWildCard.AutoSize = true;
      this.radioButtonSearchWildCard.Checked = true;
      this.radioButtonSearchWildCard.Location = new System.Drawing.Point(368, 7);
      this.radioButtonSearchWildCard.Name = "radioButtonSearchWildCard";
      this.radioButtonSearchWildCard.Size = new System.Drawing.Size(88, 16);
      this.radioButtonSearchWildCard.TabIndex = 2;
      this.radioButtonSearchWildCard.TabStop = true;
      this.radioButtonSearchWildCard.Text = "ワイルドカード";
      this.radioButtonSearchWildCard.UseVisualStyleBackColor = true;
      // 
      // textBoxStatistics
      // 
      this.textBoxStatistics.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxStatistics.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.textBoxStatistics.Location = new System.Drawing.Point(0, 31);
      this.textBoxStatistics.Multiline = true;
      this.textBoxStatistics.Name = "textBoxStatistics";
      this.textBoxStatistics.ReadOnly = true;
      this.textBoxStatistics.Size = new System.Drawing.Size(540, 39);
      this.textBoxStatistics.TabIndex = 4;
      // 
      // panelStartUpOperation
      // 
      this.panelStartUpOperation.Controls.Add(this.buttonStartUpVisualize_SelectDirectory);
      this.panelStartUpOperation.Controls.Add(this.buttonStartUpVisualize_MyDocuments);
      this.panelStartUpOperation.Location = new System.Drawing.Point(48, 33);
      this.panelStartUpOperation.Name = "panelStartUpOperation";
      this.panelStartUpOperation.Size = new System.Drawing.Size(298, 48);
      this.panelStartUpOperation.TabIndex = 1;
      // 
      // buttonStartUpVisualize_SelectDirectory
      // 
      this.buttonStartUpVisualize_SelectDirectory.Location = new System.Drawing.Point(140, 3);
      this.buttonStartUpVisualize_SelectDirectory.Name = "buttonStartUpVisualize_SelectDirectory";
      this.buttonStartUpVisualize_SelectDirectory.Size = new System.Drawing.Size(150, 37);
      this.buttonStartUpVisualize_SelectDirectory.TabIndex = 1;
      this.buttonStartUpVisualize_SelectDirectory.Text = "フォルダを指定して解析";
      this.buttonStartUpVisualize_SelectDirectory.UseVisualStyleBackColor = true;
      // 
      // buttonStartUpVisualize_MyDocuments
      // 
      this.buttonStartUpVisualize_MyDocuments.Location = new System.Drawing.Point(3, 3);
      this.buttonStartUpVisualize_MyDocuments.Name = "buttonStartUpVisualize_MyDocuments";
      this.buttonStartUpVisualize_MyDocuments.Size = new System.Drawing.Size(131, 37);
      this.buttonStartUpVisualize_MyDocuments.TabIndex = 0;
      this.buttonStartUpVisualize_MyDocuments.Text = "マイドキュメントを解析";
      this.buttonStartUpVisualize_MyDocuments.UseVisualStyleBackColor = true;
      // 
      // pictureBoxViewer
      // 
      this.pictureBoxViewer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBoxViewer.Location = new System.Drawing.Point(0, 0);
      this.pictureBoxViewer.Name = "pictureBoxViewer";
      this.pictureBoxViewer.Size = new System.Drawing.Size(540, 416);
      this.pictureBoxViewer.TabIndex = 0;
      this.pictureBoxViewer.TabStop = false;
      // 
      // listViewTabulator
      // 
      this.listViewTabulator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.listViewTabulator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.listViewTabulator.Location = new System.Drawing.Point(0, 21);
      this.listViewTabulator.Name = "listViewTabulator";
      this.listViewTabulator.Size = new System.Drawing.Size(240, 469);
      this.listViewTabulator.TabIndex = 0;
      this.listViewTabulator.UseCompatibleStateImageBehavior = false;
      // 
      // menuStripMain
      // 
      this.menuStripMain.Dock = System.Windows.Forms.DockStyle.None;
      this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.toolStripMenuItemVisualize,
            this.toolStripMenuItemOption,
            this.toolStripMenuItemHelp});
      this.menuStripMain.Location = new System.Drawing.Point(0, 0);
      this.menuStripMain.Name = "menuStripMain";
      this.menuStripMain.Size = new System.Drawing.Size(784, 26);
      this.menuStripMain.TabIndex = 0;
      this.menuStripMain.Text = "menuStripMain";
      // 
      // toolStripMenuItemFile
      // 
      this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile_Save,
            this.toolStripMenuItem3,
            this.toolStripMenuItemFile_Quit});
      this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
      this.toolStripMenuItemFile.Size = new System.Drawing.Size(85, 22);
      this.toolStripMenuItemFile.Text = "ファイル(&F)";
      // 
      // toolStripMenuItemFile_Save
      // 
      this.toolStripMenuItemFile_Save.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFileSave_Graph,
            this.toolStripMenuItem4,
            this.toolStripMenuItemFileSave_Xml,
            this.toolStripMenuItemFileSave_Csv});
      this.toolStripMenuItemFile_Save.Name = "toolStripMenuItemFile_Save";
      this.toolStripMenuItemFile_Save.Size = new System.Drawing.Size(118, 22);
      this.toolStripMenuItemFile_Save.Text = "保存(&S)";
      // 
      // toolStripMenuItemFileSave_Graph
      // 
      this.toolStripMenuItemFileSave_Graph.Name = "toolStripMenuItemFileSave_Graph";
      this.toolStripMenuItemFileSave_Graph.Size = new System.Drawing.Size(143, 22);
      this.toolStripMenuItemFileSave_Graph.Text = "グラフ(&G)";
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(140, 6);
      // 
      // toolStripMenuItemFileSave_Xml
      // 
      this.toolStripMenuItemFileSave_Xml.Name = "toolStripMenuItemFileSave_Xml";
      this.toolStripMenuItemFileSave_Xml.Size = new System.Drawing.Size(143, 22);
      this.toolStripMenuItemFileSave_Xml.Text = "XML形式(&X)";
      // 
      // toolStripMenuItemFileSave_Csv
      // 
      this.toolStripMenuItemFileSave_Csv.Name = "toolStripMenuItemFileSave_Csv";
      this.toolStripMenuItemFileSave_Csv.Size = new System.Drawing.Size(143, 22);
      this.toolStripMenuItemFileSave_Csv.Text = "CSV形式(&C)";
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(115, 6);
      // 
      // toolStripMenuItemFile_Quit
      // 
      this.toolStripMenuItemFile_Quit.Name = "toolStripMenuItemFile_Quit";
      this.toolStripMenuItemFile_Quit.Size = new System.Drawing.Size(118, 22);
      this.toolStripMenuItemFile_Quit.Text = "終了(&X)";
      // 
      // toolStripMenuItemVisualize
      // 
      this.toolStripMenuItemVisualize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemVisualize_Directory,
            this.toolStripMenuItem1,
            this.toolStripMenuItemVisualize_History,
            this.toolStripMenuItem6,
            this.toolStripMenuItemVisualize_Abort,
            this.toolStripMenuItem2});
      this.toolStripMenuItemVisualize.Name = "toolStripMenuItemVisualize";
      this.toolStripMenuItemVisualize.Size = new System.Drawing.Size(62, 22);
      this.toolStripMenuItemVisualize.Text = "解析(&A)";
      // 
      // toolStripMenuItemVisualize_Directory
      // 
      this.toolStripMenuItemVisualize_Directory.Name = "toolStripMenuItemVisualize_Directory";
      this.toolStripMenuItemVisualize_Directory.Size = new System.Drawing.Size(178, 22);
      this.toolStripMenuItemVisualize_Directory.Text = "フォルダを選択(&S)";
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 6);
      // 
      // toolStripMenuItemVisualize_History
      // 
      this.toolStripMenuItemVisualize_History.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemVisualize_History_Separator,
            this.toolStripMenuItemVisualize_History_Clear});
      this.toolStripMenuItemVisualize_History.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemVisualize_History.Image")));
      this.toolStripMenuItemVisualize_History.Name = "toolStripMenuItemVisualize_History";
      this.toolStripMenuItemVisualize_History.Size = new System.Drawing.Size(178, 22);
      this.toolStripMenuItemVisualize_History.Text = "履歴(&H)";
      // 
      // toolStripMenuItemVisualize_History_Separator
      // 
      this.toolStripMenuItemVisualize_History_Separator.Name = "toolStripMenuItemVisualize_History_Separator";
      this.toolStripMenuItemVisualize_History_Separator.Size = new System.Drawing.Size(127, 6);
      // 
      // toolStripMenuItemVisualize_History_Clear
      // 
      this.toolStripMenuItemVisualize_History_Clear.Enabled = false;
      this.toolStripMenuItemVisualize_History_Clear.Name = "toolStripMenuItemVisualize_History_Clear";
      this.toolStripMenuItemVisualize_History_Clear.Size = new System.Drawing.Size(130, 22);
      this.toolStripMenuItemVisualize_History_Clear.Text = "クリア(&C)";
      // 
      // toolStripMenuItem6
      // 
      this.toolStripMenuItem6.Name = "toolStripMenuItem6";
      this.toolStripMenuItem6.Size = new System.Drawing.Size(175, 6);
      // 
      // toolStripMenuItemVisualize_Abort
      // 
      this.toolStripMenuItemVisualize_Abort.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemVisualize_Abort.Image")));
      this.toolStripMenuItemVisualize_Abort.Name = "toolStripMenuItemVisualize_Abort";
      this.toolStripMenuItemVisualize_Abort.Size = new System.Drawing.Size(178, 22);
      this.toolStripMenuItemVisualize_Abort.Text = "中断(&X)";
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(175, 6);
      // 
      // toolStripMenuItemOption
      // 
      this.toolStripMenuItemOption.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOption_Graph,
            this.toolStripMenuItem7,
            this.toolStripMenuItemOption_Tabulation});
      this.toolStripMenuItemOption.Name = "toolStripMenuItemOption";
      this.toolStripMenuItemOption.Size = new System.Drawing.Size(99, 22);
      this.toolStripMenuItemOption.Text = "オプション(&O)";
      // 
      // toolStripMenuItemOption_Graph
      // 
      this.toolStripMenuItemOption_Graph.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemOption_Graph.Image")));
      this.toolStripMenuItemOption_Graph.Name = "toolStripMenuItemOption_Graph";
      this.toolStripMenuItemOption_Graph.Size = new System.Drawing.Size(215, 22);
      this.toolStripMenuItemOption_Graph.Text = "グラフのオプション(&G)...";
      // 
      // toolStripMenuItem7
      // 
      this.toolStripMenuItem7.Name = "toolStripMenuItem7";
      this.toolStripMenuItem7.Size = new System.Drawing.Size(212, 6);
      // 
      // toolStripMenuItemOption_Tabulation
      // 
      this.toolStripMenuItemOption_Tabulation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemOptionTabulation_Upto10,
            this.toolStripMenuItemOptionTabulation_Upto20,
            this.toolStripMenuItemOptionTabulation_Upto30,
            this.toolStripMenuItemOptionTabulation_Upto50,
            this.toolStripMenuItemOptionTabulation_Upto100,
            this.toolStripMenuItem5,
            this.toolStripMenuItemOptionTabulation_All});
      this.toolStripMenuItemOption_Tabulation.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemOption_Tabulation.Image")));
      this.toolStripMenuItemOption_Tabulation.Name = "toolStripMenuItemOption_Tabulation";
      this.toolStripMenuItemOption_Tabulation.Size = new System.Drawing.Size(215, 22);
      this.toolStripMenuItemOption_Tabulation.Text = "検索結果(&R)";
      // 
      // toolStripMenuItemOptionTabulation_Upto10
      // 
      this.toolStripMenuItemOptionTabulation_Upto10.Name = "toolStripMenuItemOptionTabulation_Upto10";
      this.toolStripMenuItemOptionTabulation_Upto10.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_Upto10.Text = "&10件まで表示";
      // 
      // toolStripMenuItemOptionTabulation_Upto20
      // 
      this.toolStripMenuItemOptionTabulation_Upto20.Name = "toolStripMenuItemOptionTabulation_Upto20";
      this.toolStripMenuItemOptionTabulation_Upto20.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_Upto20.Text = "&20件まで表示";
      // 
      // toolStripMenuItemOptionTabulation_Upto30
      // 
      this.toolStripMenuItemOptionTabulation_Upto30.Name = "toolStripMenuItemOptionTabulation_Upto30";
      this.toolStripMenuItemOptionTabulation_Upto30.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_Upto30.Text = "&30件まで表示";
      // 
      // toolStripMenuItemOptionTabulation_Upto50
      // 
      this.toolStripMenuItemOptionTabulation_Upto50.Name = "toolStripMenuItemOptionTabulation_Upto50";
      this.toolStripMenuItemOptionTabulation_Upto50.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_Upto50.Text = "&50件まで表示";
      // 
      // toolStripMenuItemOptionTabulation_Upto100
      // 
      this.toolStripMenuItemOptionTabulation_Upto100.Name = "toolStripMenuItemOptionTabulation_Upto100";
      this.toolStripMenuItemOptionTabulation_Upto100.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_Upto100.Text = "1&00件まで表示";
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      this.toolStripMenuItem5.Size = new System.Drawing.Size(154, 6);
      // 
      // toolStripMenuItemOptionTabulation_All
      // 
      this.toolStripMenuItemOptionTabulation_All.Name = "toolStripMenuItemOptionTabulation_All";
      this.toolStripMenuItemOptionTabulation_All.Size = new System.Drawing.Size(157, 22);
      this.toolStripMenuItemOptionTabulation_All.Text = "すべて表示(&A)";
      // 
      // toolStripMenuItemHelp
      // 
      this.toolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemHelp_About});
      this.toolStripMenuItemHelp.Name = "toolStripMenuItemHelp";
      this.toolStripMenuItemHelp.Size = new System.Drawing.Size(75, 22);
      this.toolStripMenuItemHelp.Text = "ヘルプ(&H)";
      // 
      // toolStripMenuItemHelp_About
      // 
      this.toolStripMenuItemHelp_About.Name = "toolStripMenuItemHelp_About";
      this.toolStripMenuItemHelp_About.Size = new System.Drawing.Size(246, 22);
      this.toolStripMenuItemHelp_About.Text = "DirectoryAnalyzerについて(&A)";
      // 
      // toolStripMain
      // 
      this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonVisualizeDirectory,
            this.toolStripSeparator3,
            this.toolStripSplitButtonBackHistory,
            this.toolStripSplitButtonForwardHistory,
            this.toolStripButtonAscendDirectory,
            this.toolStripSeparator1,
            this.toolStripButtonAbortVisualize,
            this.toolStripSeparator2});
      this.toolStripMain.Location = new System.Drawing.Point(3, 26);
      this.toolStripMain.Name = "toolStripMain";
      this.toolStripMain.Size = new System.Drawing.Size(154, 25);
      this.toolStripMain.TabIndex = 1;
      // 
      // toolStripButtonVisualizeDirectory
      // 
      this.toolStripButtonVisualizeDirectory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonVisualizeDirectory.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonVisualizeDirectory.Name = "toolStripButtonVisualizeDirectory";
      this.toolStripButtonVisualizeDirectory.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripButtonVisualizeDirectory.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonVisualizeDirectory.Text = "フォルダを選択して解析";
      this.toolStripButtonVisualizeDirectory.ToolTipText = "フォルダを選択して解析";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripSplitButtonBackHistory
      // 
      this.toolStripSplitButtonBackHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButtonBackHistory.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonBackHistory.Image")));
      this.toolStripSplitButtonBackHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripSplitButtonBackHistory.Name = "toolStripSplitButtonBackHistory";
      this.toolStripSplitButtonBackHistory.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSplitButtonBackHistory.Size = new System.Drawing.Size(32, 22);
      this.toolStripSplitButtonBackHistory.Text = "戻る";
      // 
      // toolStripSplitButtonForwardHistory
      // 
      this.toolStripSplitButtonForwardHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripSplitButtonForwardHistory.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonForwardHistory.Image")));
      this.toolStripSplitButtonForwardHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripSplitButtonForwardHistory.Name = "toolStripSplitButtonForwardHistory";
      this.toolStripSplitButtonForwardHistory.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSplitButtonForwardHistory.Size = new System.Drawing.Size(32, 22);
      this.toolStripSplitButtonForwardHistory.Text = "進む";
      this.toolStripSplitButtonForwardHistory.ToolTipText = "進む";
      // 
      // toolStripButtonAscendDirectory
      // 
      this.toolStripButtonAscendDirectory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAscendDirectory.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAscendDirectory.Image")));
      this.toolStripButtonAscendDirectory.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAscendDirectory.Name = "toolStripButtonAscendDirectory";
      this.toolStripButtonAscendDirectory.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripButtonAscendDirectory.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonAscendDirectory.Text = "一つ上のフォルダ";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonAbortVisualize
      // 
      this.toolStripButtonAbortVisualize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonAbortVisualize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAbortVisualize.Image")));
      this.toolStripButtonAbortVisualize.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonAbortVisualize.Name = "toolStripButtonAbortVisualize";
      this.toolStripButtonAbortVisualize.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripButtonAbortVisualize.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonAbortVisualize.Text = "中断";
      this.toolStripButtonAbortVisualize.ToolTipText = "中断";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolTipElementAtCursor
      // 
      this.toolTipElementAtCursor.AutoPopDelay = 5000;
      this.toolTipElementAtCursor.InitialDelay = 500;
      this.toolTipElementAtCursor.ReshowDelay = 100;
      // 
      // contextMenuStripSearchQuery
      // 
      this.contextMenuStripSearchQuery.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSearchQuery_Clear,
            this.toolStripMenuItemSearchQuery_Separator});
      this.contextMenuStripSearchQuery.Name = "contextMenuStripSearchQuery";
      this.contextMenuStripSearchQuery.Size = new System.Drawing.Size(131, 32);
      // 
      // toolStripMenuItemSearchQuery_Clear
      // 
      this.toolStripMenuItemSearchQuery_Clear.Name = "toolStripMenuItemSearchQuery_Clear";
      this.toolStripMenuItemSearchQuery_Clear.Size = new System.Drawing.Size(130, 22);
      this.toolStripMenuItemSearchQuery_Clear.Text = "クリア(&C)";
      // 
      // toolStripMenuItemSearchQuery_Separator
      // 
      this.toolStripMenuItemSearchQuery_Separator.Name = "toolStripMenuItemSearchQuery_Separator";
      this.toolStripMenuItemSearchQuery_Separator.Size = new System.Drawing.Size(127, 6);
      // 
      // textBoxTabulatorTitle
      // 
      this.textBoxTabulatorTitle.Dock = System.Windows.Forms.DockStyle.Top;
      this.textBoxTabulatorTitle.Location = new System.Drawing.Point(0, 0);
      this.textBoxTabulatorTitle.Name = "textBoxTabulatorTitle";
      this.textBoxTabulatorTitle.ReadOnly = true;
      this.textBoxTabulatorTitle.Size = new System.Drawing.Size(240, 19);
      this.textBoxTabulatorTitle.TabIndex = 1;
      // 
      // textBoxSearch
      // 
      this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxSearch.AutoHighlight = true;
      this.textBoxSearch.Location = new System.Drawing.Point(38, 6);
      this.textBoxSearch.Name = "textBoxSearch";
      this.textBoxSearch.Size = new System.Drawing.Size(291, 19);
      this.textBoxSearch.TabIndex = 1;
      // 
      // MainWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(784, 563);
      this.Controls.Add(this.toolStripContainerMain);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "MainWindow";
      this.Text = "MainWindow";
      this.toolStripContainerMain.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainerMain.BottomToolStripPanel.PerformLayout();
      this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
      this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
      this.toolStripContainerMain.ResumeLayout(false);
      this.toolStripContainerMain.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.splitContainerMain.Panel1.ResumeLayout(false);
      this.splitContainerMain.Panel2.ResumeLayout(false);
      this.splitContainerMain.Panel2.PerformLayout();
      this.splitContainerMain.ResumeLayout(false);
      this.splitContainerGraph.Panel1.ResumeLayout(false);
      this.splitContainerGraph.Panel1.PerformLayout();
      this.splitContainerGraph.Panel2.ResumeLayout(false);
      this.splitContainerGraph.ResumeLayout(false);
      this.panelSearchQuery.ResumeLayout(false);
      this.panelSearchQuery.PerformLayout();
      this.panelStartUpOperation.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxViewer)).EndInit();
      this.menuStripMain.ResumeLayout(false);
      this.menuStripMain.PerformLayout();
      this.toolStripMain.ResumeLayout(false);
      this.toolStripMain.PerformLayout();
      this.contextMenuStripSearchQuery.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
