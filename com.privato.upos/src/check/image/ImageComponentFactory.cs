using System;

namespace com.privato.upos.check.image
{
	/// <summary> <code>Image component</code> generate the object in the class that inherits
	/// a factory.
	/// <p>The generation method for generating the object of each class of 
	/// the image component.
	/// </summary>
	/// <since> UnifiedPOS 1.6
	/// </since>
	public class ImageComponentFactory
	{
		/// <summary> Object that refers to the <code>Image sharpness</code>.
		/// 
		/// </summary>
		protected BaseSharpnessImage m_objSharpness = null;
		
		/// <summary> Object that refers to the <code>Trim image</code>.
		/// 
		/// </summary>
		protected BaseTrimImage m_objTrim = null;
		
		/// <summary> Object that refers to the <code>Convert image</code>.
		/// 
		/// </summary>
		protected BaseConvertImage m_objConvert = null;
		
		/// <summary> Object that refers to the <code>Image codec</code>.
		/// 
		/// </summary>
		protected ImageCodec m_objCodec = null;
		
		/// <summary> Object that refers to the <code>Contrast image</code>.
		/// 
		/// </summary>
		protected BaseContrastImage m_objContrast = null;
		
		/// <summary> Generate the object of the Image Sharpness<code>SharpnessImage</code>.
		/// 
		/// </summary>
		/// <param name="objConfig">Object of the imaging architecture item data.
		/// </param>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		public virtual BaseSharpnessImage CreateSharpness(SharpnessConfigStruct objConfig)
		{
			if (m_objSharpness == null)
			{
				m_objSharpness = new SharpnessImage(this);
			}
			return m_objSharpness;
		}
		
		/// <summary> Generate the object of the Trim image<code>SimpleTrimImage/IntersectionTrimImage</code>.
		/// 
		/// </summary>
		/// <param name="objConfig">Object of the imaging architecture item data.
		/// </param>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		public virtual BaseTrimImage CreateTrim(TrimConfigStruct objConfig)
		{
			// A new trim object is made only when the trim type changes; type 0 is simple and type
			// 1 is intersection, and any other type returns the existing object, which may be
			// null.
			if (objConfig.GetTrimType() == 0 && !(m_objTrim is SimpleTrimImage))
			{
				m_objTrim = new SimpleTrimImage(this);
			}
			else if (objConfig.GetTrimType() == 1 && !(m_objTrim is IntersectionTrimImage))
			{
				m_objTrim = new IntersectionTrimImage(this);
			}
			return m_objTrim;
		}
		
		/// <summary> Generate the object of the Convert image Process<code>ConvertImage</code>.
		/// 
		/// </summary>
		/// <param name="objConfig">Object of the imaging architecture item data.
		/// </param>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		public virtual BaseConvertImage CreateConvert(ImageConfigStruct objConfig)
		{
			if (m_objConvert == null)
			{
				m_objConvert = new ConvertImage(this);
			}
			return m_objConvert;
		}
		
		/// <summary> Generate the object of the Contrast image<code>BaseContrastImage/ContrastImage</code>.
		/// 
		/// </summary>
		/// <param name="objConfig">Object of the imaging architecture item data.
		/// </param>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		public BaseContrastImage CreateContrast(ContrastConfigStruct objConfig)
		{
			// CreateContrast is not virtual, and Reset does not clear m_objContrast, so the same
			// contrast object is kept across resets.
			if (m_objContrast == null)
			{
				m_objContrast = new ContrastImage(this);
			}
			return m_objContrast;
		}
		
		/// <summary> Generate the object of the Image codec<code>ImageCodec</code>.
		/// 
		/// </summary>
		/// <returns> The object is returned.
		/// 
		/// </returns>
		public virtual ImageCodec CreateImageCodec()
		{
			if (m_objCodec == null)
			{
				m_objCodec = new ImageCodec(this);
			}
			return m_objCodec;
		}
		
		/// <summary> Clear the attribute value of each image processing section.
		/// 
		/// </summary>
		public virtual void  Reset()
		{
			// Components are cached for each factory; after a reset the next Create call builds
			// fresh objects.
			m_objSharpness = null;
			m_objTrim = null;
			m_objConvert = null;
			m_objCodec = null;
		}
	}
}
