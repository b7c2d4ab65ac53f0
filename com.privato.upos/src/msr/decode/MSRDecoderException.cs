namespace   com.privato.upos.msr.decode
{
	/// <summary> デコード時の例外クラス
	/// </summary>
	public class MSRDecoderException:System.Exception
	{
		/// <summary>
		/// Returns the code passed to the constructor; it is independent of Message.
		/// </summary>
		public virtual int GetErrorCode()
		{
			return this.m_iErrorCode;
		}
		
		/// <summary> MSRDecoderException コンストラクタ
		/// </summary>
		/// <param name="iErrorCode">エラーコード
		/// </param>
		public MSRDecoderException(int iErrorCode):this(iErrorCode, "")
		{
		}
		
		/// <summary> MSRDecoderException コンストラクタ
		/// </summary>
		/// <param name="iErrorCode">エラーコード
		/// </param>
		/// <param name="strMessage">メッセージ
		/// </param>
		public MSRDecoderException(int iErrorCode, System.String strMessage):base(strMessage)
		{
			// The single-argument constructor chains here with an empty message, so Message is
			// never null.
			this.m_iErrorCode = iErrorCode;
		}
		
		/// <summary> エラーコード </summary>
		protected int m_iErrorCode;
    }
}
