/*
 * Provides a two-pane base form: a WPF TreeView hosted through an ElementHost on the left, with
 * expand, collapse and search controls, and a top-down workspace panel on the right, with OK,
 * discard and help buttons. Derived forms fill the workspace by overriding SetupWorkspace and
 * store edits by overriding SaveWorkspace. OK calls SaveWorkspace, and discard calls
 * SetupWorkspace to rebuild the workspace. DataChanged and FullPath raise property-change
 * notifications that the constructor's bindings follow, so they drive the button state and the
 * subtitle. A search first collapses the tree and clears the workspace, then grays nodes that do
 * not match and expands the path to each match.
 */
namespace TordeTix.Forms
{
  using AD_Studio_3;

  using TordeTix.Utils;

  using garnolia.Interfaces;
  using garnolia.Utils;

  using AdSharpControls;

  using System.ComponentModel;
  using System.Windows.Controls;

  using TreeView = System.Windows.Controls.TreeView;

  public class TreeViewForm : BaseForm
  {
    #region Fields 

    private bool dataChanged;
	  private string fullPath = "";
    private System.ComponentModel.IContainer components;

	#endregion Fields 

    #region Constructors (1) 

    public TreeViewForm()
    {
      InitializeComponent();

	    // Tree is null until this line, so no tree method may run before the constructor reaches
	    // it.
	    Tree       = new TreeView { BorderThickness = new System.Windows.Thickness(0.0) };
	    elementHost1.Child = Tree;

      // The designer creates both buttons disabled, and these bindings keep their Enabled state
      // equal to DataChanged from here on.
      buttonOK.DataBindings.Add("Enabled", this, "DataChanged");
      buttonCancel.DataBindings.Add("Enabled", this, "DataChanged");
      DataBindings.Add("Subtitle", this, "FullPath");
      // The handler runs on every layout pass, so controls added to the workspace later also take
      // the panel width.
      WorkspaceTablePanel.Layout += WorkspaceTablePanel_Layout;

      TitleVisible = true;

      Localize();
    }
    #endregion Constructors 

    #region Properties 

    public bool DataChanged
    {
      get => dataChanged;
      set
      {
        // The notification fires only on a real change, so setting the same value again does not
        // refresh the bindings.
        if (dataChanged != value)
        {
          dataChanged = value;
          OnPropertyChanged("DataChanged");
        }
      }
    }

    public System.Windows.Forms.FlowLayoutPanel WorkspaceTablePanel { get { return flowLayoutPanel1; } }

    public System.Windows.Forms.Button ButtonOk { get { return buttonOK; } }

    public System.Windows.Forms.Button ButtonCancel { get { return buttonCancel; } }

    public System.Windows.Forms.Button ButtonHelp { get { return buttonHelp; } }

    public string FullPath
    {
      get => fullPath;
      set
      {
        if (fullPath != value)
        {
          fullPath = value;
          OnPropertyChanged("FullPath");
        }
      }
    }

    public string HelpText { get; set; } = "";

    /// <summary>
    /// Assigning a new tree later does not change elementHost1.Child, which keeps the tree created
    /// in the constructor.
    /// </summary>
    public TreeView Tree { get; set; }

    public IGroupNode TreeGroup { get; set; }

    public bool TreeVisible { get { return !splitCont.Panel1Collapsed; } set { splitCont.Panel1Collapsed = !value; } }

    public bool WorkspaceVisible { get { return !splitCont.Panel2Collapsed; } set { splitCont.Panel2Collapsed = !value; } }

    #endregion Properties 

    #region Methods 

    /// <summary>
    /// Removing index 0 in a loop avoids changing the collection while enumerating it. Each control
    /// is disposed after removal. Resetting DataChanged disables OK and discard.
    /// </summary>
    public void ClearWorkspace()
    {
      while (WorkspaceTablePanel.Controls.Count > 0)
      {
        var control = WorkspaceTablePanel.Controls[0];
        WorkspaceTablePanel.Controls.RemoveAt(0);
        control.Dispose();
      }

      HelpText = "";

      DataChanged = false;
    }

    /// <summary>
    /// This also clears the workspace, so unsaved edits are dropped without calling SaveWorkspace.
    /// </summary>
    public void CollapseAll()
    {
      foreach (TreeViewItem firstLevelNode in Tree.Items)
      {
        CollapseAllRec(firstLevelNode);
        firstLevelNode.IsExpanded = false;
      }

      ClearWorkspace();
    }

