/*
 * Stores an encryption frame's owner, preview range and encrypted bytes, and lets an edit on them
 * be rolled back. All four values live in one private value object, activeData, and every public
 * property reads and writes through it. Each setter returns early when the new value equals the
 * stored one, so SendPropertyChanged fires only on a real change. OnBeginEdit saves a deep clone
 * as backupData, OnCancelEdit puts that clone back as the active values, and OnEndEdit discards
 * it.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

namespace Talritix.NTag
{
	// EncryptionFrame ////////////////////////////////////////////////////////
	/// <summary>
	/// Represents an encrypted frame.
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.Encryption)]
	public class EncryptionFrame : MetaFrameBase
	{
		//Attributes
		private EncryptDataValues activeData;
		/// <summary>
		/// Set only by OnBeginEdit and cleared by OnEndEdit, so it is null outside an edit.
		/// </summary>
		private EncryptDataValues backupData;

		/// <summary>
		/// Initializes a new instance of the EncryptionFrame class.
		/// </summary>
		public EncryptionFrame()
			: base()
		{
			// Must be created here because every property getter and setter dereferences
			// activeData.
			this.activeData = new EncryptDataValues();
			this.ID = FrameID.Encryption;
		}
		#region DataValues Class
		/// <summary>
		/// Keeping the fields together lets the edit methods save and restore all four with a
		/// single clone or assignment.
		/// </summary>
		private sealed class EncryptDataValues : Talritix.NTag.DataValuesBase
		{
			private string owner;
			private int previewStart, previewEnd;
			private byte[] data;

			public string Owner
			{
				get { return this.owner; }
				set { this.owner = value; }
			}
			public int PreviewStart
			{
				get { return this.previewStart; }
				set { this.previewStart = value; }
			}
			public int PreviewEnd
			{
				get { return this.previewEnd; }
				set { this.previewEnd = value; }
			}
			public byte[] Data
			{
				get { return this.data; }
				set { this.data = value; }
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets the owner (an email address).
		/// </summary>
		[Description("The encrypted frame's owner")]
		[ReadOnly(false), Bindable(true), DataObjectField(false, false, true)]
		[FrameData()]
		public string Owner
		{
			get { return this.activeData.Owner; }
			set
			{
				// The value is made canonical before the comparison, so the stored form and the
				// check agree, and an owner whose canonical form matches the current one raises no
				// notification.
				if (this.activeData.Owner == (value = ToCanonicalString(value)))
					return;
				this.activeData.Owner = value;
				SendPropertyChanged("Owner");
			}
		}
		/// <summary>
		/// Gets or sets the preview start in frame indecies.
		/// </summary>
		[Description("The frame offset of the preview start")]
		[ReadOnly(false), Bindable(true), DataObjectField(false, false, true)]
		[FrameData()]
		public int PreviewStart
		{
			get { return this.activeData.PreviewStart; }
			set
			{
				if (this.activeData.PreviewStart == value)
					return;
				this.activeData.PreviewStart = value;
				SendPropertyChanged("PreviewStart");
			}
		}
		/// <summary>
		/// Gets or sets the preview end in frame indecies.
		/// </summary>
		[Description("The frame offset of the preview end")]
		[ReadOnly(false), Bindable(true), DataObjectField(false, false, true)]
		[FrameData()]
		public int PreviewEnd
		{
			get { return this.activeData.PreviewEnd; }
			set
			{
				if (this.activeData.PreviewEnd == value)
					return;
				this.activeData.PreviewEnd = value;
				SendPropertyChanged("PreviewEnd");
			}
		}
		/// <summary>
		/// Gets or sets the encrypted data.
		/// </summary>
		[Description("The encrypted data")]
		[ReadOnly(false), Bindable(true), DataObjectField(false, false, true)]
		[FrameData()]
		public byte[] Data
		{
			get { return this.activeData.Data; }
			set
			{
				// Buffer contents are compared rather than references, so assigning an equal copy
				// raises no notification.
				if (NTagUtils.AreBuffersEqual(this.activeData.Data, value))
					return;
				this.activeData.Data = value;
				SendPropertyChanged("Data");
			}
		}
		#endregion
		#region Edit Pattern
		protected override void OnBeginEdit()
		{
			// Cloning means that setters changing activeData during the edit leave the saved
			// values untouched.
			this.backupData = this.activeData.DeepClone<EncryptDataValues>();
		}
		protected override void OnCancelEdit()
		{
			// The clone taken at OnBeginEdit becomes the active object, undoing every property
			// change made since then.
			this.activeData = this.backupData;
		}
		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion
	}
}
