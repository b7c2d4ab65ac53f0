/*
 * Length limits and the account-number separator used when decoding ISO 7813 track 2 data.
 */
using System;

namespace com.privato.upos.msr.decode
{
	public class ISO7813Track2Const {

		public const int MAX_LENGTH            = 40;

		public const String ACCOUNTNUMBER_TOKEN    = "=";

		public const int EXPIRATION_DATE_LENGTH    = 4;

		public const int SERVICE_CODE_LENGTH       = 3;
	}
}
