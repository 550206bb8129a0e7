/*
 * Shows the catalogue of device groups and variants from XmlHeaderFile as a WPF tree, built once
 * in the constructor. Selecting a variant item rebuilds the workspace: it offers to save a changed
 * open device file, opens the variant's template through DeviceManager, shows the variant's
 * picture centred in the workspace panel and puts the file's revisions into the help text. When a
 * group is the selected item, SetupWorkspace calls OpenFileFromTemplate with empty arguments
 * instead. The picture is centred again on every Layout and Resize event.
 */
using garnolia.Interfaces;
using TordeTix.IO;
using TordeTix.Xml;
using TordeTix.Utils;
using Serilog;
using System.ComponentModel;
using System.Windows.Controls;

namespace TordeTix.Forms
{
    public class DeviceTreeViewForm : TreeViewForm
    {
        private static DeviceTreeViewForm instance;
        private IContainer components;

        private PictureBox Pic { get; set; }

        public static readonly DeviceTreeViewForm Instance = instance ?? (instance = new DeviceTreeViewForm());

        public DeviceTreeViewForm()
        {
            InitializeComponent();
            ButtonOk.Visible = false;
            ButtonCancel.Visible = false;
            ButtonHelp.Visible = true;

            CreateDeviceTree(Tree.Items, XmlHeaderFile.Instance.DeviceTree);

            Layout += (s, e) =>
            {
                DeviceTreeViewFormLayout();
            };
            Resize += (s, e) =>
            {
                DeviceTreeViewFormLayout();
            };
        }

        /// <summary>
        /// Pads the panel by half of the free space on each side to centre the image. For an 800 by
        /// 500 panel and a 200 by 100 image, the padding is 300 left and right and 200 top and
        /// bottom. Nothing happens until a picture with an image has been created.
        /// </summary>
        private void DeviceTreeViewFormLayout()
        {
            if (Pic?.Image != null)
            {
                var displacementX = (WorkspaceTablePanel.Width - Pic.Image.Width) / 2;
                var displacementY = (WorkspaceTablePanel.Height - Pic.Image.Height) / 2;
                WorkspaceTablePanel.Padding = new System.Windows.Forms.Padding(displacementX, displacementY, displacementX, displacementY);
            }
        }

        /// <summary>
        /// Adds one item per group, then that group's variants as children, then recurses into its
        /// subgroups under the same item, so variants are listed before subgroups. An exception
        /// ends the loop at that level, keeps the items already added and is only logged.
        /// </summary>
        private void CreateDeviceTree(ItemCollection nodes, List<IDeviceGroup> deviceGroups)
        {
            try
            {
                foreach (IDeviceGroup group in deviceGroups)
                {
                    var groupItem = CreateTreeNode(group);
                    nodes.Add(groupItem);
                    foreach (var variant in group.DeviceList)
                    {
                        var variantItem = CreateTreeNode(variant);
                        groupItem.Items.Add(variantItem);
                    }
                    CreateDeviceTree(groupItem.Items, group.DeviceGroup);
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, "CreateDeviceTree()");
            }
        }

        /// <summary>
        /// Tag keeps the model object so SetupWorkspace can switch on it later. Only variant items
        /// get the Selected handler, and any other object type throws.
        /// </summary>
        private System.Windows.Controls.TreeViewItem CreateTreeNode(object node)
        {
            var item = new System.Windows.Controls.TreeViewItem()
            {
                Tag = node
            };

            switch (node)
            {
                case IVariantInfo variant:
                    item.Header = variant.Label;
                    item.Selected += VariantItem_Selected;
                    break;
                case IDeviceGroup devicegroup:
                    item.Header = devicegroup.Label;
                    break;
                default:
                    throw new NotImplementedException();
            }

            return item;
        }

