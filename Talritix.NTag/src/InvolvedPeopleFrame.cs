using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Involved people list (ID3v2 IPLS/IPL, TIPL): each involvement with the people in it.
	/// </summary>
	[Serializable]
	[FrameImplementer(FrameID.InvolvedPeople)]
	public class InvolvedPeopleFrame : OneManyFrameBase
	{
		public InvolvedPeopleFrame()
		{
			this.ID = FrameID.InvolvedPeople;
		}
	}
}
