namespace com.privato.upos.keylock
{
	/// <summary>
	/// Constants shared by the keylock service.
	/// </summary>
	public class KeylockServiceConst
	{
		/// <summary> Keyposition Not found
		/// 
		/// </summary>
		
		public const int KEYPOSITION_NOT_FOUND = -1;
	}
}