        public override void SetupWorkspace()
        {
            ClearWorkspace();
            var selectedItem = Tree.SelectedItem as System.Windows.Controls.TreeViewItem;
            // With no selection, or with an unknown tag, the workspace stays cleared.
            switch (selectedItem?.Tag)
            {
                case IVariantInfo device:
                    SetupDeviceWorkspace(device);
                    break;
                case IDeviceGroup devicegroup:
                    SetupDeviceGroupWorkspace(devicegroup);
                    break;
                default:
                    return;
            }
        }

        private void SetupDeviceWorkspace(IVariantInfo device)
        {
            var filename = XmlHeaderFile.Instance.GetFullDeviceFilename(device.FileId);
            // An empty file name leaves the workspace cleared and the open file untouched.
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }
            if (DeviceFile != null)
            {
                // A changed file is exported only if the user confirms and picks a path. Declining
                // either step still goes on to open the new template.
                if (DeviceFile.Changed)
                {
                    if (garnolia.Utils.MessageUtils.Warning(AppStrings.SaveChangedData, true))
                    {
                        var path = garnolia.Utils.MessageUtils.SaveFileAs(AppStrings.FilterXmlFiles, DeviceManager.DeviceFile?.FileName);
                        if (path != null)
                        {
                            DeviceFile?.Export(path);
                        }
                    }
                }
            }
            DeviceManager.OpenFileFromTemplate(filename, device.Id);
            Pic = new()
            {
                SizeMode = PictureBoxSizeMode.AutoSize,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top
            };
            // A missing or unreadable picture path leaves the box without an image.
            try
            {
                var picturePath = DeviceManager.DeviceFile?.VariantInfo?.Pic;
                if (!string.IsNullOrEmpty(picturePath))
                {
                    Pic.Image = System.Drawing.Image.FromFile(picturePath);
                }
            }
            catch
            {
                Pic.Image = null;
            }
            WorkspaceTablePanel.Controls.Add(Pic);
            DeviceTreeViewFormLayout();
            // Revisions are separated by a blank line.
            HelpText = string.Join("\n\n", DeviceFile.Revisions);
        }

        private void SetupDeviceGroupWorkspace(IDeviceGroup devicegroup)
        {
            // Both arguments are empty strings, and the group object itself is not passed on.
            DeviceManager.Instance.OpenFileFromTemplate("", "");
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)splitCont).BeginInit();
            splitCont.SuspendLayout();
            SuspendLayout();
            // 
            // splitCont
            // 
            splitCont.Size = new System.Drawing.Size(1067, 534);
            splitCont.SplitterDistance = 342;
            // 
            // buttonCancel
            // 
            buttonCancel.FlatAppearance.BorderSize = 0;
            buttonCancel.Location = new System.Drawing.Point(138, 5);
            buttonCancel.Visible = false;
            // 
            // buttonOk
            // 
            buttonOK.FlatAppearance.BorderSize = 0;
            buttonOK.Location = new System.Drawing.Point(11, 5);
            buttonOK.Visible = false;
            // 
            // buttonHelp
            // 
            buttonHelp.FlatAppearance.BorderSize = 0;
            buttonHelp.Location = new System.Drawing.Point(15, 5);
            // 
            // panel1
            // 
            panel1.Size = new System.Drawing.Size(1067, 534);
            // 
            // DeviceTreeViewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            ClientSize = new System.Drawing.Size(1067, 554);
            Margin = new Padding(5);
            Name = "DeviceTreeViewForm";
            Text = "";
            Title = "Titel";
            TitleVisible = true;
            ((ISupportInitialize)splitCont).EndInit();
            splitCont.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #endregion

        /// <summary>
        /// Handles Selected on variant items. It rebuilds the workspace and marks the routed event
        /// handled so it stops bubbling to ancestor items. It then focuses the item and sets it
        /// selected again.
        /// </summary>
        private void VariantItem_Selected(object s, System.Windows.RoutedEventArgs e)
        {
            SetupWorkspace();
            e.Handled = true;
            var currentControl = s as TreeViewItem;
            if (s is TreeViewItem item)
            {
                item.Focus();
            }
            currentControl.IsSelected = true;
        }
    }
}
