// Stand-in for Verifiability, the outside library with which the ST-EP4 printer initialization
// (Thermal1stIII_Initialization.CheckUniqueDevice) checks that the device is genuine: it builds a
// challenge for the device and checks the device's answer against it. The library cannot be had
// and the check stays in force: this stand-in builds a challenge of its own form, which no device
// answers, and refuses every answer. Compiled into Thermal.opos.tm.service.STEP4.
namespace com.privato.upos.STEP4.pntr.init
{
	public class Verifiability
	{
		/// <summary>
		/// The challenge to send to the device: GS ( H with the function and the random value.
		/// </summary>
		/// <param name="iFunction">Function of the challenge</param>
		/// <param name="iNL">Random value, low byte</param>
		/// <param name="iNH">Random value, high byte</param>
		public byte[] GetVerifiabilityCommand(int iFunction, int iNL, int iNH)
		{
			return new byte[] { 0x1D, 0x28, 0x48, 0x04, 0x00, 0x30, (byte)iFunction, (byte)iNL, (byte)iNH };
		}

		/// <summary>
		/// Checks the device's answer to a challenge: no answer is genuine here.
		/// </summary>
		public bool CheckPattern(int iFunction, int iRandom, string strAnswer)
		{
			return false;
		}
	}
}