    public void ExpandAll()
    {
      foreach (TreeViewItem firstLevelNode in Tree.Items)
      {
        ExpandAllRec(firstLevelNode);
        firstLevelNode.IsExpanded = true;
      }

      ClearWorkspace();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    public virtual void SaveWorkspace() { }

    public virtual void SetupWorkspace()
    {
	    ClearWorkspace();
    }

    #region Tree Management 

    /// <summary>
    /// The path is built by walking up Parent while it is a TreeViewItem and prepending each header
    /// with " / ". For example, leaf C under B under root A gives "A / B / C". A null item gives an
    /// empty string.
    /// </summary>
    private static string GetSelectedValuePath(TreeViewItem item)
    {
      var selected_value = $"{item?.Header}";

      while ((item?.Parent != null) && (item?.Parent is TreeViewItem))
      {
        item           = item?.Parent as TreeViewItem;
        selected_value = $"{item?.Header} / {selected_value}";
      }

      return selected_value;
    }

    /// <summary>
    /// This expands the item and then its ancestors. The climb stops at the first parent whose
    /// exact type is not TreeViewItem, such as the TreeView itself.
    /// </summary>
    private static void EnsureVisible(TreeViewItem item)
    {
      if (item == null) return;
      item.IsExpanded = true;
      if (item.Parent.GetType().Equals(typeof(TreeViewItem))) EnsureVisible(item.Parent as TreeViewItem);
    }

    /// <summary>
    /// Descendants are expanded depth-first, and the callers expand the top-level nodes themselves.
    /// </summary>
    private void ExpandAllRec(TreeViewItem item)
    {
      foreach (TreeViewItem childNode in item.Items)
      {
        ExpandAllRec(childNode);
        childNode.IsExpanded = true;
      }
    }

    private void CollapseAllRec(TreeViewItem item)
    {
      foreach (TreeViewItem childNode in item.Items)
      {
        CollapseAllRec(childNode);
        childNode.IsExpanded = false;
      }
    }

    private void FindTreeNodes(string text)
    {
      // Collapsing first means only the paths to matches stay expanded. Through CollapseAll, this
      // also clears the workspace.
      CollapseAll();
      FindTreeNodes(Tree.Items, text);
    }

    private void FindTreeNodes(ItemCollection tree_nodes, string search)
    {
      foreach (TreeViewItem node in tree_nodes)
      {
        // The match is a case-insensitive substring test. An empty search matches every node, so
        // every node turns black and is expanded.
        if (node.Header.ToString().ToLower().Contains(search.ToLower()))
        {
          node.Foreground = System.Windows.Media.Brushes.Black;
          EnsureVisible(node);
          if (!string.IsNullOrEmpty(search)) node.IsExpanded = true;
        }
        else
        {
          node.Foreground = System.Windows.Media.Brushes.Gray;
        }

        // The recursion continues into children whether or not the parent matched.
        if (node.Items.Count > 0) FindTreeNodes(node.Items, search);
      }
    }

    /// <summary>
    /// This restores only the colors and leaves expansion as it is.
    /// </summary>
    private void ResetTreeNodes()
    {
      ResetTreeNodes(Tree.Items);
    }

    private void ResetTreeNodes(ItemCollection tree_nodes)
    {
      foreach (TreeViewItem node in tree_nodes)
      {
        node.Foreground = System.Windows.Media.Brushes.Black;
        if (node.Items.Count > 0) ResetTreeNodes(node.Items);
      }
    }

    #endregion Tree Management 

    private void AddToHistory(string item)
    {
      // Empty and duplicate terms are not added to the history, but the search still runs for
      // them.
      if ((item != "") && !comboSearch.Items.Contains(item)) comboSearch.Items.Add(item);
      FindTreeNodes(item);
    }

    /// <summary>
    /// Resizes the WorkspaceTablePanel Items to the actual panel width (makes it resizeable)
    /// </summary>
    private void WorkspaceTablePanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
    {
      foreach (System.Windows.Forms.Control control in WorkspaceTablePanel.Controls) control.Width = WorkspaceTablePanel.Width;
    }

    #endregion Methods 

    #region Events 

    public override void Localize()
    {
      ButtonOk.Text = AppStrings.Ok;
      SetToolTip(ButtonOk, AppStrings.TooltipOk);
      ButtonCancel.Text = AppStrings.Cancel;
      SetToolTip(ButtonCancel, AppStrings.TooltipCancel);
      ButtonHelp.Text = AppStrings.Help;
      SetToolTip(ButtonHelp, AppStrings.TooltipHelp);
    }

    private void buttonTreeMenuExpand_Click(object sender, System.EventArgs e)
    {
      ExpandAll();
    }

    private void buttonTreeMenuCollapse_Click(object sender, System.EventArgs e)
    {
      CollapseAll();
    }

    private void buttonTreeMenuSearch_Click(object sender, System.EventArgs e)
    {
      AddToHistory(comboSearch.Text);
    }

    private void comboSearch_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      FindTreeNodes(comboSearch.Text);
    }

