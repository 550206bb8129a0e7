/*
 * Shows the device settings tree in a tree-view form with the OK and Cancel buttons hidden. The
 * tree is rebuilt from the DeviceFile's FunctionTree when the device manager enters the file or
 * connected state. On connection the workspace is set up after the tree is built, while the start,
 * searching and transmit states leave the view unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TordeTix.IO;
using TordeTix.Utils;

using Serilog;

#pragma warning disable CS1591

namespace TordeTix.Forms
{
	/// <summary>
	/// Implements the TreeView for the device settings.
	/// </summary>
	public class FunctionDataTreeViewForm : DataTreeViewForm
	{
		#region Singleton
		static FunctionDataTreeViewForm instance;

		/// <summary>
		/// Created lazily on first access; since the constructor is private, every caller gets this
		/// single instance.
		/// </summary>
		public static FunctionDataTreeViewForm Instance => instance ?? (instance = new FunctionDataTreeViewForm());

		#endregion

		#region constructors
		IContainer components;

		private FunctionDataTreeViewForm()
		{
			InitializeComponent();
			Title = AppStrings.DeviceSettings;
			ButtonCancel.Visible = false;
			ButtonOk.Visible = false;
			DeviceManager.StateChanged += DeviceManager_StateChanged;

		}

		private void DeviceManager_StateChanged(object sender, TransitionEventArgs e)
		{
			switch (e.Transition.To)
			{
				case DevManStateStart:
					break;
				case DevManStateFile:
					// Passes null as the tree source when there is no DeviceFile.
					CreateTreeView(DeviceFile?.FunctionTree, false);
					break;
				case DevManStateSearching:
					break;
				case DevManStateConnected:
					// Unlike the file state, DeviceFile is used without a null check here.
					CreateTreeView(DeviceFile.FunctionTree, false);
					SetupWorkspace();
					break;
				case DevManStateTransmit:
					break;
				default:
					throw new NotImplementedException();
			}
		}
		#endregion

		#region Public
		#endregion

		#region Internal
		#endregion

		#region Private
		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			((ISupportInitialize)splitCont).BeginInit();
			splitCont.SuspendLayout();
			SuspendLayout();
			// 
			// buttonCancel
			// 
			buttonCancel.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			buttonCancel.FlatAppearance.BorderSize = 0;
			buttonCancel.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonCancel.Location = new System.Drawing.Point(138, 5);
			// 
			// buttonOK
			// 
			buttonOK.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			buttonOK.FlatAppearance.BorderSize = 0;
			buttonOK.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonOK.Location = new System.Drawing.Point(11, 5);
			// 
			// buttonHelp
			// 
			buttonHelp.FlatAppearance.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			buttonHelp.FlatAppearance.BorderSize = 0;
			buttonHelp.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ActiveCaption;
			buttonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ActiveCaption;
			// 
			// FunctionDataTreeViewForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			ClientSize = new System.Drawing.Size(1071, 560);
			Name = "FunctionDataTreeViewForm";
			TitleVisible = true;
			((ISupportInitialize)splitCont).EndInit();
			splitCont.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion
	}
}
