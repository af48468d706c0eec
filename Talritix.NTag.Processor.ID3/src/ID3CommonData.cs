using System;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Class to keep common options etc for ID3 processor and friends. Not strictly a singleton - it's just done for ease of locating common behaviour.
	/// </summary>
	internal class ID3CommonData
	{
		// Singleton common data
		static ID3CommonData instance;

		private ID3CommonData()
		{
			options = new ID3ProcessorOptions();
		}

		/// <summary>
		/// access the underlying object's singleton instance
		/// </summary>
		public static ID3CommonData Instance 
		{
			get 
			{             
				// Double-check lock          
				if(instance == null) 
				{                
					lock(syncRoot) {                   
						if(instance == null) {
							var temp = new ID3CommonData();
							// The barrier stops the reference from being published before the
							// constructor's writes, so a thread that sees a non-null instance
							// outside the lock also sees its options set.
							System.Threading.Thread.MemoryBarrier();
							instance = temp;
						}                  
					}                
				}                
				return instance;            
			}         
		}

		ID3ProcessorOptions options;
		
		public ID3ProcessorOptions Options {
			get { return this.options; }
			set { this.options = value; }
		}

		// member to hold synchronisation object
		static object syncRoot = new object();

	}
}
