using System;

namespace com.privato.upos.check.image
{
	/// <summary> Control class of the common image processing.
	/// 
	/// </summary>
	/// <since> UnifiedPOS 1.6
	/// </since>
	public abstract class CommonComponent
	{
		/// <summary> Object that refers to the <code>ImageComponentFactory</code>.
		/// 
		/// </summary>
		protected ImageComponentFactory m_objFactory = null;
		
		/// <summary> Constructor.
		/// 
		/// </summary>
		/// <param name="objFactory">Object that refers to the system.
		/// </param>
		
		public CommonComponent(ImageComponentFactory objFactory)
		{
			// Every component keeps its creating factory so it can get the other components from
			// that same cache.
			m_objFactory = objFactory;
		}
	}
}
