namespace com.privato.upos.keylock.io
{
	//------------------------------------------------------------
	//	    FILE      : KeylockDataEvent.cs
	//	    @created  : 2007/07/27
	//	    @modified : 2007/07/27
	//-----------------------------------------------------------
	/// <summary> ハードウェアーから受信したデータをイベント通知するインターフェース
	/// </summary>
	public class KeylockDataEvent
	{		
		//------------------------------------------------------------
		//	Method name :  getCurrentKeyPosition(void)
		//	Function    :   現在のキーロックの位置を返します。
		//	Arguments   :   なし       ; 
		//	Return      :     int  ; 現在のキーロック位置
		//------------------------------------------------------------
		/// <summary> 現在のキーロックの位置を返します。
		/// 
		/// </summary>
		/// <returns> 現在のキーロック位置
		/// </returns>
		public virtual int GetCurrentKeyPosition()
		{
			// This is the position captured when the event was built; it does not track later key
			// turns.
			return m_iCurrentKeyPosition;
		}

		/// <summary> 現在のキーロックの位置を格納するメンバ変数 </summary>
		private int m_iCurrentKeyPosition = -1;
		
		//---------------------------------------------------------------------
		//	機能　　： コンストラクタ
		//	@param  ： キーロックの位置
		//	@return 　：　無し
		//---------------------------------------------------------------------
		/// <summary> コンストラクタ
		/// </summary>
		/// <param name="iCurrentKeyPosition">キーロックの位置
		/// </param>
		public KeylockDataEvent(int iCurrentKeyPosition)
		{
			// The value is fixed at construction, so one event instance can be handed to several
			// listeners unchanged.
			m_iCurrentKeyPosition = iCurrentKeyPosition;
		}
	}
}
