/*
 * Shows the device documentation tree in a tree-view form that is rebuilt whenever the device
 * manager changes state. The DocTree of the current DeviceFile is loaded when a file is opened and
 * again on connection, where the workspace is also set up; the start, searching and transmit
 * states leave the view unchanged.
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
	/// Implements the TreeView for the documentation.
	/// </summary>
	public class DocDataTreeViewForm : DataTreeViewForm
	{

		#region Singleton

		static DocDataTreeViewForm instance;
		/// <summary>
		/// Set during type initialization: instance is still null at that point, so the initializer
		/// always creates a form and stores it in both fields.
		/// </summary>
		public static readonly DocDataTreeViewForm Instance = instance ?? (instance = new());

		#endregion

		#region constructors
		private IContainer components;

		public DocDataTreeViewForm()
		{
			InitializeComponent();
			Title = AppStrings.Documentation;
			TitleVisible = true;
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
					CreateTreeView(DeviceFile?.DocTree, false);
					break;

				case DevManStateSearching:
					break;

				case DevManStateConnected:
					// DeviceFile is dereferenced without a null check here, so it has to be set
					// once the connected state is reached.
					CreateTreeView(DeviceFile.DocTree, false);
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


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((ISupportInitialize)splitCont).BeginInit();
			splitCont.SuspendLayout();
			SuspendLayout();
			// 
			// buttonCancel
			// 
			buttonCancel.FlatAppearance.BorderSize = 0;
			// 
			// buttonOK
			// 
			buttonOK.FlatAppearance.BorderSize = 0;
			// 
			// buttonHelp
			// 
			buttonHelp.FlatAppearance.BorderSize = 0;
			buttonHelp.Location = new System.Drawing.Point(265, 4);
			// 
			// DocDataTreeViewForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			ClientSize = new System.Drawing.Size(1071, 560);
			Name = "DocDataTreeViewForm";
			TitleVisible = true;
			((ISupportInitialize)splitCont).EndInit();
			splitCont.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion
	}
}
