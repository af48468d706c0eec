/*
 * Gives frame editors a base user control. The IFrameEditor calls Startup, Activate, Deactivate
 * and Shutdown go straight to protected virtual hooks that subclasses override. SetBinding ties a
 * control to a property of a data object: it copies the value into the control and subscribes to
 * its change events. Trap_BindChange then writes each edit back by reflection and calls
 * OnBindChange. CleanBindings removes those handlers and empties the map. Helpers raise the editor
 * events, load icons from resources and show error boxes.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Talritix.NTag;

namespace Talritix.NTag.FramesManager
{
	public class FrameEditorBase : UserControl, IFrameEditor
	{
		public FrameEditorBase()
		{
			// 
			// Required for Windows Form Designer support
			resman = new ResourceManager(this.GetType().Namespace + ".frameman", this.GetType().Assembly);
			InitializeComponent();

			bindmap = new Dictionary<Control, BindItem>();
		}
		
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FrameEditorBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FrameEditorBase";
			this.Size = new System.Drawing.Size(326, 279);
			this.ResumeLayout(false);
			
		}
		#endregion
	
	
	
	
		
		
		#region Events

		public event EventHandler FrameChanged;
		
		public event IgnoreAcceptKeyEventHandler IgnoreAcceptKey;
		#endregion




		#region IFrameEditor Members
		
		public void Startup()
		{
			OnStartup();
		}

		public void Activate(IMetaFrame frame)
		{
			OnActivate(frame);
		}
		
		public void Deactivate()
		{
			OnDeactivate();
		}

		public virtual void Shutdown()
		{
			OnShutdown();
		}

		
		#endregion


		#region Virtual IFrameEditor methods
		
		protected virtual void OnStartup(){}
		protected virtual void OnActivate(IMetaFrame frame){}
		protected virtual void OnDeactivate(){}
		protected virtual void OnShutdown(){	}
		
		#endregion


		
		#region Bind methods
		
		protected virtual void OnBindChange(Control ctl, BindItem bind)
		{
		}
		
		
		protected void SetBinding(Control ctl, string ctlProperty, Object data, string dataProperty)
		{
		    // A control already in the map keeps its first binding and gets no second set of
		    // handlers; call CleanBindings first to rebind it.
		    if( bindmap.ContainsKey(ctl) ) return;
		    
			bindmap.Add(ctl, new BindItem(ctlProperty, data, dataProperty));
			
			// The property is found by name on the runtime type of data and read once here to fill
			// the control.
			Object value = data.GetType().GetProperty(dataProperty).GetValue(data, null);
			if( ctl is TextBox )
			{	TextBox box = (TextBox)ctl;
				// Text is set before the handler is attached, so this initial load does not write
				// back or call OnBindChange.
				box.Text = value == null ? null : value.ToString();
				box.TextChanged += new EventHandler(Trap_BindChange);
			}
			
			if( ctl is RichTextBox )
			{	RichTextBox box = (RichTextBox)ctl;
				box.Text = value == null ? null : value.ToString();
				box.TextChanged += new EventHandler(Trap_BindChange);
			}

			if( ctl is ComboBox )
			{	ComboBox box = (ComboBox)ctl;
				// A null value clears the selection; otherwise the value is matched against the
				// combo's ValueMember items.
				if( value == null ) box.SelectedIndex = -1;
				else box.SelectedValue = value;
				box.SelectedIndexChanged += new EventHandler(Trap_BindChange);
				// Editable combos also report typed text through TextChanged, but the write-back
				// still stores SelectedValue.
				if( box.DropDownStyle != ComboBoxStyle.DropDownList )
					box.TextChanged += new EventHandler(Trap_BindChange);
			}

			if( ctl is NumericUpDown )
			{	NumericUpDown spinner = (NumericUpDown)ctl;
				// Convert.ToInt32 turns null into 0; unlike the scroll bar below, the value is not
				// clamped, so it must lie within Minimum and Maximum.
				spinner.Value = Convert.ToInt32(value);
				spinner.ValueChanged += new EventHandler(Trap_BindChange);
				// KeyPress also goes to the write-back, which reads spinner.Value as it is at that
				// moment.
				spinner.KeyPress += new KeyPressEventHandler(spin_KeyPress);
			}

			if( ctl is DateTimePicker )
			{	DateTimePicker picker = (DateTimePicker)ctl;
				// The cast needs the property to hold a DateTime; an unbox of null throws.
				picker.Value = (DateTime)value;
				picker.ValueChanged += new EventHandler(Trap_BindChange);
			}
			
			if( ctl is HScrollBar )
			{	HScrollBar hs = (HScrollBar)ctl;
				// The value is clamped to the bar's range; e.g. Minimum 0, Maximum 100 and value
				// 150 give 100, and the data keeps 150 until the bar changes.
				int val = Convert.ToInt32(value);
				if( val < hs.Minimum) val = hs.Minimum;
				if( val > hs.Maximum) val = hs.Maximum;
				hs.Value = val;
				hs.ValueChanged += new EventHandler(Trap_BindChange);
			}
		}
		
		
		protected void CleanBindings()
		{
			// Removing a new delegate works because delegates to the same method on the same
			// instance compare equal.
			foreach( KeyValuePair<Control, BindItem> item in bindmap )
			{
				if( item.Key is TextBox )
					((TextBox)item.Key).TextChanged -= new EventHandler(Trap_BindChange);
	
				if( item.Key is RichTextBox )
					((RichTextBox)item.Key).TextChanged -= new EventHandler(Trap_BindChange);

				if( item.Key is ComboBox )
				{	ComboBox box = (ComboBox)item.Key;
					box.SelectedIndexChanged -= new EventHandler(Trap_BindChange);
					if( box.DropDownStyle != ComboBoxStyle.DropDownList )
						box.TextChanged -= new EventHandler(Trap_BindChange);
				}

				if( item.Key is NumericUpDown )
				{	((NumericUpDown)item.Key).ValueChanged -= new EventHandler(Trap_BindChange);
					((NumericUpDown)item.Key).KeyPress -= new KeyPressEventHandler(spin_KeyPress);
				}

				if( item.Key is DateTimePicker )
					((DateTimePicker)item.Key).ValueChanged -= new EventHandler(Trap_BindChange);
				
				if( item.Key is HScrollBar )
					((HScrollBar)item.Key).ValueChanged -= new EventHandler(Trap_BindChange);
			}
			
			// After clearing, the same controls can be passed to SetBinding again.
			bindmap.Clear();
		}
		

		private void spin_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPressEventArgs derives from EventArgs, so key presses share the value-change
			// write-back path.
			Trap_BindChange(sender, e);
		}
		
		private void Trap_BindChange(object sender, EventArgs e)
		{
			Control ctl = (Control)sender;
			
			// Events from controls that are not in the map, or no longer are, are ignored.
			if( !bindmap.ContainsKey(ctl) ) return;
			
			BindItem item = bindmap[ctl];
			PropertyInfo p = item.Data.GetType().GetProperty(item.DataProperty);
			
			if( ctl is TextBox )
			{	
				TextBox box = (TextBox)ctl;
				// GetBoxText turns empty text into null, so clearing a box sets the property to
				// null rather than "".
				p.SetValue(item.Data, GetBoxText(box), null);
				OnBindChange(box, item);
			}

			
			if( ctl is RichTextBox )
			{	
				RichTextBox box = (RichTextBox)ctl;
				p.SetValue(item.Data, GetBoxText(box), null);
				OnBindChange(box, item);
			}
			
			if( ctl is ComboBox )
			{	
				ComboBox box = (ComboBox)ctl;
				// When nothing is selected SelectedValue is null, and null is stored.
				p.SetValue(item.Data, box.SelectedValue, null);
				OnBindChange(box, item);
			}
			
			if( ctl is NumericUpDown )
			{	NumericUpDown spinner = (NumericUpDown)ctl;
				// The decimal is truncated toward zero, e.g. 2.7 is stored as 2.
				p.SetValue(item.Data, (int)spinner.Value, null);
				OnBindChange(spinner, item);
			}
			
			if( ctl is DateTimePicker )
			{	DateTimePicker picker = (DateTimePicker)ctl;
				p.SetValue(item.Data, picker.Value, null);
				OnBindChange(picker, item);
			}
			
			if( ctl is HScrollBar )
			{	HScrollBar hs = (HScrollBar)ctl;
				p.SetValue(item.Data, hs.Value, null);
				OnBindChange(hs, item);
			}
		}
		#endregion
		
		
		
		#region Send Events

		protected void SendFrameChanged()
		{
			if( FrameChanged != null) FrameChanged(this, new EventArgs());
		}
		
		
		protected void SendIgnoreAcceptKey(bool needsAccept)
		{
			if( IgnoreAcceptKey != null) 
				IgnoreAcceptKey(this, new IgnoreAcceptKeyEventArgs(needsAccept));
		}
		
		#endregion
		
		
		
		
		#region Text box Get methods
		
		protected Icon GetIconMedium(string name)
		{
			// The resource must be an Icon; the loaded source is disposed after a 32x32 copy is
			// made, and the caller owns that copy.
			using( Icon source = (Icon)resman.GetObject(name) )
				return new Icon(source, 32, 32);
		}
		
		protected Icon GetIconSmall(string name)
		{
			using( Icon source = (Icon)resman.GetObject(name) )
				return new Icon(source, 16, 16);
		}
		
		
		
		
		protected string GetBoxText(TextBox box)
		{
			return String.IsNullOrEmpty(box.Text) ? null : box.Text;
		}


		protected string GetBoxText(RichTextBox box)
		{
			return String.IsNullOrEmpty(box.Text) ? null : box.Text;
		}
		#endregion
		
		
		#region Error support
		
		protected void PopError(string message, Exception ex)
		{
			// With a null exception nothing is shown and the message is dropped.
			if( ex != null )
			{
				// E.g. "Save failed" with an IOException "Disk full" gives "Save failed.
				// IOException: Disk full", then goes through NTagUtils.ExpandWrapString with 100.
				message = String.Format("{0}. {1}: {2}", message, ex.GetType().Name, ex.Message);
		
				MessageBox.Show(this, NTagUtils.ExpandWrapString(message, 100), 
				                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	
		#endregion




		#region Protected
		protected StringBuilder sb = new StringBuilder();
		protected List<string> strings = new List<string>();
		#endregion



		#region Private
		private System.ComponentModel.IContainer components = null;
		
		// bind support
		private Dictionary<Control, BindItem> bindmap;
		
		// icon resources support
		private ResourceManager resman;
		#endregion
	}
}