    private void comboSearch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      // A carriage return is the Enter key, so pressing Enter searches and records the term.
      if (e.KeyChar == '\r') AddToHistory(comboSearch.Text);
    }

    private void buttonTreeMenuClear_Click(object sender, System.EventArgs e)
    {
      // Setting the text does not start a search, so only the colors are reset.
      comboSearch.Text = "";
      ResetTreeNodes();
    }

    #endregion Events 

    #region Form Events (3) 

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      // In the base class, SetupWorkspace clears the workspace, which resets DataChanged and
      // disables both buttons.
      SetupWorkspace();
    }

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      // DataChanged is not reset here, so the buttons stay enabled unless SaveWorkspace clears the
      // flag.
      SaveWorkspace();
    }

    private void buttonHelp_Click(object sender, System.EventArgs e)
    {
      // HelpText is emptied by ClearWorkspace, so derived forms must set it again after each
      // setup.
      MessageUtils.Info(HelpText);
    }

    #endregion Form Events 

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
	  this.splitCont = new System.Windows.Forms.SplitContainer();
	  this.panTree = new System.Windows.Forms.TableLayoutPanel();
	  this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
	  this.panTreeMenu = new System.Windows.Forms.Panel();
	  this.buttonTreeMenuClear = new System.Windows.Forms.Button();
	  this.comboSearch = new System.Windows.Forms.ComboBox();
	  this.buttonTreeMenuSearch = new System.Windows.Forms.Button();
	  this.buttonTreeMenuCollapse = new System.Windows.Forms.Button();
	  this.buttonTreeMenuExpand = new System.Windows.Forms.Button();
	  this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
	  this.panDetailLabel = new System.Windows.Forms.Panel();
	  this.buttonHelp = new AdSharpControls.GroupButton();
	  this.buttonCancel = new AdSharpControls.GroupButton();
	  this.buttonOK = new AdSharpControls.GroupButton();
	  ((System.ComponentModel.ISupportInitialize)(this.splitCont)).BeginInit();
	  this.splitCont.Panel1.SuspendLayout();
	  this.splitCont.Panel2.SuspendLayout();
	  this.splitCont.SuspendLayout();
	  this.panTree.SuspendLayout();
	  this.panTreeMenu.SuspendLayout();
	  this.panDetailLabel.SuspendLayout();
	  this.SuspendLayout();
	  // 
	  // panel1
	  // 
	  this.panel1.Size = new System.Drawing.Size(1103, 626);
	  // 
	  // splitCont
	  // 
	  this.splitCont.BackColor = System.Drawing.Color.Transparent;
	  this.splitCont.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.splitCont.Location = new System.Drawing.Point(0, 35);
	  this.splitCont.Margin = new System.Windows.Forms.Padding(0);
	  this.splitCont.Name = "splitCont";
	  // 
	  // splitCont.Panel1
	  // 
	  this.splitCont.Panel1.BackColor = System.Drawing.Color.Transparent;
	  this.splitCont.Panel1.Controls.Add(this.panTree);
	  this.splitCont.Panel1.Controls.Add(this.panTreeMenu);
	  this.splitCont.Panel1MinSize = 250;
	  // 
	  // splitCont.Panel2
	  // 
	  this.splitCont.Panel2.BackColor = System.Drawing.Color.Transparent;
	  this.splitCont.Panel2.Controls.Add(this.flowLayoutPanel1);
	  this.splitCont.Panel2.Controls.Add(this.panDetailLabel);
	  this.splitCont.Size = new System.Drawing.Size(1103, 626);
	  this.splitCont.SplitterDistance = 354;
	  this.splitCont.SplitterIncrement = 10;
	  this.splitCont.SplitterWidth = 6;
	  this.splitCont.TabIndex = 0;
	  // 
	  // panTree
	  // 
	  this.panTree.BackColor = System.Drawing.Color.Transparent;
	  this.panTree.ColumnCount = 1;
	  this.panTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
	  this.panTree.Controls.Add(this.elementHost1, 0, 0);
	  this.panTree.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.panTree.Location = new System.Drawing.Point(0, 42);
	  this.panTree.Margin = new System.Windows.Forms.Padding(4);
	  this.panTree.Name = "panTree";
	  this.panTree.Padding = new System.Windows.Forms.Padding(10, 10, 0, 0);
	  this.panTree.RowCount = 1;
	  this.panTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
	  this.panTree.Size = new System.Drawing.Size(354, 584);
	  this.panTree.TabIndex = 2;
	  // 
	  // elementHost1
	  // 
	  this.elementHost1.BackColor = System.Drawing.Color.Transparent;
	  this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.elementHost1.Location = new System.Drawing.Point(10, 10);
	  this.elementHost1.Margin = new System.Windows.Forms.Padding(0);
	  this.elementHost1.Name = "elementHost1";
	  this.elementHost1.Size = new System.Drawing.Size(344, 574);
	  this.elementHost1.TabIndex = 1;
	  this.elementHost1.Text = "elementHost1";
	  // 
	  // panTreeMenu
	  // 
	  this.panTreeMenu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
	  this.panTreeMenu.BackColor = System.Drawing.SystemColors.Control;
	  this.panTreeMenu.Controls.Add(this.buttonTreeMenuClear);
	  this.panTreeMenu.Controls.Add(this.comboSearch);
	  this.panTreeMenu.Controls.Add(this.buttonTreeMenuSearch);
	  this.panTreeMenu.Controls.Add(this.buttonTreeMenuCollapse);
	  this.panTreeMenu.Controls.Add(this.buttonTreeMenuExpand);
	  this.panTreeMenu.Dock = System.Windows.Forms.DockStyle.Top;
	  this.panTreeMenu.Location = new System.Drawing.Point(0, 0);
	  this.panTreeMenu.Margin = new System.Windows.Forms.Padding(0);
	  this.panTreeMenu.MinimumSize = new System.Drawing.Size(333, 0);
	  this.panTreeMenu.Name = "panTreeMenu";
	  this.panTreeMenu.Size = new System.Drawing.Size(354, 42);
	  this.panTreeMenu.TabIndex = 0;
	  // 
	  // buttonTreeMenuClear
	  // 
	  this.buttonTreeMenuClear.Anchor = System.Windows.Forms.AnchorStyles.Right;
	  this.buttonTreeMenuClear.BackColor = System.Drawing.SystemColors.Control;
	  this.buttonTreeMenuClear.FlatAppearance.BorderSize = 0;
	  this.buttonTreeMenuClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonTreeMenuClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.buttonTreeMenuClear.Image = global::AD_Studio_3.Properties.Resources.Colebemis_Feather_Delete_32;
	  this.buttonTreeMenuClear.Location = new System.Drawing.Point(302, -1);
	  this.buttonTreeMenuClear.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonTreeMenuClear.Name = "buttonTreeMenuClear";
	  this.buttonTreeMenuClear.Size = new System.Drawing.Size(52, 42);
	  this.buttonTreeMenuClear.TabIndex = 3;
	  this.buttonTreeMenuClear.UseVisualStyleBackColor = false;
	  this.buttonTreeMenuClear.Click += new System.EventHandler(this.buttonTreeMenuClear_Click);
	  // 
	  // comboSearch
	  // 
	  this.comboSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
	  this.comboSearch.FormattingEnabled = true;
	  this.comboSearch.Location = new System.Drawing.Point(107, 10);
	  this.comboSearch.Margin = new System.Windows.Forms.Padding(4);
	  this.comboSearch.Name = "comboSearch";
	  this.comboSearch.Size = new System.Drawing.Size(140, 24);
	  this.comboSearch.TabIndex = 2;
	  this.comboSearch.SelectedIndexChanged += new System.EventHandler(this.comboSearch_SelectedIndexChanged);
	  this.comboSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboSearch_KeyPress);
	  // 
	  // buttonTreeMenuSearch
	  // 
	  this.buttonTreeMenuSearch.Anchor = System.Windows.Forms.AnchorStyles.Right;
	  this.buttonTreeMenuSearch.BackColor = System.Drawing.SystemColors.Control;
	  this.buttonTreeMenuSearch.FlatAppearance.BorderSize = 0;
	  this.buttonTreeMenuSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonTreeMenuSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.buttonTreeMenuSearch.Image = global::AD_Studio_3.Properties.Resources.Github_Octicons_Search_24_32;
	  this.buttonTreeMenuSearch.Location = new System.Drawing.Point(251, 0);
	  this.buttonTreeMenuSearch.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonTreeMenuSearch.Name = "buttonTreeMenuSearch";
	  this.buttonTreeMenuSearch.Size = new System.Drawing.Size(52, 42);
	  this.buttonTreeMenuSearch.TabIndex = 2;
	  this.buttonTreeMenuSearch.UseVisualStyleBackColor = false;
	  this.buttonTreeMenuSearch.Click += new System.EventHandler(this.buttonTreeMenuSearch_Click);
	  // 
	  // buttonTreeMenuCollapse
	  // 
	  this.buttonTreeMenuCollapse.Anchor = System.Windows.Forms.AnchorStyles.Left;
	  this.buttonTreeMenuCollapse.BackColor = System.Drawing.SystemColors.Control;
	  this.buttonTreeMenuCollapse.FlatAppearance.BorderSize = 0;
	  this.buttonTreeMenuCollapse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonTreeMenuCollapse.Image = global::AD_Studio_3.Properties.Resources.Ionic_Ionicons_Contract_sharp_32;
	  this.buttonTreeMenuCollapse.Location = new System.Drawing.Point(52, 0);
	  this.buttonTreeMenuCollapse.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonTreeMenuCollapse.Name = "buttonTreeMenuCollapse";
	  this.buttonTreeMenuCollapse.Size = new System.Drawing.Size(52, 42);
	  this.buttonTreeMenuCollapse.TabIndex = 1;
	  this.buttonTreeMenuCollapse.UseVisualStyleBackColor = false;
	  this.buttonTreeMenuCollapse.Click += new System.EventHandler(this.buttonTreeMenuCollapse_Click);
	  // 
	  // buttonTreeMenuExpand
	  // 
	  this.buttonTreeMenuExpand.Anchor = System.Windows.Forms.AnchorStyles.Left;
	  this.buttonTreeMenuExpand.BackColor = System.Drawing.SystemColors.Control;
	  this.buttonTreeMenuExpand.FlatAppearance.BorderSize = 0;
	  this.buttonTreeMenuExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonTreeMenuExpand.Image = global::AD_Studio_3.Properties.Resources.Ionic_Ionicons_Expand_sharp_32;
	  this.buttonTreeMenuExpand.Location = new System.Drawing.Point(0, 0);
	  this.buttonTreeMenuExpand.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonTreeMenuExpand.Name = "buttonTreeMenuExpand";
	  this.buttonTreeMenuExpand.Size = new System.Drawing.Size(52, 42);
	  this.buttonTreeMenuExpand.TabIndex = 0;
	  this.buttonTreeMenuExpand.UseVisualStyleBackColor = false;
	  this.buttonTreeMenuExpand.Click += new System.EventHandler(this.buttonTreeMenuExpand_Click);
	  // 
	  // flowLayoutPanel1
	  // 
	  this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
	  this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
	  this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 42);
	  this.flowLayoutPanel1.Name = "flowLayoutPanel1";
	  this.flowLayoutPanel1.Size = new System.Drawing.Size(743, 584);
	  this.flowLayoutPanel1.TabIndex = 2;
	  // 
	  // panDetailLabel
	  // 
	  this.panDetailLabel.BackColor = System.Drawing.SystemColors.Control;
	  this.panDetailLabel.Controls.Add(this.buttonHelp);
	  this.panDetailLabel.Controls.Add(this.buttonCancel);
	  this.panDetailLabel.Controls.Add(this.buttonOK);
	  this.panDetailLabel.Dock = System.Windows.Forms.DockStyle.Top;
	  this.panDetailLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.panDetailLabel.Location = new System.Drawing.Point(0, 0);
	  this.panDetailLabel.Margin = new System.Windows.Forms.Padding(0);
	  this.panDetailLabel.Name = "panDetailLabel";
	  this.panDetailLabel.Size = new System.Drawing.Size(743, 42);
	  this.panDetailLabel.TabIndex = 1;
	  // 
	  // buttonHelp
	  // 
	  this.buttonHelp.FlatAppearance.BorderSize = 0;
	  this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonHelp.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.buttonHelp.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
	  this.buttonHelp.IsIndependent = true;
	  this.buttonHelp.Location = new System.Drawing.Point(285, 4);
	  this.buttonHelp.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonHelp.Name = "buttonHelp";
	  this.buttonHelp.Size = new System.Drawing.Size(130, 33);
	  this.buttonHelp.TabIndex = 3;
	  this.buttonHelp.Text = "Hilfe";
	  this.buttonHelp.UseVisualStyleBackColor = false;
	  this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
	  // 
	  // buttonCancel
	  // 
	  this.buttonCancel.Enabled = false;
	  this.buttonCancel.FlatAppearance.BorderSize = 0;
	  this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonCancel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.buttonCancel.ForeColor = System.Drawing.Color.Red;
	  this.buttonCancel.IsIndependent = true;
	  this.buttonCancel.Location = new System.Drawing.Point(150, 4);
	  this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonCancel.Name = "buttonCancel";
	  this.buttonCancel.Size = new System.Drawing.Size(130, 33);
	  this.buttonCancel.TabIndex = 2;
	  this.buttonCancel.Text = "Verwerfen";
	  this.buttonCancel.UseVisualStyleBackColor = true;
	  this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
	  // 
	  // buttonOK
	  // 
	  this.buttonOK.Enabled = false;
	  this.buttonOK.FlatAppearance.BorderSize = 0;
	  this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
	  this.buttonOK.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	  this.buttonOK.ForeColor = System.Drawing.Color.Green;
	  this.buttonOK.IsIndependent = true;
	  this.buttonOK.Location = new System.Drawing.Point(11, 4);
	  this.buttonOK.Margin = new System.Windows.Forms.Padding(0);
	  this.buttonOK.Name = "buttonOK";
	  this.buttonOK.Size = new System.Drawing.Size(130, 33);
	  this.buttonOK.TabIndex = 1;
	  this.buttonOK.Text = "OK";
	  this.buttonOK.UseVisualStyleBackColor = false;
	  this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
	  // 
	  // TreeViewForm
	  // 
	  this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
	  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	  this.BackColor = System.Drawing.SystemColors.Window;
	  this.ClientSize = new System.Drawing.Size(1103, 661);
	  this.Controls.Add(this.splitCont);
	  this.Margin = new System.Windows.Forms.Padding(4);
	  this.Name = "TreeViewForm";
	  this.TitleVisible = true;
	  this.Controls.SetChildIndex(this.panel1, 0);
	  this.Controls.SetChildIndex(this.splitCont, 0);
	  this.splitCont.Panel1.ResumeLayout(false);
	  this.splitCont.Panel2.ResumeLayout(false);
	  ((System.ComponentModel.ISupportInitialize)(this.splitCont)).EndInit();
	  this.splitCont.ResumeLayout(false);
	  this.panTree.ResumeLayout(false);
	  this.panTreeMenu.ResumeLayout(false);
	  this.panDetailLabel.ResumeLayout(false);
	  this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Panel panTreeMenu;
    private System.Windows.Forms.Button buttonTreeMenuCollapse;
    private System.Windows.Forms.Panel panDetailLabel;
    private System.Windows.Forms.Button buttonTreeMenuExpand;
    private System.Windows.Forms.Button buttonTreeMenuSearch;
    private System.Windows.Forms.ComboBox comboSearch;
    private System.Windows.Forms.Button buttonTreeMenuClear;
    private System.Windows.Forms.Integration.ElementHost elementHost1;
    private System.Windows.Forms.TableLayoutPanel panTree;
    /// <summary>
    /// The split container and the three buttons are public, so derived and outside code can reach
    /// them directly.
    /// </summary>
    public System.Windows.Forms.SplitContainer splitCont;
    public AdSharpControls.GroupButton buttonCancel;
    public AdSharpControls.GroupButton buttonOK;
    public AdSharpControls.GroupButton buttonHelp;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
  }
}
