namespace com.privato.upos.msr
{
	/// <summary>The CardData class contains data read for one card as well as associated status</summary>
	public class CardData
	{
        /*
         *   Data for the card
         */
        private string[] m_astrTrackData;

        /*
         *   Status for the tracks
         */
        private int[] m_aiTrackStatus;

        /*
         *   General Error/status for the device
         */
        private int m_iDeviceStatus;
        

		/// <summary>This method returns the data of Card</summary>
		/// <returns>
        /// Track Data
        /// </returns>
		public virtual string[] GetData()
		{
			// Returns the stored array itself, so a caller that writes into it changes this
			// object's data.
			return m_astrTrackData;
		}

		/// <summary>This method returns the track status of card</summary>
		/// <returns>
        /// Track-specific status
        /// </returns>
		public virtual int[] GetTrackStatus()
		{
			// The same array passed to the constructor; its length is whatever the caller
			// supplied.
			return m_aiTrackStatus;
		}

		/// <summary>This method returns the device status of card</summary>
		/// <returns>
        /// Device status
        /// </returns>
		public virtual int GetDeviceStatus()
		{
			return m_iDeviceStatus;
		}

		/// <summary>
		/// Constructor
        /// 
        /// Creates the CardData class and sets the three class fields.
		/// </summary>
        /// <param name="astrDataArray">Data string array (4 elementr for 4 Tracks)</param>
        /// <param name="aiStatArray">Track status array (4 elementr for 4 Tracks)</param>
        /// <param name="iDeviceStatus">General Error/status for the all devices</param>
		public CardData(string[] astrDataArray, int[] aiStatArray,
			int iDeviceStatus)
		{
			// The arrays are stored as given, not copied, so later changes by the caller show
			// through GetData and GetTrackStatus.
			m_astrTrackData = astrDataArray;
			m_aiTrackStatus = aiStatArray;
			m_iDeviceStatus = iDeviceStatus;
		}
	}
}
