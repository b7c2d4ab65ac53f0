// Stand-in for Verifiability, the outside library with which the ST-EP4 printer initialization checks that the
// printer is genuine (Thermal1stIII_Initialization.CheckUniqueDevice): it builds the challenge sent to the
// printer and checks the printer's answer. The library cannot be had, so this stand-in refuses every answer
// (the check stays in force); the device stand-in does not answer the challenge either. Compiled into
// Thermal.opos.tm.service.STEP4, beside its callers.

namespace com.privato.upos.STEP4.pntr.init
{
	/// <summary>
	/// Challenge and answer of the unique-device check.
	/// </summary>
	public class Verifiability
	{
		/// <summary>
		/// The challenge: GS ( H pL pH with the function and the random value (low, high byte).
		/// </summary>
		public byte[] GetVerifiabilityCommand(int iFunction, int iNL, int iNH)
		{
			return new byte[] { 0x1D, 0x28, 0x48, 0x03, 0x00, (byte)iFunction, (byte)iNL, (byte)iNH };
		}

		/// <summary>
		/// Whether the printer's answer to the challenge is the genuine one: never, here.
		/// </summary>
		public bool CheckPattern(int iKind, int iValue, string strAnswer)
		{
			return false;
		}
	}
}
