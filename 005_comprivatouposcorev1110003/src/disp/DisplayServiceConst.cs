using com.privato.upos.disp.win;

namespace com.privato.upos.disp
{
	/// <summary> DisplayService Const Class
	/// 
	/// </summary>
	public class DisplayServiceConst
	{
		public const int PARAM_SINGLE = 0;
		/// <summary>
		/// -1 marks a parameter whose position is unknown, and 0 marks a single parameter with no
		/// position.
		/// </summary>
		public const int PARAM_UNKWOUN = - 1;
		public const int PARAM_FIRST = 1;
		public const int PARAM_SECOND = 2;
		public const int PARAM_THIRD = 3;
		public const int PARAM_FOURTH = 4;
		public const int PARAM_FIFTH = 5;
		public const int PARAM_SIXTH = 6;
		public const int FONT_TYPE_A = 0;
		public const int FONT_TYPE_B = 1;
		public const int DIRECTION_HORIZONTAL = 1;
		public const int DIRECTION_VERTICAL = 2;
		public const int DIRECTION_ALL = 3;
		/// <summary>
		/// -1 marks that no window is created; window numbers are otherwise non-negative.
		/// </summary>
		public const int NOT_CREATE_WINDOW = - 1;
		
	}
}
