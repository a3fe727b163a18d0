/*
 * Shows a small modal progress window while a caller's work method runs, passing the work a
 * ProgressValueArgs to report maximum, position and text and to read a user cancel. DialogExecute
 * runs the work on the UI thread from the Activated handler, updating the form directly.
 * DialogExecuteThread shows the form on a new thread and runs the work on the caller's thread,
 * posting updates as a custom message whose unmanaged block WndProc copies and frees. Static state
 * links the two sides: CurrentHandle is the window to post to, cancel records a user cancel,
 * HandleReady signals the handle, and mutex allows one dialog thread.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;

using System.Threading;
using DevExpress.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;

using DevExpress.XtraEditors;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.LookAndFeel;
using ObroVik.AddIns.Common.Windows;
using ObroVik.AddIns.Common.OL;

namespace ObroVik.AddIns.Templates {
	/// <summary>
	/// Execute progress methods in the dialog window
	/// </summary>
	public class ProgressForm : DevExpress.XtraEditors.XtraForm {
		/// <summary>
		/// Set only when the constructor gets a non-null method; the form built by OnThreadStart
		/// has none, so its Activated handler runs no work.
		/// </summary>
		private ProgressMethod OnProgressMethod;
		/// <summary>
		/// WndProc matches incoming messages against this one; the ProgressCommand kind travels in
		/// WParam and, for parameter changes, the unmanaged data in LParam.
		/// </summary>
		internal static CustomAPIMessage MsgProgressCommand = new CustomAPIMessage("WM_VC_PROGRESSCOMMAND");
		/// <summary>
		/// Keeps the work from starting again when the form is activated a second time.
		/// </summary>
		private bool activated;
		/// <summary>
		/// OnThreadStart holds it for the dialog's whole life, so DialogExecuteThread waits on it
		/// at thread creation until any earlier dialog thread has closed.
		/// </summary>
		internal static Mutex mutex = new Mutex(false);
		/// <summary>
		/// Zero whenever no dialog window can take posted updates; SendParam and the closing post
		/// both skip a zero handle.
		/// </summary>
		internal static IntPtr CurrentHandle = IntPtr.Zero;
		/// <summary>
		/// Auto-reset: one WaitOne consumes the signal.
		/// </summary>
		public static EventWaitHandle HandleReady = new EventWaitHandle(false, EventResetMode.AutoReset);
		public object dataObj;
		private static Thread thread = null;
		/// <summary>
		/// Static, so it is shared by every form and every ProgressValueArgs; both entry points
		/// clear it at the start of each run.
		/// </summary>
		private static bool cancel = false;
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.ProgressBarControl progressBar;
		private DevExpress.XtraEditors.SimpleButton cancelButton;
		internal DevExpress.XtraEditors.LabelControl lblHint;
		private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl;

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("User32", SetLastError = true)]
		internal static extern int GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Auto)]

		internal struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		private class ThreadStartData
		{
			public readonly DevExpress.LookAndFeel.UserLookAndFeel MainLookAndFeel;

			public ThreadStartData(DevExpress.LookAndFeel.UserLookAndFeel mainLookAndFeel)
			{
				MainLookAndFeel = mainLookAndFeel;
			}
		}

		/// <summary>
		/// Center progress bar.
		/// </summary>
		protected override CreateParams CreateParams{
			// Centers the window over the current foreground window; StartPosition is Manual, so
			// these coordinates are kept. With a foreground window spanning 100 to 900 and a width
			// of 317, X = 100 + (800 - 317) / 2 = 341 by integer division.
			get{
				CreateParams cp = base.CreateParams;
				if(!DesignMode){
					IntPtr owner = GetForegroundWindow(); 
					if(owner != IntPtr.Zero)
					{
						RECT r;
						GetWindowRect(owner, out r); 
						cp.X = r.Left + ((r.Right - r.Left - cp.Width)/2);
						cp.Y = r.Top + ((r.Bottom - r.Top - cp.Height)/2);
					}
				}
				return cp;
			}
		}

		/// <summary>
		/// Cancel
		/// </summary>
		public static bool Cancel
		{
			get{
				return cancel;
			}
		}

		/// <summary>
		/// Create new ProgressForm and define progress method and data
		/// </summary>
		/// <param name="progressMethod"></param>
		/// <param name="ADataObj"></param>
		/// <param name="AFormText"></param>
		public ProgressForm(ProgressMethod progressMethod, object ADataObj, string AFormText)
		{
			// Registers the user-skin assembly before InitializeComponent assigns skin names to
			// the form and its controls.
			SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.AblebitsSP).Assembly);
				InitializeComponent();
				ApplyDefaultSkinStyle();
				// Removed again in Dispose; while subscribed, the static Default event keeps a
				// reference to this form.
				DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += new EventHandler(DefaultLookAndFeel_StyleChanged);
			this.Text = AFormText;
			lblHint.Text = "Processing...";

			activated = false;
			this.Activated += new EventHandler(OnProgressFormActivated);
			dataObj = ADataObj;
			if (progressMethod != null) 
			{
				OnProgressMethod = progressMethod;
			}
  		}
		
		private void DefaultLookAndFeel_StyleChanged(object sender, EventArgs e) {
			this.ApplyDefaultSkinStyle();
		}

		private void ApplyDefaultSkinStyle() {
		}

		/// <summary>
		/// Execute progress form method and show modal dialog or emulate operation execution
		/// </summary>
		/// <param name="progressMethod"></param>
		/// <param name="showProgressDialog"></param>
		/// <param name="ADataObj"></param>
		/// <param name="AFormText"></param>
		/// <returns></returns>
		public static DialogResult DialogExecute(ProgressMethod progressMethod, bool showProgressDialog, object ADataObj, string AFormText)
		{
			// In the no-dialog path the handle stays zero, so progress updates from progressMethod
			// are dropped. e.Cancel reads the shared static flag, cleared so a cancel from an
			// earlier run does not carry over.
			CurrentHandle = IntPtr.Zero;
			cancel = false;
			DialogResult result = DialogResult.OK;
			if (!showProgressDialog) 
			{
				if (progressMethod != null) 
				{
					using (ProgressValueArgs e = new ProgressValueArgs(null))
					{
						e.DataObj = ADataObj;
						progressMethod(e);
						if (e.Cancel) 
						{
							result = DialogResult.Abort;
						}
					}
				}
				return result;
			} 
			else 
			{
				// The work runs inside ShowDialog, from the Activated handler, and the form is
				// disposed before the result is returned.
				ProgressForm progressForm = new ProgressForm(progressMethod, ADataObj, AFormText);
				result = progressForm.ShowDialog();
				progressForm.Dispose();
				return result;
			}
		}

		/// <summary>
		/// Execute progress form method and show modal dialog or emulate operation execution in thread
		/// </summary>
		/// <param name="progressMethod"></param>
		/// <param name="showProgressDialog"></param>
		/// <param name="ADataObj"></param>
		/// <returns></returns>
		public static DialogResult DialogExecuteThread(ProgressMethod progressMethod, bool showProgressDialog, object ADataObj)
		{
			CurrentHandle = IntPtr.Zero;
			cancel = false;
			DialogResult result = DialogResult.OK;

			// Waits while an earlier dialog thread still holds the mutex, then releases it at once
			// so the new thread can take it.
			mutex.WaitOne();
			thread = new Thread(new ParameterizedThreadStart(OnThreadStart));
			thread.Priority = ThreadPriority.Normal;
			mutex.ReleaseMutex();
			if (!showProgressDialog) 
			{
				if (progressMethod != null) 
				{
					using (ProgressValueArgs e = new ProgressValueArgs(null))
					{
						e.DataObj = ADataObj;
						progressMethod(e);
						if (e.Cancel) 
						{
							result = DialogResult.Abort;
						}
					}
				}
				
			} 
			else 
			{
				// Only the dialog thread sets HandleReady. This thread waits for it, so the work's updates
				// and the closing command below go to the published handle.
				HandleReady.Reset();
				// The caller's default look-and-feel is handed over so the dialog thread can copy
				// it.
				thread.Start(new ThreadStartData(DevExpress.LookAndFeel.UserLookAndFeel.Default));
				HandleReady.WaitOne();

				if (progressMethod != null) 
				{
					using (ProgressValueArgs e = new ProgressValueArgs(null)) 
					{
						e.DataObj = ADataObj;
						// The work runs here on the caller's thread while the dialog runs on its
						// own, so its updates go through SendParam.
						progressMethod(e);
						if (e.Cancel) 
						{
							result = DialogResult.Abort;
						}
					}
				}
			}
			// Closes the background dialog unless the user has closed it already (its handle is
			// then zero). ShowDialog there then returns OK.
			IntPtr handle = CurrentHandle;
			if (handle != IntPtr.Zero) 
			{
				// WndProc answers cmdTerminateThread by setting DialogResult to OK, which ends
				// ShowDialog on the dialog thread.
				MsgProgressCommand.PostMessage(handle, new IntPtr((long) ProgressCommand.cmdTerminateThread), IntPtr.Zero);
			}
			thread = null;
			return result;
		}
		
		/// <summary>
		/// Body of the dialog thread: it copies the look-and-feel, holds the mutex and creates a
		/// form without work. It then publishes the form's handle and blocks in ShowDialog until a
		/// cancel or cmdTerminateThread closes it.
		/// </summary>
		private static void OnThreadStart(object data)
		{
						
			var threadStartData = data as ThreadStartData;

			DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.AblebitsSP).Assembly);
            DevExpress.LookAndFeel.UserLookAndFeel.Default.Assign(threadStartData.MainLookAndFeel);

			mutex.WaitOne();
            using (var progressForm = new ProgressForm(null, null, "")) {
                // The caller's look-and-feel raises this from its own thread; the handler marshals
                // the change to this form's thread.
                threadStartData.MainLookAndFeel.StyleChanged += new EventHandler(progressForm.MainLookAndFeel_StyleChanged);
                cancel = false;
                // Reading Handle creates the window here, so the caller has a handle to post to
                // before ShowDialog starts.
                CurrentHandle = progressForm.Handle;
                HandleReady.Set();
                progressForm.TopMost = true;
                progressForm.ShowDialog();
                // Cleared after the dialog closes so later updates and the final closing post are
                // skipped.
                CurrentHandle = IntPtr.Zero;
                threadStartData.MainLookAndFeel.StyleChanged -= new EventHandler(progressForm.MainLookAndFeel_StyleChanged);
            }
			mutex.ReleaseMutex();
		}

		public void MainLookAndFeel_StyleChanged(object sender, EventArgs e)
		{
			// The event comes from another thread, so the call is repeated on the form's own
			// thread through BeginInvoke.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler(MainLookAndFeel_StyleChanged), new object[]{sender, e});
				return;
			}
			DevExpress.LookAndFeel.UserLookAndFeel.Default.Assign((DevExpress.LookAndFeel.UserLookAndFeel)sender);
		}
		
		/// <summary>
		/// Used only on the direct path, where the work holds the UI thread. Application.DoEvents
		/// lets the window repaint and lets Cancel clicks and Escape through while the work runs.
		/// </summary>
		internal void SetProgressValue(int pValue, int maxValue)
		{
			if (progressBar.Properties.Maximum != maxValue)
			{
				progressBar.Properties.Maximum = maxValue;
			}
			// As in WndProc, a MaxValue of 0 or less shows the marquee bar instead.
			progressBar.Visible = maxValue > 0;
			marqueeProgressBarControl.Visible = maxValue <= 0;
			progressBar.Position = pValue;
			Application.DoEvents();
		}

		private void OnProgressFormActivated(object sender, System.EventArgs e)
		{
			// Publishes the handle on the UI-thread path as well.
			CurrentHandle = this.Handle;
			if (OnProgressMethod != null && !activated) 
			{
				activated = true;
				Application.DoEvents();
				// Passing this form makes updates call it directly instead of posting messages.
				using (ProgressValueArgs progressArgs = new ProgressValueArgs(this))
				{
					progressArgs.DataObj = dataObj;
					OnProgressMethod(progressArgs);
				}
				// A Cancel set by the user while the work ran is kept.
				if (this.DialogResult == System.Windows.Forms.DialogResult.None)
				{
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
		}

		private void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			// Sets the shared flag read by ProgressValueArgs.Cancel and closes the dialog; in the
			// threaded path the work keeps running until it checks Cancel.
			cancel = true;
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		private void OnFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Escape does the same as the Cancel button; KeyPreview lets the form see the key
			// before its controls do.
			if (e.KeyCode == Keys.Escape) 
			{
				cancel = true;
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			}
		}
		protected override void WndProc(ref Message m)
		{
			// The base handler runs first for every message.
			base.WndProc (ref m);
			if (m.Msg == (int) MsgProgressCommand) 
			{
				switch ((ProgressCommand) m.WParam.ToInt64()) 
				{
					case ProgressCommand.cmdParamChanged:
						if (m.LParam != IntPtr.Zero)
						{
							// The block was allocated by SendParam and is freed below once copied,
							// so the receiving window owns each posted update.
							ProgressValueParams param = (ProgressValueParams)Marshal.PtrToStructure(m.LParam, typeof(ProgressValueParams));
							string itemText = param.Text;
							// An empty text keeps the current label.
							if (itemText != string.Empty)
							{
								lblHint.Text = itemText;
							}

							if (param.MaxValue > 0)
							{
								progressBar.Properties.Maximum = param.MaxValue;
								progressBar.Visible = true;
								marqueeProgressBarControl.Visible = false;
							}
							else
							{
								progressBar.Visible = false;
								marqueeProgressBarControl.Visible = true;
							}

							// Only positive positions are applied; a message with position 0, such
							// as the one sent from the MaxValue setter, leaves the bar where it
							// was.
							if (param.Position > 0)
							{
								progressBar.Position = param.Position;
							}
							Marshal.FreeHGlobal(m.LParam);
						}
						break;
					case ProgressCommand.cmdTerminateThread:
						this.DialogResult = System.Windows.Forms.DialogResult.OK;
						break;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Unsubscribes from the static Default event with an equal delegate, which removes the
			// one added in the constructor.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			if(disposing)
			{
				DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= new EventHandler(DefaultLookAndFeel_StyleChanged);
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.lblHint = new DevExpress.XtraEditors.LabelControl();
			this.marqueeProgressBarControl = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(10, 25);
			this.progressBar.Name = "progressBar";
			this.progressBar.Properties.LookAndFeel.SkinName = "Blue";
			this.progressBar.Properties.ShowTitle = true;
			this.progressBar.Size = new System.Drawing.Size(281, 18);
			this.progressBar.TabIndex = 0;
			this.progressBar.Visible = false;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(109, 53);
			this.cancelButton.LookAndFeel.SkinName = "Ablebits_Blue1";
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(84, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(14, 10);
			this.lblHint.LookAndFeel.SkinName = "Blue";
			this.lblHint.LookAndFeel.UseDefaultLookAndFeel = false;
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(63, 13);
			this.lblHint.TabIndex = 2;
			this.lblHint.Text = "Processing...";
			// 
			// marqueeProgressBarControl
			// 
			this.marqueeProgressBarControl.EditValue = 0;
			this.marqueeProgressBarControl.Location = new System.Drawing.Point(10, 25);
			this.marqueeProgressBarControl.Name = "marqueeProgressBarControl";
			this.marqueeProgressBarControl.Size = new System.Drawing.Size(281, 18);
			this.marqueeProgressBarControl.TabIndex = 3;
			// 
			// ProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(301, 89);
			this.Controls.Add(this.marqueeProgressBarControl);
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.LookAndFeel.SkinName = "Ablebits_Blue1";
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ProgressForm";
			this.TopMost = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnFormKeyDown);
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

	/// <summary>
	/// Use for progress bar position changing and for text information display
	/// </summary>
	public class ProgressValueArgs : EventArgs, IDisposable
	{
		/// <summary>
		/// UserData object
		/// </summary>
		public object DataObj;
		/// <summary>
		/// max progress bar value
		/// </summary>
		public int maxValue;
		/// <summary>
		/// Non-null only for args made by the form itself, where updates call it directly;
		/// otherwise updates go through SendParam to CurrentHandle.
		/// </summary>
		private ProgressForm owner;

		internal ProgressValueArgs(ProgressForm AOwner)
		{
			owner = AOwner;
		}
		/// <summary>
		/// use default constructor
		/// </summary>
		public ProgressValueArgs()
		{
		}

		/// <summary>
		/// Define max progress bar value
		/// </summary>
		public int MaxValue
		{
			get
			{
				return maxValue;
			}
			set
			{
				// Setting a maximum restarts the position at 0 and reports both.
				maxValue = value;
				position = 0;
				if (owner != null)
				{
					owner.SetProgressValue(position, maxValue);
				}
				else
				{
					SendParam();
				}
			}
		}

		private string text = string.Empty;
		/// <summary>
		/// Define text progress bar stage
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				if (owner != null)
				{
					// On the direct path the label is set without the DoEvents call that
					// SetProgressValue makes.
					owner.lblHint.Text = text;
				}
				else
				{
					SendParam();
				}
			}
		}

		private void SendParam()
		{
			// Drops the update when no dialog handle is published, as in the no-dialog paths.
			if (ProgressForm.CurrentHandle != IntPtr.Zero)
			{
				ProgressValueParams param = new ProgressValueParams();
				param.Position = this.position;
				param.MaxValue = this.maxValue;
				param.Text = this.text;

				// Ownership of this block passes to the receiving WndProc, which frees it after
				// copying.
				IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(param));
				Marshal.StructureToPtr(param, lParam, false);
				ProgressForm.MsgProgressCommand.PostMessage(
					ProgressForm.CurrentHandle, new IntPtr((long) ProgressCommand.cmdParamChanged), lParam);
			}
		}
		/// <summary>
		/// User cancel state value
		/// </summary>
		public bool Cancel
		{
			get{
				// Reads the form's static flag, set by the Cancel button or Escape in the current
				// run.
				return ProgressForm.Cancel;
			}
		}
		/// <summary>
		/// Update Progress bar position
		/// </summary>
		public void UpdatePosition()
		{
			// Reports the current position and then advances it: after MaxValue = 3, three calls
			// show 0, 1 and 2 and leave position at 3.
			if (owner != null)
			{
				owner.SetProgressValue(position, maxValue);
			}
			else
			{
				SendParam();
			}
			position++;
		}
		/// <summary>
		/// Define current position and update progress bar
		/// </summary>
		/// <param name="aPosition"></param>
		public void UpdatePosition(int aPosition)
		{
			// Values above maxValue are clamped, so with maxValue 10 a request for 15 shows 10.
			// Values below zero are passed on unchanged.
			position = aPosition;
			if (aPosition > maxValue) 
			{
				position = maxValue;
			}
			if (owner != null)
			{
				owner.SetProgressValue(position, maxValue);
			}
			else
			{
				SendParam();
			}
		}
		void IDisposable.Dispose()
		{
		}
		/// <summary>
		/// Public field; writing it directly reports nothing until one of the update methods runs.
		/// </summary>
		public int position;
	}
}
