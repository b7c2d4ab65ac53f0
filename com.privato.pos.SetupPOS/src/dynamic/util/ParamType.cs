using com.privato.pos.SetupPOS.dynamic.data;

namespace com.privato.pos.SetupPOS.dynamic.util
{
	/// <summary>
	/// Param types as the handlers name them: a widget id, or an entry property (xmlItem).
	/// </summary>
	internal class ParamType
	{
		internal const int PARAM_TYPE_INVALID = -1;
		internal const int PARAM_TYPE_PARENT = Param.PARAM_TYPE_ID;
		internal const int PARAM_TYPE_ITEM = Param.PARAM_TYPE_XMLITEM;
	}
}
