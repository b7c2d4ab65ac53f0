namespace   com.privato.upos.msr
{
	//------------------------------------------------------------
	//	    FILE      : MSRSettingsStruct.cs
	//	    Function  : 磁気カードライター用の構造体を持つクラス。
	//	    @created  : 2007/7/5
	//	    @modified : 2007/7/5
	//-----------------------------------------------------------
	/// <summary> 磁気カードライター用の構造体を持つクラス。 </summary>
	public class MSRSettingsStruct
	{
		//----------------------------------------------
		//	Method name :  MSRSettingsStruct
		//	Function    :	デフォルトコンストラクタです。
		//	Arguments   :	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> デフォルトコンストラクタです。 </summary>
		public MSRSettingsStruct()
		{
		}

		//----------------------------------------------
		//	Method name :  SetStartSentinel1(char)
		//	Function    :	スタートセンチネル1を設定します。
		//	Arguments   :	cStartSentinel1		スタートセンチネル1

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> スタートセンチネル1を設定します。 </summary>
		/// <param name="cStartSentinel1">スタートセンチネル1 </param>
		public virtual void SetStartSentinel1(char cStartSentinel1)
		{
			// Stored as given; any char is accepted, and GetStartSentinel(1) reads this value
			// back.
			this.m_cStartSentinel1 = cStartSentinel1;
		}

		//----------------------------------------------
		//	Method name :  SetStartSentinel2(char)
		//	Function    :	スタートセンチネル2を設定します。
		//	Arguments   :	cStartSentinel2		スタートセンチネル2

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> スタートセンチネル2を設定します。 </summary>
		/// <param name="cStartSentinel2">スタートセンチネル2 </param>
		public virtual void SetStartSentinel2(char cStartSentinel2)
		{
			// Stored as given with no check; GetStartSentinel(2) returns it.
			this.m_cStartSentinel2 = cStartSentinel2;
		}

		//----------------------------------------------
		//	Method name :  SetStartSentinel3(char)
		//	Function    :	スタートセンチネル3を設定します。
		//	Arguments   :	cStartSentinel3		スタートセンチネル3

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> スタートセンチネル3を設定します。 </summary>
		/// <param name="cStartSentinel3">スタートセンチネル3 </param>
		public virtual void SetStartSentinel3(char cStartSentinel3)
		{
			// Stored as given with no check; GetStartSentinel(3) returns it.
			this.m_cStartSentinel3 = cStartSentinel3;
		}

		//----------------------------------------------
		//	Method name :  SetStartSentinel4(char)
		//	Function    :	スタートセンチネル4を設定します。
		//	Arguments   :	cStartSentinel4		スタートセンチネル4

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> スタートセンチネル4を設定します。 </summary>
		/// <param name="cStartSentinel4">スタートセンチネル4 </param>
		public virtual void SetStartSentinel4(char cStartSentinel4)
		{
			// Stored as given with no check; GetStartSentinel(4) returns it.
			this.m_cStartSentinel4 = cStartSentinel4;
		}

		//----------------------------------------------
		//	Method name :  SetEndSentinel1(char)
		//	Function    :	エンドセンチネル1を設定します。
		//	Arguments   :	cEndSentinel1	エンドセンチネル1

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> エンドセンチネル1を設定します。 </summary>
		/// <param name="cEndSentinel1">エンドセンチネル1 </param>
		public virtual void SetEndSentinel1(char cEndSentinel1)
		{
			// Stored as given; GetEndSentinel(1) reads this value back.
			this.m_cEndSentinel1 = cEndSentinel1;
		}

		//----------------------------------------------
		//	Method name :  SetEndSentinel2(char)
		//	Function    :	エンドセンチネル2を設定します。
		//	Arguments   :	cEndSentinel2	エンドセンチネル2

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> エンドセンチネル2を設定します。 </summary>
		/// <param name="cEndSentinel2">エンドセンチネル2 </param>
		public virtual void SetEndSentinel2(char cEndSentinel2)
		{
			// Stored as given; GetEndSentinel(2) reads this value back.
			this.m_cEndSentinel2 = cEndSentinel2;
		}

		//----------------------------------------------
		//	Method name :  SetEndSentinel3(char)
		//	Function    :	エンドセンチネル3を設定します。
		//	Arguments   :	cEndSentinel3	エンドセンチネル3

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> エンドセンチネル3を設定します。 </summary>
		/// <param name="cEndSentinel3">エンドセンチネル3 </param>
		public virtual void SetEndSentinel3(char cEndSentinel3)
		{
			// Stored as given; GetEndSentinel(3) reads this value back.
			this.m_cEndSentinel3 = cEndSentinel3;
		}

		//----------------------------------------------
		//	Method name :  SetEndSentinel4(char)
		//	Function    :	エンドセンチネル4を設定します。
		//	Arguments   :	cEndSentinel4	エンドセンチネル4

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> エンドセンチネル4を設定します。 </summary>
		/// <param name="cEndSentinel4">エンドセンチネル4 </param>
		public virtual void SetEndSentinel4(char cEndSentinel4)
		{
			// Stored as given; GetEndSentinel(4) reads this value back.
			this.m_cEndSentinel4 = cEndSentinel4;
		}

		//----------------------------------------------
		//	Method name :  GetGeneralFooter()
		//	Function    :	一般フッタを取得します。
		//	Arguments   :	none

		//				:	none

		//	Return      :	一般フッタ
		//----------------------------------------------
		/// <summary> 一般フッタを取得します。 </summary>
		/// <returns> 一般フッタ</returns>
		public virtual char GetGeneralFooter()
		{
			// Until SetGeneralFooter is called this is the default char, '\0'.
			return this.m_cGeneralFooter;
		}

		//----------------------------------------------
		//	Method name :  SetGeneralFooter(char)
		//	Function    :	一般フッタを設定します。
		//	Arguments   :	cGeneralFooter		一般フッタ

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> 一般フッタを設定します。 </summary>
		/// <param name="cGeneralFooter">一般フッタ </param>
		public virtual void SetGeneralFooter(char cGeneralFooter)
		{
			this.m_cGeneralFooter = cGeneralFooter;
		}

		//----------------------------------------------
		//	Method name :  GetCharIntervalTimeout()
		//	Function    :	文字読み込みのタイムアウトを取得します。
		//	Arguments   :	none

		//				:	none

		//	Return      :	文字読み込みのタイムアウト[ミリ秒]
		//----------------------------------------------
		/// <summary> 文字読み込みのタイムアウトを取得します。 </summary>
		/// <returns> 文字読み込みのタイムアウト[ミリ秒]</returns>
		public virtual short GetCharIntervalTimeout()
		{
			// Defaults to 100 milliseconds when never set.
			return this.m_sCharIntervalTimeout;
		}

		//----------------------------------------------
		//	Method name :  SetCharIntervalTimeout(short)
		//	Function    :	文字読み込みのタイムアウトを設定します。
		//	Arguments   :	sCharIntervalTimeout	文字読み込みのタイムアウト[ミリ秒]

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> 文字読み込みのタイムアウトを設定します。 </summary>
		/// <param name="sCharIntervalTimeout">文字読み込みのタイムアウト[ミリ秒] </param>
		public virtual void SetCharIntervalTimeout(short sCharIntervalTimeout)
		{
			// The value is stored unchecked, so zero or a negative value passes through to
			// whatever reads it.
			this.m_sCharIntervalTimeout = sCharIntervalTimeout;
		}

		//----------------------------------------------
		//	Method name :  GetThreadStopTimeout()
		//	Function    :	スレッドのストップタイムアウトを取得します。
		//	Arguments   :	none

		//				:	none

		//	Return      :	スレッドストップタイムアウト値
		//----------------------------------------------
		/// <summary> スレッドのストップタイムアウトを取得します。 </summary>
		/// <returns> スレッドストップタイムアウト値</returns>
		public virtual long GetThreadStopTimeout()
		{
			// Defaults to 5000 when never set.
			return this.m_lThreadStopTimeout;
		}

		//----------------------------------------------
		//	Method name :  SetThreadStopTimeout(long)
		//	Function    :	スレッドのストップタイムアウトを設定します。
		//	Arguments   :	lThreadStopTimeout：スレッドストップタイムアウト値

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> スレッドのストップタイムアウトを設定します。 </summary>
		/// <param name="lThreadStopTimeout">スレッドストップタイムアウト値</param>
		public virtual void SetThreadStopTimeout(long lThreadStopTimeout)
		{
			// The value is stored unchecked; no range is enforced here.
			this.m_lThreadStopTimeout = lThreadStopTimeout;
		}

		//----------------------------------------------
		//	Method name :  GetUseShift()
		//	Function    :	シフトを使用するかどうかを取得します。
		//	Arguments   :	none

		//				:	none

		//	Return      :	シフトを使用するかどうか
		//----------------------------------------------
		/// <summary> シフトを使用するかどうかを取得します。 </summary>
		/// <returns> シフトを使用するかどうか</returns>
		public virtual bool GetUseShift()
		{
			// Defaults to true when never set.
			return this.m_bUseShift;
		}

		//----------------------------------------------
		//	Method name :  SetUseShift(bool)
		//	Function    :	シフトを使用するかどうかを設定します。
		//	Arguments   :	bUseShift	シフトを使用するかどうか

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> シフトを使用するかどうかを設定します。 </summary>
		/// <param name="bUseShift">シフトを使用するかどうか </param>
		public virtual void SetUseShift(bool bUseShift)
		{
			this.m_bUseShift = bUseShift;
		}

		//----------------------------------------------
		//	Method name :  GetKeyboardType()
		//	Function    :	キーボードの種類を取得します。
		//	Arguments   :	none

		//				:	none

		//	Return      :	キーボードの種類
		//----------------------------------------------
		/// <summary> キーボードの種類を取得します。 </summary>
		/// <returns> キーボードの種類</returns>
		public virtual int GetKeyboardType()
		{
			// Defaults to MSRServiceConst.KBTYPE_101 when never set.
			return this.m_iKeyboardType;
		}

		//----------------------------------------------
		//	Method name :  SetKeyboardType(int)
		//	Function    :	キーボードの種類を設定します。
		//	Arguments   :	iKeyboardType		キーボードの種類

		//				:	none

		//	Return      :	なし
		//----------------------------------------------
		/// <summary> キーボードの種類を設定します。 </summary>
		/// <param name="iKeyboardType">キーボードの種類 </param>
		public virtual void SetKeyboardType(int iKeyboardType)
		{
			// Any int is accepted; nothing here limits it to KBTYPE_101 or KBTYPE_106.
			this.m_iKeyboardType = iKeyboardType;
		}

		//----------------------------------------------
		//	Method name :  GetStartSentinel(int)
		//	Function    :	スタートセンチネルを取得します。
		//	Arguments   :	iTrack		トラック番号

		//				:	none

		//	Return      :	スタートセンチネル
		//----------------------------------------------
		/// <summary> スタートセンチネルを取得します。 </summary>
		/// <param name="iTrack">トラック番号 </param>
		/// <returns> スタートセンチネル</returns>
		public virtual char GetStartSentinel(int iTrack)
		{
			// A track number outside 1 to 4 falls through the switch and returns this '\0', so
			// callers cannot tell an unknown track from an unset sentinel.
			char cRetVal = '\0';

			switch (iTrack)
			{

				case 1:
					cRetVal = this.m_cStartSentinel1;
					break;

				case 2:
					cRetVal = this.m_cStartSentinel2;
					break;
				case 3:
					cRetVal = this.m_cStartSentinel3;
					break;

				case 4:
					cRetVal = this.m_cStartSentinel4;
					break;
			}
			return cRetVal;
		}

		//----------------------------------------------
		//	Method name :  GetEndSentinel(int)
		//	Function    :	エンドセンチネルを取得します。
		//	Arguments   :	iTrack		トラック番号

		//				:	none

		//	Return      :	エンドセンチネル
		//----------------------------------------------
		/// <summary> エンドセンチネルを取得します。 </summary>
		/// <param name="iTrack">トラック番号 </param>
		/// <returns> エンドセンチネル</returns>
		public virtual char GetEndSentinel(int iTrack)
		{
			// As with the start sentinel, a track outside 1 to 4 returns '\0' rather than
			// throwing.
			char cRetVal = '\0';

			switch (iTrack)
			{

				case 1:
					cRetVal = this.m_cEndSentinel1;
					break;

				case 2:
					cRetVal = this.m_cEndSentinel2;
					break;
				case 3:
					cRetVal = this.m_cEndSentinel3;
					break;

				case 4:
					cRetVal = this.m_cEndSentinel4;
					break;
			}
			return cRetVal;
		}

		// スタートセンチネル・エンドセンチネルバッファの定義

		/// <summary> トラック1のスタートセンチネル </summary>
		private char m_cStartSentinel1;

		/// <summary> トラック2のスタートセンチネル </summary>
		private char m_cStartSentinel2;

		/// <summary> トラック3のスタートセンチネル </summary>
		private char m_cStartSentinel3;

		/// <summary> トラック4のスタートセンチネル </summary>
		private char m_cStartSentinel4;

		/// <summary> トラック1のエンドセンチネル </summary>
		private char m_cEndSentinel1;

		/// <summary> トラック2のエンドセンチネル </summary>
		private char m_cEndSentinel2;

		/// <summary> トラック3のエンドセンチネル </summary>
		private char m_cEndSentinel3;

		/// <summary> トラック4のエンドセンチネル </summary>
		private char m_cEndSentinel4;

		// 一般フッタバッファの定義

		/// <summary> 一般フッタ </summary>
		private char m_cGeneralFooter;

		/// <summary> 文字読み込みのタイムアウト[ミリ秒] </summary>
		private short m_sCharIntervalTimeout = 100;

		/// <summary> キーボードの種類 </summary>
        private int m_iKeyboardType = MSRServiceConst.KBTYPE_101;

		/// <summary> スレッドのストップタイムアウト値 </summary>
		private long m_lThreadStopTimeout = 5000L;

		/// <summary> シフトを使用するかどうか </summary>
		private bool m_bUseShift = true;
	}
}
