/*
 * Shows a device's parameter tree in a WPF tree view and, for the selected entry, fills a
 * workspace panel with one editor control per value, then saves those editors back on request.
 * CreateTreeView replaces the tree only when a different root group is passed, recursing through
 * groups via CreateTreeViewTree and tagging each tree item with its parameter node. Selecting an
 * item runs SetupWorkspace, which clears the panel and adds an editor either for a single value or
 * for each direct non-group child of a group. Every editor's ValueChanged sets DataChanged, and
 * SaveWorkspace calls Save on every editor and, when none failed, resets DataChanged and rebuilds
 * the panel from the current selection.
 */
using AdSharpControls;
using garnolia.Interfaces;
using TordeTix.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace TordeTix.Forms
{
    public class DataTreeViewForm : TreeViewForm
    {
        private System.ComponentModel.IContainer components = null;

        public DataTreeViewForm()
        {
            InitializeComponent();
            this.Localize();
        }

        /// <summary>
        /// Walks the workspace panel in control order and saves each known editor type; controls of
        /// any other type are passed over. Each save sits in its own try, so an editor that throws
        /// does not keep the remaining editors from saving; the last error is then shown and the
        /// edits stay in the editors.
        /// </summary>
        public override void SaveWorkspace()
        {
            Exception error = null;
            foreach (System.Windows.Forms.Control control in WorkspaceTablePanel.Controls)
            {
                if (control is AdScalarControl scalarControl)
                {
                    try
                    {
                        scalarControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                }
                else if (control is AdScalarRangeControl scalarRangeControl)
                {
                    try
                    {
                        scalarRangeControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                }
                else if (control is AdListControl listControl)
                {
                    try
                    {
                        listControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                    
                }
                else if (control is AdCheckControl checkControl)
                {
                    try
                    {
                        checkControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                    
                }
                else if (control is AdTableControl tableControl)
                {
                    try
                    {
                        tableControl.Save();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    
                }
                else if (control is AdIp4Control ip4Control)
                {
                    try
                    {
                        ip4Control.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                }
                else if (control is AdTimestampControl timestampControl)
                {
                    try
                    {
                        timestampControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                }
                else if (control is AdStringControl stringControl)
                {
                    try
                    {
                        stringControl.Save();
                    }
                    catch (Exception ex) { error = ex; }
                }
                else if (control is AdDocControl docControl)
                {
                    try
                    {
                        docControl.Save();
                    }
                    catch (Exception ex)
                    { 
                        error = ex;
                    }
                    
                }
            }
            if (error != null)
            {
                garnolia.Utils.MessageUtils.Error(error, false);
                return;
            }
            // DataChanged is cleared once every editor has been saved. SetupWorkspace then
            // discards the editors and recreates them from the selected node.
            this.DataChanged = false;
            this.SetupWorkspace();
        }

        /// <summary>
        /// ClearWorkspace runs first so editors from the previous selection never pile up. The
        /// selected item's Tag holds the parameter node set in CreateTreeNode. With nothing
        /// selected, the null-conditional yields null, neither branch matches, and the panel stays
        /// empty.
        /// </summary>
        public override void SetupWorkspace()
        {
            this.ClearWorkspace();
            object selectedItem = ((TreeViewItem)this.Tree.SelectedItem)?.Tag;
            // The group test must come first: group nodes also sit in Childs lists typed as
            // IBaseParNode, so testing IBaseParNode first would show a group as a single value.
            if(selectedItem is IGroupNode groupNode)
            {
                this.SetupGroupNodeWorkspace(groupNode);
            }
            else if(selectedItem is IBaseParNode baseNode)
            {
                this.SetupBaseNodeWorkspace(baseNode);
            }

            // Enabled after every rebuild, even when nothing is selected; InitializeComponent
            // starts the button disabled.
            this.buttonHelp.Enabled = true;
        }

        private void SetupBaseNodeWorkspace(IBaseParNode baseNode)
        {
            this.HelpText = baseNode.GetHelp();
            this.AddDataNode(baseNode);
        }

        private void SetupGroupNodeWorkspace(IGroupNode groupNode)
        {
            // Only direct children are shown. Nested groups are left out because they have their
            // own tree items, and nodes outside the current variants are dropped; AddDataNode
            // repeats the variant check anyway.
            List<IBaseParNode> baseNodes = groupNode.Childs.FindAll((IBaseParNode node) => !(node is IGroupNode) && node.IsInVariants());

            this.HelpText = groupNode.GetHelp();
            baseNodes.ForEach(delegate(IBaseParNode child)
            {
                this.AddDataNode(child);
            });
        }

        /// <summary>
        /// Picks the editor by the node's interface, wires its ValueChanged to DataChanged and
        /// appends it to the panel. isFunction is true only when this form is a
        /// FunctionDataTreeViewForm and goes to every editor except the doc editor. The order of
        /// the type tests decides which editor a node gets if it implements more than one of these
        /// interfaces.
        /// </summary>
        private void AddDataNode(IBaseParNode node)
        {
            try
            {
                if (node.IsInVariants())
                {
                    bool isFunction = this is FunctionDataTreeViewForm;
                    if (node is IScalarParNode scalarNode)
                    {
                        AdScalarControl scalarControl = new AdScalarControl(scalarNode, this.DeviceDriver, isFunction);
                        scalarControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(scalarControl);
                    }
                    else if (node is IScalarRangeParNode scalarRangeNode)
                    {
                        AdScalarRangeControl scalarRangeControl = new AdScalarRangeControl(scalarRangeNode, this.DeviceDriver, isFunction);
                        scalarRangeControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(scalarRangeControl);
                    }
                    else if (node is IListParNode listNode)
                    {
                        AdListControl listControl = new AdListControl(listNode, this.DeviceDriver, isFunction);
                        listControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(listControl);
                    }
                    else if (node is ICheckParNode checkNode)
                    {
                        AdCheckControl checkControl = new AdCheckControl(checkNode, this.DeviceDriver, isFunction);
                        checkControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(checkControl);
                    }
                    else if (node is IDocParNode docNode)
                    {
                        AdDocControl docControl = new AdDocControl(docNode);
                        docControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(docControl);
                    }
                    else if (node is ITableParNode tableNode)
                    {
                        AdTableControl tableControl = new AdTableControl(tableNode, this.DeviceDriver, isFunction);
                        tableControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(tableControl);
                    }
                    else if (node is IIp4ParNode ip4Node)
                    {
                        AdIp4Control ip4Control = new AdIp4Control(ip4Node, this.DeviceDriver, isFunction);
                        ip4Control.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(ip4Control);
                    }
                    else if (node is ITimestampParNode timestampNode)
                    {
                        AdTimestampControl timestampControl = new AdTimestampControl(timestampNode, this.DeviceDriver, this is FunctionDataTreeViewForm);
                        timestampControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(timestampControl);
                    }
                    else if (node is IDateTimeRtcParNode)
                    { 
                    }
                    else if (node is IStringParNode stringNode)
                    {
                        AdStringControl stringControl = new AdStringControl(stringNode, this.DeviceDriver, this is FunctionDataTreeViewForm);
                        stringControl.ValueChanged += (object s, EventArgs e) => { this.DataChanged = true; };
                        WorkspaceTablePanel.Controls.Add(stringControl);
                    }
                    else
                    {
                        // This exception is caught by the enclosing catch, so a node of an unknown
                        // type simply adds no editor. The same catch also absorbs failures thrown
                        // by any editor constructor.
                        throw new ArgumentException($"AddDataNode(): unbekannter Datentyp {node}");
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Erstellt aus dem DeviceManager Gerätebaum einen Treeview Baum.
        /// </summary>
        /// <param name="newTree"></param>
        /// <param name="expandTree"></param>
        protected void CreateTreeView(IGroupNode newTree, bool expandTree = false)
        {
            // The comparison is by reference: passing the same root again leaves the tree, its
            // expansion and the workspace untouched, so a caller wanting a rebuild must pass a
            // different object. A null root is stored, but the existing items stay in place.
            if (!ReferenceEquals(TreeGroup, newTree))
            {
                TreeGroup = newTree;

                if (newTree != null)
                {
                    Tree.Items.Clear();

                    if (newTree.HasChilds)
                    {
                        this.CreateTreeViewTree(Tree.Items, newTree.Childs);

                        if (expandTree)
                        {
                            ExpandAll();
                        }
                    }

                    // The workspace is cleared because any editors still on screen belong to nodes
                    // of the previous tree.
                    ClearWorkspace();
                }
            }
        }

        /// <summary>
        /// Erstellt einen Treeview Baum aus einer Liste von Parameter Knoten.
        /// </summary>
        /// <param name="treenodes"></param>
        /// <param name="devicenodes"></param>
        private void CreateTreeViewTree(ItemCollection treenodes, List<IBaseParNode> devicenodes)
        {
            // The recursion mirrors the node hierarchy: value nodes become leaf items, and groups
            // become items whose children are built from groupnode.Childs. Nodes outside the
            // current variants, and nodes matching none of the listed types, are skipped together
            // with everything below them.
            foreach (IBaseParNode devicenode in devicenodes)
            {
                if (devicenode.IsInVariants())
                {
                    if (devicenode is IScalarParNode ||
                        devicenode is IIp4ParNode ||
                        devicenode is ITimestampParNode ||
                        devicenode is IDateTimeRtcParNode ||
                        devicenode is IListParNode ||
                        devicenode is ICheckParNode ||
                        devicenode is IScalarRangeParNode ||
                        devicenode is ITableParNode ||
                        devicenode is IStringParNode ||
                        devicenode is IDocParNode
                        )
                    {
                        treenodes.Add(this.CreateTreeNode(devicenode));
                    }
                    else if (devicenode is IGroupNode groupnode)
                    {
                        TreeViewItem treenode = this.CreateTreeNode(devicenode);
                        treenodes.Add(treenode);

                        this.CreateTreeViewTree(treenode.Items, groupnode.Childs);
                    }
                }
            }
        }

        /// <summary>
        /// Erstellt einen Treeview Knoten aus einem Parameter Knoten.
        /// </summary>
        /// <param name="devicenode">Parameter Knoten</param>
        /// <returns>Neuer Treeview Knoten</returns>
        private TreeViewItem CreateTreeNode(IBaseParNode devicenode)
        {
            TreeViewItem node = new TreeViewItem();

            node.Header = devicenode.Label;
            node.Tag = devicenode;

            // Visibility is bound to the node's Enable property through
            // BooleanToVisibilityConverter, so Enable true shows the item and false collapses it.
            // The node itself is the binding source.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("Enable");
            binding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            binding.Source = devicenode;

            node.SetBinding(System.Windows.Controls.TreeViewItem.VisibilityProperty, binding);

            // Selecting an item rebuilds the workspace for it. Setting Handled stops the routed
            // Selected event on this item, so ancestor items' identical handlers do not run
            // SetupWorkspace again once per level.
            node.Selected += delegate (object s, System.Windows.RoutedEventArgs e)
            {
                this.SetupWorkspace();
                e.Handled = true;
                if (s is TreeViewItem item)
                {
                    // Focus and IsSelected keep this item focused and selected after the panel has
                    // been rebuilt.
                    item.Focus();
                    item.IsSelected = true;
                }
            };

            return node;
        }

        /// <summary>
        /// The base texts are set first, then the OK and cancel buttons get this form's apply and
        /// discard labels.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            this.buttonCancel.Text = AppStrings.Verwerfen;
            this.buttonOK.Text = AppStrings.Uebernehmen;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.splitCont)).BeginInit();
            this.splitCont.SuspendLayout();
            SuspendLayout();

            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonHelp.Enabled = false;
            this.buttonHelp.FlatAppearance.BorderSize = 0;

            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            ClientSize = new System.Drawing.Size(1071, 560);
            Name = "DataTreeViewForm";
            this.TitleVisible = true;
            ((System.ComponentModel.ISupportInitialize)(this.splitCont)).EndInit();
            this.splitCont.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
