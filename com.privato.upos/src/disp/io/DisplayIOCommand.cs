using com.privato.uposcommon.util;

namespace com.privato.upos.disp.io
{
	/// <summary> Generate a command for device control.
	/// <p>The command generated is not in order. The command is arraived in the order
	/// of constant array.
	/// </summary>
	/// <since> UnifiedPOS 1.5
	/// </since>
	public class DisplayIOCommand
	{
		/// <summary> Output flags of DisplayPortControl.OutputToDisplay. </summary>
		public const int OUTPUT_BLINK = DisplayIOConst.COMMAND_ATTRIBUTE_CHANGE_BLINK;
		public const int OUTPUT_REVERSE = DisplayIOConst.COMMAND_ATTRIBUTE_CHANGE_REVERSE;
		public const int OUTPUT_ALL = DisplayIOConst.COMMAND_ATTRIBUTE_CHANGE_ALL;
		public const int OUTPUT_USECURRENTATTRIBUTE = DisplayIOConst.COMMAND_ATTRIBUTE_USE_INTERNAL;
		public const int OUTPUT_WITHOUTCOMMAND = DisplayIOConst.COMMAND_ATTRIBUTE_NOT_OUTPUT;
		public const int OUTPUT_SELECTDEVICE = DisplayIOConst.COMMAND_NOT_APPEND_SELECT_DEVICE;
		public const int OUTPUT_CANCELATTRIBUTE = DisplayIOConst.COMMAND_APPEND_INITIALIZE;

		/// <summary> Window number of output for the whole device (blink rate, brightness). </summary>
		public const int FOR_CHECK_COMMON_CONDITION = DisplayIOConst.DEVICE_ID;

		/// <summary> Graphic window number when there is none. </summary>
		public const int NO_GRAPHIC = -1;

		/// <summary> Get the command to select the equipment.
		/// <br> &lt;ESC&gt;=;Cn
		/// 
		/// </summary>
		public virtual byte[] GetSelectDeviceCommand()
		{
			return m_abySelectDevice;
		}

		/// <summary> Get the command to initialize the device.
		/// <br> &lt;ESC&gt;@
		/// 
		/// </summary>
		public virtual byte[] GetInitializeCommand()
		{
			return m_abyInitialize;
		}

		/// <summary> Get the command to specify the blink of the device.
		/// <br> &lt;US&gt;EON
		/// 
		/// </summary>
		public virtual byte[] GetBlinkAttributeCommand(bool bBlinkAttribute, int iBlinkRate)
		{
			// The result is the header followed by one rate byte; a rate above 255 is cut to its
			// low byte, and 0 turns blinking off.
			ByteArray buff = new ByteArray(m_abyHeaderBlinkDisplay);
			
			// blink rate
			if (bBlinkAttribute)
			{
				buff.Append((byte) iBlinkRate);
			}
			else
			{
				buff.Append(0x00);
			}
			
			return buff.GetBytes();
		}

		/// <summary> Get the command to specify the reverse of the device.
		/// <br> 
		/// </summary>
		/// <param name="bReverseAttribute">
		/// </param>
		public virtual byte[] GetReverseAttributeCommand(bool bReverseAttribute)
		{
			// This always returns an empty command, so a reverse attribute sends nothing to the
			// device.
			return (new byte[0]);
		}

		/// <summary> Get the command to specify the brightness of the device.
		/// <br> &lt;US&gt;Xn
		/// 
		/// </summary>
		public virtual byte[] GetDeviceBrightnessCommand(int iDeviceBrightness)
		{
			ByteArray buff = new ByteArray(new byte[0]);
			
			// A brightness of 0 sends a separate off command in place of a header with the level
			// appended.
			if (iDeviceBrightness == 0)
			{
				buff.Append(m_abyBrightnessOff);
			}
			else
			{
				buff.Append(m_abyHeaderBrightness);
				buff.Append(iDeviceBrightness);
			}
			
			return buff.GetBytes();
		}

		/// <summary> Get the command to select the window
		/// <br> &lt;US&gt;(D001#n
		/// 
		/// </summary>
		public virtual byte[] GetSelectWindowCommand(int iWindowNumber, bool bForeground)
		{
			ByteArray buff = new ByteArray(m_abyHeaderSelectWindow);
			
			// Set the window-number.
			buff.Append(iWindowNumber);
			
			// Set the foreground and back ground.
			if (bForeground)
			{
				buff.Append('1');
			}
			else
			{
				buff.Append('0');
			}
			
			return buff.GetBytes();
		}
		
		/// <summary> Command to select equipment.
		/// <br> &lt;ESC&gt;=;1~5
		/// </summary>
		protected byte[] m_abySelectDevice = new byte[]{0x1B, (byte) '=', 0x02};

		/// <summary> Command to initialize the device.
		/// <br> &lt;ESC&gt;@
		/// 
		/// </summary>
		protected byte[] m_abyInitialize = new byte[]{0x1B, (byte) '@'};

		/// <summary> Command to set the blink time.
		/// <br> &lt;US&gt;EON
		/// 
		/// </summary>
		protected byte[] m_abyHeaderBlinkDisplay = new byte[]{0x1F, (byte) 'E'};

		/// <summary> Command to set the brightness of the device.
		/// <br> &lt;US&gt;Xn
		/// 
		/// </summary>
		protected byte[] m_abyHeaderBrightness = new byte[]{0x1F, (byte) 'X'};

		/// <summary> Command(brightness off).
		/// <br> &lt;US&gt;EON
		/// 
		/// </summary>
		protected byte[] m_abyBrightnessOff = new byte[]{0x1F, (byte) 'E', 0xFF};

		/// <summary> Command header to select the window.
		/// <br> &lt;US&gt;(D
		/// 
		/// </summary>
		protected byte[] m_abyHeaderSelectWindow = new byte[]{0x1F, (byte) '(', (byte) 'D', 0x03, 0x00, 0x04};
	}
}
