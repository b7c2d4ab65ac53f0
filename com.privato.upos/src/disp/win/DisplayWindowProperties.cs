namespace com.privato.upos.disp.win
{
	//------------------------------------------------------------
	//	    FILE      : DisplayWindowProperties.cs
	//	    @created  : 2007/07/22
	//	    @modified : 2007/07/22
	//-----------------------------------------------------------
	/// <summary> サービス仕様のWindowプロパティ値を保持します。</summary>
	public class DisplayWindowProperties
	{
		/// <summary>文字を表示するウィンドウの横方向の文字数</summary>
        private int m_iColumns;

		/// <summary>文字を表示するウィンドウの縦方向の文字数</summary>
		private int m_iRows;

		/// <summary>カーソルの横方向の文字位置</summary>
		private int m_iCursorColumn;

		/// <summary>カーソルの縦方向の文字位置</summary>
		private int m_iCursorRow;

        /// <summary> カーソルが更新されるかどうか true:カーソルを更新 false:カーソルを更新しない</summary>
        private bool m_bCursorUpdate = true;

		/// <summary>カーソルのタイプ</summary>
		private int m_iCursorType;

		/// <summary>文字と文字を連続して表示する際のウエイト値

		/// マーキー表示時に利用される
		/// </summary>
		private int m_iInterCharacterWait;

		/// <summary>マーキー表示時のフォーマット</summary>
        private int m_iMarqueeFormat;

		/// <summary>フォーマットを周期的に繰り返して表示する時のウエイト値

		/// チカチカ表示等の再表示時に利用される
		/// </summary>
		private int m_iMarqueeRepeatWait;

		/// <summary>マーキー表示のタイプ</summary>
		private int m_iMarqueeType;

		/// <summary>マーキー表示を指定した文字列単位で循環する時の
		/// 文字列と文字列とのウエイト値
		/// </summary>
		private int m_iMarqueeUnitWait;
		
        /// <summary>文字を表示するウィンドウの横方向の文字数</summary>
        /// <returns> int 文字を表示するウィンドウの横方向の文字数</returns>
		public virtual int GetColumns()
		{
			// The value is stored unchecked, so zero or a negative count is kept as given.
			return m_iColumns;
		}
		
		/// <summary>文字を表示するウィンドウの横方向の文字数</summary>
		/// <param name="iColumns">文字を表示するウィンドウの横方向の文字数</param>
		public virtual void  SetColumns(int iColumns)
		{
            // Nothing here checks that the cursor column stays inside this width.
            m_iColumns = iColumns;
		}

		/// <summary>文字を表示するウィンドウの縦方向の文字数</summary>
        /// <returns> int 文字を表示するウィンドウの縦方向の文字数</returns>
		public virtual int GetRows()
		{
			return m_iRows;
		}
		
        /// <summary> 文字を表示するウィンドウの縦方向の文字数</summary>
        /// <param name="iRows">文字を表示するウィンドウの縦方向の文字数</param>
		public virtual void  SetRows(int iRows)
		{
            // Nothing here checks that the cursor row stays inside this height.
            m_iRows = iRows;
		}

		/// <summary>カーソルの横方向の文字位置</summary>
        /// <returns> int カーソルの横方向の文字位置</returns>
		public virtual int GetCursorColumn()
		{
			return m_iCursorColumn;
		}
		
		/// <summary>カーソルの横方向の文字位置</summary>
        /// <param name="iCursorColumn">カーソルの横方向の文字位置</param>
		public virtual void  SetCursorColumn(int iCursorColumn)
		{
            // Not clamped to the columns; any validation happens elsewhere.
            m_iCursorColumn = iCursorColumn;
		}

		/// <summary>カーソルの縦方向の文字位置</summary>
        /// <returns> int カーソルの縦方向の文字位置</returns>
		public virtual int GetCursorRow()
		{
			return m_iCursorRow;
		}
		
		/// <summary>カーソルの縦方向の文字位置</summary>
        /// <param name="iCursorRow">カーソルの縦方向の文字位置</param>
		public virtual void  SetCursorRow(int iCursorRow)
		{
            // Not clamped to the rows; any validation happens elsewhere.
            m_iCursorRow = iCursorRow;
		}
		
		/// <summary>カーソルのタイプ</summary>
        /// <returns> int カーソルのタイプ</returns>
		public virtual int GetCursorType()
		{
			return m_iCursorType;
		}

		/// <summary>カーソルのタイプ</summary>
        /// <param name="iCursorType">カーソルのタイプ</param>
		public virtual void  SetCursorType(int iCursorType)
		{
            m_iCursorType = iCursorType;
		}
		
		/// <summary>カーソルが更新されるかどうか</summary>
		/// <returns> boolean カーソルが更新されるかどうかのフラグ true:カーソルを更新 false:カーソルを更新しない</returns>
		public virtual bool GetCursorUpdate()
		{
			// Defaults to true, so the cursor updates unless this is turned off.
			return m_bCursorUpdate;
		}
		
		/// <summary>カーソルが更新されるかどうか</summary>
		/// <param name="bCursorUpdate">boolean カーソルが更新されるかどうかのフラグ true:カーソルを更新 false:カーソルを更新しない</param>
		public virtual void  SetCursorUpdate(bool bCursorUpdate)
		{
            m_bCursorUpdate = bCursorUpdate;
		}
		
        /// <summary>文字と文字を連続して表示する際のウエイト値（マーキー表示時に利用される）</summary>
        /// <returns> int オブジェクトの文字間ウエイト値</returns>
		public virtual int GetInterCharacterWait()
		{
			return m_iInterCharacterWait;
		}
		
        /// <summary>文字と文字を連続して表示する際のウエイト値（マーキー表示時に利用される）</summary>
        /// <param name="iInterCharacterWait">objectの文字間ウエイト値</param>
		public virtual void  SetInterCharacterWait(int iInterCharacterWait)
		{
            m_iInterCharacterWait = iInterCharacterWait;
		}
		
		/// <summary>マーキー表示時のフォーマット</summary>
        /// <returns> int マーキー表示時のフォーマット</returns>
		public virtual int GetMarqueeFormat()
		{
			return m_iMarqueeFormat;
		}
		
		/// <summary>マーキー表示時のフォーマット</summary>
		/// <param name="iMarqueeFormat">マーキー表示時のフォーマット</param>
		public virtual void  SetMarqueeFormat(int iMarqueeFormat)
		{
            m_iMarqueeFormat = iMarqueeFormat;
		}

		/// <summary>フォーマットを周期的に繰り返して表示する時のウエイト値（チカチカ表示等の再表示時に利用される）</summary>
		/// <returns> int エラーオブジェクト表示期間のウエイト値</returns>
		public virtual int GetMarqueeRepeatWait()
		{
			return m_iMarqueeRepeatWait;
		}

		/// <summary>フォーマットを周期的に繰り返して表示する時のウエイト値（チカチカ表示等の再表示時に利用される）</summary>
		/// <param name="iMarqueeRepeatWait">エラーオブジェクト表示期間のウエイト値</param>
		public virtual void  SetMarqueeRepeatWait(int iMarqueeRepeatWait)
		{
            m_iMarqueeRepeatWait = iMarqueeRepeatWait;
		}
		
		/// <summary>マーキー表示のタイプ</summary>
        /// <returns> iMarqueeType マーキー表示のタイプ</returns>
		public virtual int GetMarqueeType()
		{
			return m_iMarqueeType;
		}
		
        /// <summary>マーキー表示のタイプ</summary>
        /// <param name="iMarqueeType">マーキー表示のタイプ</param>
		public virtual void  SetMarqueeType(int iMarqueeType)
		{
            m_iMarqueeType = iMarqueeType;
		}

		/// <summary>マーキー表示を指定した文字列単位で循環する時の文字列と文字列とのウエイト値</summary>
		/// <returns> int ユニットウエイト値</returns>
		public virtual int GetMarqueeUnitWait()
		{
			return m_iMarqueeUnitWait;
		}
		
		/// <summary>マーキー表示を指定した文字列単位で循環する時の文字列と文字列とのウエイト値</summary>
		/// <param name="iMarqueeUnitWait">ユニットウエイト値</param>
		public virtual void  SetMarqueeUnitWait(int iMarqueeUnitWait)
		{
            m_iMarqueeUnitWait = iMarqueeUnitWait;
		}
	}
}
