/*
 * Lets the user pick a tag processor from a drop-down sorted by priority and edit its Options
 * object in a PropertyGrid. Showing a processor calls BeginEdit on its options. Switching
 * processors or closing the dialog calls CancelEdit, while OK and Apply call EndEdit and raise
 * SettingsChanged. Changes are detected by comparing Options.GetHashCode with a baseline taken
 * just after BeginEdit. OK and Apply are enabled only while the two differ.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Talritix.NTag;

namespace Talritix.Onyx5.WinApp
{
	public class ProcessorSettingsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelBtns;
		private System.Windows.Forms.Panel panelSelect;
		private System.Windows.Forms.Panel panelProps;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ComboBox dropProcessor;
		private System.Windows.Forms.Label labelSelect;
		private System.Windows.Forms.PropertyGrid propCtl;
		private System.Windows.Forms.Label labelNoSettings;
	  
	  
	  


	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>

	
	private void InitializeComponent()
	{
      this.panelBtns = new System.Windows.Forms.Panel();
      this.panelSelect = new System.Windows.Forms.Panel();
      this.panelProps = new System.Windows.Forms.Panel();
      this.propCtl = new System.Windows.Forms.PropertyGrid();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnApply = new System.Windows.Forms.Button();
      this.labelSelect = new System.Windows.Forms.Label();
      this.dropProcessor = new System.Windows.Forms.ComboBox();
      this.labelNoSettings = new System.Windows.Forms.Label();
      this.panelBtns.SuspendLayout();
      this.panelSelect.SuspendLayout();
      this.panelProps.SuspendLayout();
      this.SuspendLayout();
      //
      // panelBtns
      //
      this.panelBtns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelBtns.Controls.Add(this.btnApply);
      this.panelBtns.Controls.Add(this.btnCancel);
      this.panelBtns.Controls.Add(this.btnOK);
      this.panelBtns.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelBtns.Location = new System.Drawing.Point(0, 364);
      this.panelBtns.Name = "panelBtns";
      this.panelBtns.Size = new System.Drawing.Size(457, 38);
      this.panelBtns.TabIndex = 2;
      //
      // panelSelect
      //
      this.panelSelect.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelSelect.Controls.Add(this.dropProcessor);
      this.panelSelect.Controls.Add(this.labelSelect);
      this.panelSelect.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelSelect.Location = new System.Drawing.Point(0, 0);
      this.panelSelect.Name = "panelSelect";
      this.panelSelect.Size = new System.Drawing.Size(457, 35);
      this.panelSelect.TabIndex = 0;
      //
      // panelProps
      //
      this.panelProps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelProps.Controls.Add(this.labelNoSettings);
      this.panelProps.Controls.Add(this.propCtl);
      this.panelProps.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelProps.Location = new System.Drawing.Point(0, 35);
      this.panelProps.Name = "panelProps";
      this.panelProps.Size = new System.Drawing.Size(457, 329);
      this.panelProps.TabIndex = 1;
      //
      // propCtl
      //
      this.propCtl.Location = new System.Drawing.Point(25, 40);
      this.propCtl.Name = "propCtl";
      this.propCtl.Size = new System.Drawing.Size(400, 260);
      this.propCtl.TabIndex = 0;
      this.propCtl.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propCtl_PropertyValueChanged);
      //
      // btnOK
      //
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles )(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.btnOK.Location = new System.Drawing.Point(215, 5);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 25);
      this.btnOK.TabIndex = 0;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      //
      // btnCancel
      //
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles )(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(295, 5);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 25);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      //
      // btnApply
      //
      this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles )(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
      this.btnApply.Location = new System.Drawing.Point(375, 5);
      this.btnApply.Name = "btnApply";
      this.btnApply.Size = new System.Drawing.Size(75, 25);
      this.btnApply.TabIndex = 2;
      this.btnApply.Text = "Apply";
      this.btnApply.UseVisualStyleBackColor = true;
      this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
      //
      // labelSelect
      //
      this.labelSelect.Location = new System.Drawing.Point(5, 5);
      this.labelSelect.Name = "labelSelect";
      this.labelSelect.Size = new System.Drawing.Size(60, 20);
      this.labelSelect.TabIndex = 0;
      this.labelSelect.Text = "Processor";
      this.labelSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // dropProcessor
      //
      this.dropProcessor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dropProcessor.FormattingEnabled = true;
      this.dropProcessor.Location = new System.Drawing.Point(65, 5);
      this.dropProcessor.Name = "dropProcessor";
      this.dropProcessor.Size = new System.Drawing.Size(310, 21);
      this.dropProcessor.TabIndex = 1;
      this.dropProcessor.SelectedIndexChanged += new System.EventHandler(this.dropProcessor_SelectedIndexChanged);
      //
      // labelNoSettings
      //
      this.labelNoSettings.AutoSize = true;
      this.labelNoSettings.Location = new System.Drawing.Point(10, 10);
      this.labelNoSettings.Name = "labelNoSettings";
      this.labelNoSettings.Size = new System.Drawing.Size(206, 13);
      this.labelNoSettings.TabIndex = 1;
      this.labelNoSettings.Text = "This processor does not have any settings";
      //
      // ProcessorSettingsDialog
      //
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(457, 402);
      this.Controls.Add(this.panelProps);
      this.Controls.Add(this.panelSelect);
      this.Controls.Add(this.panelBtns);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(400, 300);
      this.Name = "ProcessorSettingsDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ProcessorSettingsDialog";
      this.panelBtns.ResumeLayout(false);
      this.panelSelect.ResumeLayout(false);
      this.panelProps.ResumeLayout(false);
      this.panelProps.PerformLayout();
      this.ResumeLayout(false);

	}




	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#endregion

		  
		private System.ComponentModel.IContainer components = null;
	

	
		/// <summary>
		/// Raised after each commit, whether from OK or from Apply.
		/// </summary>
		public event EventHandler SettingsChanged;
			
		ProcessorManager manager;
		ResourceManager resman;
		/// <summary>
		/// Hash of the options taken right after BeginEdit; this is the baseline SetControls
		/// compares against.
		/// </summary>
		int loadHash;
		ITagProcessor[] processors;
		/// <summary>
		/// The processor whose options are currently under edit, or null when there is none.
		/// </summary>
		ITagProcessor currentProcessor;
		
	
	    public ProcessorSettingsDialog(ProcessorManager manager)
	    {
          this.manager = manager;
		 
		  resman = new ResourceManager(this.GetType().Namespace + ".onyx5", 
		                                        this.GetType().Assembly);
		 
		  InitializeComponent();
		
		  // This is set after InitializeComponent, because that method assigns its own Text and
		  // would overwrite the localized title.
		  this.Icon = (Icon)resman.GetObject("procsets");
		  this.Text = resman.GetString("ProcsetDialogTitle");
		  // Overrides the designer's fixed location and size so the grid fills panelProps.
		  propCtl.Dock = DockStyle.Fill;
		}

		 
		 
		/// <summary>
		/// Wraps a processor so the combo box, which displays items through ToString, shows "Name -
		/// Description".
		/// </summary>
		class SelectItem
		{
		  ITagProcessor processor;
		  
		  public ITagProcessor Processor
		  {
		   get
		   {
		    return processor;
		   }
		   set
		   {
		    processor = value;
		   }
		  }
		  
		  public SelectItem(ITagProcessor processor)
		  {
		      this.processor = processor;
		  }
		  
		  public override string ToString()
		  {
		   return string.Format("{0} - {1}", processor.Name, 
		                        processor.Description);
		  }

		}
		  	 
		  	
		  
		/// <summary>
		/// The selector must be filled first, because SetControls reads processors.Length and
		/// InitialFillSelector is what assigns that array.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
          base.OnLoad(e);
          
          InitialFillSelector();
          SetControls();
		}


		/// <summary>
		/// Discards any uncommitted edit when the dialog closes through Cancel or the close box.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
		  CancelCurrentEditing();
		  
		  base.OnClosed(e);
		}



		/// <summary>
		/// ShowProcessor cancels the previous processor's edit, so uncommitted changes are lost
		/// when the user switches processors.
		/// </summary>
		void dropProcessor_SelectedIndexChanged(object sender, EventArgs e)
		{
          SelectItem item = (SelectItem)dropProcessor.SelectedItem;
          
          ShowProcessor(item.Processor);
          SetControls();
		}

		
		
		void btnOK_Click(object sender, EventArgs e)
		{
		  EndCurrentEditing();
		  // Set here, after the commit: under Mono a button's DialogResult closes the form (and
		  // OnClosed cancels the edit) before Click runs.
		  this.DialogResult = DialogResult.OK;
		}
		
		
		/// <summary>
		/// Commits without closing, then starts a new edit from the committed state, which
		/// becomes the baseline, so the buttons disable until the next change and Cancel goes
		/// back to it.
		/// </summary>
		void btnApply_Click(object sender, EventArgs e)
		{
		 EndCurrentEditing();
		 ShowProcessor(currentProcessor);
		 SetControls();
		}

		
		private void propCtl_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
		  SetControls();
		}
		
		
		void InitialFillSelector()
		{
		  processors = manager.GetProcessors();
		  
		  // Sorts by ascending Priority: priorities 5, 1 and 3 become 1, 3, 5, and the lowest one
		  // is selected first.
		  Array.Sort(processors, delegate(ITagProcessor arg1, ITagProcessor arg2)
		  {
            return arg1.Priority.CompareTo(arg2.Priority);
		  });
	
		  foreach(ITagProcessor processor in processors)
          { 
            dropProcessor.Items.Add(new SelectItem(processor));
          }
          
          // With no processors, the label explains why and SetControls disables everything except
          // Cancel.
          if(processors.Length == 0)
          {
            labelNoSettings.Text = "No processors are available";
            ShowProcessor(null);
          }
          else
          {  
            // Setting the index fires SelectedIndexChanged, which is what shows the first
            // processor.
            dropProcessor.SelectedIndex = 0;
          } 
		}
		
		
		void ShowProcessor(ITagProcessor processor)
		{
		    // This must run before currentProcessor is reassigned, because it cancels the edit of
		    // the processor being left.
		    CancelCurrentEditing();
		  
		    currentProcessor = processor;
		  
		    if(currentProcessor == null || currentProcessor.Options == null)
		    {
	           propCtl.Visible = false;
	           labelNoSettings.Visible = true;
		    }
		    else
		    {
	           propCtl.Visible = true;
	           labelNoSettings.Visible = false;
	           
	           // BeginEdit comes before the hash is taken, so the baseline reflects the state at
	           // the start of the edit.
	           currentProcessor.Options.BeginEdit();
		       propCtl.SelectedObject = currentProcessor.Options;
		       loadHash = CalcHash();
		    }	
          
		}
		
      void CancelCurrentEditing()
      {
        if(currentProcessor != null && currentProcessor.Options != null)
        {
	       currentProcessor.Options.CancelEdit();
        }
      }


      /// <summary>
      /// Commits the edit and notifies listeners, but only when the current processor has options.
      /// </summary>
      void EndCurrentEditing()
      {
        if(currentProcessor != null && currentProcessor.Options != null)
        {
	       currentProcessor.Options.EndEdit();
	       SendChanged();
        }        
      }

      int CalcHash()
      {
         // Returns 0 when there are no options, so such a processor never counts as changed.
         return  (currentProcessor != null && currentProcessor.Options != null) ?            
            currentProcessor.Options.GetHashCode() : 0;
      }
      
      
      /// <summary>
      /// For example, with loadHash 42 an edit that gives hash 57 enables OK and Apply. Restoring
      /// values that hash back to 42 disables them again. Cancel is never disabled.
      /// </summary>
      void SetControls()
      {
        int currHash = CalcHash();
        bool isChanged = currHash != loadHash;
        bool isProcessors = processors.Length > 0;
       
        if(isProcessors )
        {
         dropProcessor.Enabled = true;
         btnApply.Enabled = isChanged;
	     btnOK.Enabled = isChanged;
        }
        else
        {
         dropProcessor.Enabled = false;
         btnApply.Enabled = false;
	     btnOK.Enabled = false;
        }

	  }
	  
	  


		void SendChanged()
		{
		  if(SettingsChanged != null)
		  {
		    SettingsChanged(this, EventArgs.Empty);
		  }
		}
	  	  
	}
}
