using System;
using System.ComponentModel;

namespace Talritix.Onyx5.WinApp
{
	/// <summary>
	/// A description read from the onyx5 string resources by key; the key itself shows when
	/// the resource is missing.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		private bool localized;

		public LocalizableDescriptionAttribute(string resourceKey) : base(resourceKey)
		{
		}

		public override string Description
		{
			get
			{
				if (!localized) {
					localized = true;
					string text = AppCommonData.Instance.ResMan.GetString(DescriptionValue);
					if (text != null) {
						DescriptionValue = text;
					}
				}
				return base.Description;
			}
		}
	}
}
