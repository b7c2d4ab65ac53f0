/*
 * Holds sharpness settings with fixed defaults, and gives image components a shared base that
 * keeps the factory they were built from. The settings class is a plain value holder. Each getter
 * returns its field and each setter stores the given value unchanged, with no range or consistency
 * check, so callers must keep the values sensible. CommonComponent only stores the factory
 * reference for subclasses and accepts null as given.
 */
namespace com.privato.upos.check.image
{
	/// <summary> Sharpness configuration structure
	/// 
	/// </summary>
	public class SharpnessConfigStruct : com.privato.uposcommon.util.CommonStruct
	{
		/// <summary>
		/// A new instance always starts from these defaults until the matching setter is called.
		/// </summary>
		private int m_iBiTonalThreshold = 15;
		private int m_iBlackThreshold = 30;
		private int m_iWhiteThreshold = 180;
		/// <summary>
		/// The matrix size and the two weights are stored independently, and nothing here ties the
		/// weights to the size.
		/// </summary>
		private int m_iMatrixSize = 3;
		private float m_fCenterWeight = 3.0F;
		private float m_fBorderWeight = - 0.5F;

		public SharpnessConfigStruct()
		{
			;
		}
		
		public virtual int GetBiTonalThreshold()
		{
			return this.m_iBiTonalThreshold;
		}
		
		public virtual void  SetBiTonalThreshold(int iBiTonalThreshold)
		{
			this.m_iBiTonalThreshold = iBiTonalThreshold;
		}
		
		public virtual int GetBlackThreshold()
		{
			return this.m_iBlackThreshold;
		}
		
		public virtual void  SetBlackThreshold(int iBlackThreshold)
		{
			this.m_iBlackThreshold = iBlackThreshold;
		}
		
		public virtual int GetWhiteThreshold()
		{
			return this.m_iWhiteThreshold;
		}
		
		public virtual void  SetWhiteThreshold(int iWhiteThreshold)
		{
			this.m_iWhiteThreshold = iWhiteThreshold;
		}
		
		public virtual int GetMatrixSize()
		{
			return this.m_iMatrixSize;
		}
		
		public virtual void  SetMatrixSize(int iMatrixSize)
		{
			this.m_iMatrixSize = iMatrixSize;
		}
		
		public virtual float GetCenterWeight()
		{
			return this.m_fCenterWeight;
		}
		
		public virtual void  SetCenterWeight(float fCenterWeight)
		{
			this.m_fCenterWeight = fCenterWeight;
		}
		
		public virtual float GetBorderWeight()
		{
			return this.m_fBorderWeight;
		}
		
		public virtual void  SetBorderWeight(float fBorderWeight)
		{
			this.m_fBorderWeight = fBorderWeight;
		}
	}
	
	/// <summary> CommonComponent
	/// 
	/// </summary>
	public abstract class CommonComponent
	{
		/// <summary>
		/// Set once by the constructor and left for subclasses to use.
		/// </summary>
		protected ImageComponentFactory m_objFactory;
		
		public CommonComponent(ImageComponentFactory objFactory)
		{
			this.m_objFactory = objFactory;
		}
	}
}
