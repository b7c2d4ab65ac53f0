using System;

namespace com.privato.pos.comm
{
	/// <summary> This class is communication setting of USB.
	///  This class inherit "PortInitStruct" and additional some properties. </summary>
	public class UsbInitStruct : PortInitStruct
	{
		/// <summary>Output pipe number. </summary>
		protected internal int m_iOutPipe = (int) Pipe.EOUT;
		
		/// <summary>Input pipe number. </summary>
		protected internal int m_iInPipe = (int) Pipe.EIN;
		
		/// <summary>Port name type. </summary>
		protected internal int m_iPortNameType = (int) PortNameType.TM_USB_COM;
		
		
		//-------------------------------------------------------------------------
		// Public Method (Getter・Setter)
		//-------------------------------------------------------------------------

		/// <summary> Gets a pipe number.
		///  The pipe number depends on the products. </summary>
		/// <returns> Output pipe. </returns>
		/// <seealso cref="Pipe">
		/// </seealso>
		public virtual int GetOutPipe() { return m_iOutPipe; }
		
		/// <summary> Sets a pipe number.
		///  The pipe number depends on the products. </summary>
		/// <param name="iOutPipe">New output pipe. </param>
		/// <seealso cref="Pipe">
		/// </seealso>
		public virtual void  SetOutPipe(int iOutPipe)
		{
			m_iOutPipe = iOutPipe;
		}
		
		/// <summary> Gets a pipe number.
		///  The pipe number depends on the products. </summary>
		/// <returns> Input pipe. </returns>
		public virtual int GetInPipe() { return m_iInPipe; }
		
		/// <summary> Sets a pipe number.<br>
		///  The pipe number depends on the products. </summary>
		/// <param name="iInPipe"> New input pipe number. </param>
		public virtual void  SetInPipe(int iInPipe)
		{
			m_iInPipe = iInPipe;
		}
		
		/// <summary> Gets a port name type. </summary>
		/// <returns> Port name type. </returns>
		/// <seealso cref="PortNameType">
		/// </seealso>
		public virtual int GetPortNameType() { return m_iPortNameType; }
		
		/// <summary> Sets a port name type. </summary>
		/// <param name="iPortNameType"> New port name type. </param>
		/// <seealso cref="PortNameType">
		/// </seealso>
		public virtual void  SetPortNameType(int iPortNameType)
		{
			m_iPortNameType = iPortNameType;
		}
		
		/// <summary> Judge equality of both values.
		///  If all property are same to both values, this method thinks that two values are equal. </summary>
		/// <param name="objEquals"> Other communication setting class. </param>
		/// <returns> Result of comparison (true : Both values are same, false : Both values are different). </returns>
		public override bool Equals(System.Object objEquals)
		{
			// Also rejects null and plain PortInitStruct objects before the cast below.
			if (!(objEquals is UsbInitStruct))
			{
				return false;
			}
			UsbInitStruct comp = (UsbInitStruct) objEquals;
			// The cheap USB-only fields are compared first, so base.Equals is skipped when they
			// differ.
			if (this.m_iOutPipe != comp.m_iOutPipe || this.m_iInPipe != comp.m_iInPipe || this.m_iPortNameType != comp.m_iPortNameType)
			{
				return false;
			}
			
			// The argument is passed on unchanged so that the base can compare the shared settings
			// and the log object.
			return base.Equals(objEquals);
		}
	}
}
