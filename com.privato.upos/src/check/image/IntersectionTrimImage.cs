namespace com.privato.upos.check.image
{
	/// <summary> Trims an image to where the rows and the columns that are mostly paper cross: a
	/// line holds paper only when at least half of its dots are brighter than the threshold, so specks
	/// beside the document do not stop the trim. Otherwise as SimpleTrimImage.
	/// </summary>
	public class IntersectionTrimImage : CommonComponent, BaseTrimImage
	{
		protected TrimConfigStruct m_objConfig = new TrimConfigStruct();

		/// <summary> Constructor</summary>
		public IntersectionTrimImage(ImageComponentFactory objFactory) : base(objFactory)
		{
		}

		public virtual void SetTrimConfig(TrimConfigStruct objConfig)
		{
			m_objConfig = objConfig;
		}

		/// <summary> Trims an image in place</summary>
		public virtual void ExecuteTrim(ImageData objImage)
		{
			SimpleTrimImage.Trim(objImage, m_objConfig, true);
		}
	}
}
