/*
 * Keeps the owner text, method number and data bytes of an encryption registration in a private
 * data-values object. Edit handling is the same deep-clone swap used by the other frame classes:
 * OnBeginEdit clones, OnCancelEdit restores and OnEndEdit drops the clone. Setters notify through
 * SendPropertyChanged only when the stored value actually differs.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Encryption method registration (ID3v2 ENCR).
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.EncryptReg)]
	public class EncryptRegFrame : MetaFrameBase
	{
		private EncryptRegDataValues activeData;
		private EncryptRegDataValues backupData;

		public EncryptRegFrame() : base()
		{
			activeData = new EncryptRegDataValues();
			ID = FrameID.EncryptReg;
		}

		#region Properties
		/// <summary>The owner (an email address or url).</summary>
		[FrameData]
		public string Owner
		{
			get { return activeData.Owner; }
			set
			{
				// The input is passed through ToCanonicalString before the comparison, so two
				// inputs with the same canonical form count as no change.
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Owner == newVal ) return;
				this.activeData.Owner = newVal;
				this.SendPropertyChanged( "Owner" );
			}
		}

		/// <summary>The method symbol frames refer to.</summary>
		[FrameData]
		public int Method
		{
			get { return activeData.Method; }
			set
			{
				if ( this.activeData.Method == value ) return;
				this.activeData.Method = value;
				this.SendPropertyChanged( "Method" );
			}
		}

		/// <summary>The encryption data.</summary>
		[FrameData]
		public byte[] Data
		{
			get { return activeData.Data; }
			set
			{
				// AreBuffersEqual compares the arrays passed to it rather than their references.
				// The given array is then stored as is, so a later change to it by the caller
				// alters the frame without an event.
				if ( NTagUtils.AreBuffersEqual(this.activeData.Data, value) ) return;
				this.activeData.Data = value;
				this.SendPropertyChanged( "Data" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<EncryptRegDataValues>();
		}

		protected override void OnCancelEdit()
		{
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion

		#region EncryptRegDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class EncryptRegDataValues : DataValuesBase
		{
			string owner;
			int method;
			byte[] data;

			public string Owner { get { return owner; } set { owner = value; } }
			public int Method { get { return method; } set { method = value; } }
			public byte[] Data { get { return data; } set { data = value; } }
		}
		#endregion
	}
}
