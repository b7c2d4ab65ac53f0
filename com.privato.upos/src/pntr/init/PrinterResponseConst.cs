namespace com.privato.upos.pntr.init
{
    //
    // Description: It is a class defining the constant of the response kind of printer(trigger).
    //

    public class PrinterResponseConst
    {

        //    
        // Respond as for constant definition.
        // Define the constant of the response kind of printer(trigger).
        //
        // PTR_INPUT_RES_DLE_EOT:                  Response by the DLE EOT command. (printer)
        // PTR_INPUT_RES_NO_RESPONSE:              There is no response from the device. (printer)
        // PTR_INPUT_RES_NO_REQUIRE:               Does not wait for a response. (Cash Drawer)
        // PTR_INPUT_RES_ASB:                      Response by Automatic Status Back. (printer, cash drawer)
        // PTR_INPUT_RES_EXTASB:                   Response by the extended ASB command. (printer , cash drawer)
        // PTR_INPUT_RES_INKASB:                   Response by the inkASB command. (cash drawer)
        // PTR_INPUT_RES_POWER:                    Response of whether the power supply is turned on. (cash drawer)
        // PTR_INPUT_RES_GS:                       Response by GS(*(printer)
        // PTR_INPUT_RES_3DH_HEAD:                 Response by GS = 0x3DH.
        // PTR_INPUT_RES_37H_HEAD:                 Response by GS 7 0x37H.
        // PTR_INPUT_RES_5FH_HEAD:                 Response by DLE 7 0x5FH.
        // PTR_INPUT_RES_5BH_HEAD:                 Response by detecting the paper of the receipt. (0x5BH)
        // PTR_INPUT_RES_7BH_HEAD:                 Response by detecting the paper of the journal. (0x7BH)
        //
        public const int PTR_INPUT_RES_ASB              =    1;
        /// <summary>
        /// The small positive values 1 to 10 are the ordinary response kinds; the values that
        /// follow are chosen to stay out of that range.
        /// </summary>
        public const int PTR_INPUT_RES_EXTASB           =    2;
        public const int PTR_INPUT_RES_INKASB           =    3;
        public const int PTR_INPUT_RES_POWER            =    4;
        public const int PTR_INPUT_RES_GS               =    5;
        public const int PTR_INPUT_RES_3DH_HEAD         =    6;
        public const int PTR_INPUT_RES_37H_HEAD         =    7;
        public const int PTR_INPUT_RES_5FH_HEAD         =    8;
        public const int PTR_INPUT_RES_5BH_HEAD         =    9;
        public const int PTR_INPUT_RES_7BH_HEAD         =    10;
        /// <summary>
        /// 0x00002000 is 8192, a single bit set, so it cannot collide with any of the values 1 to
        /// 10.
        /// </summary>
        public const int PTR_INPUT_RES_DLE_EOT          = 0x00002000;
        /// <summary>
        /// Negative values mark the cases where no response is read. -1 means the caller does not
        /// wait at all.
        /// </summary>
        public const int PTR_INPUT_RES_NO_REQUIRE       = -1;
        /// <summary>
        /// This is int.MinValue, the lowest int. Negating it overflows, so keep any comparison or
        /// arithmetic on it to plain equality.
        /// </summary>
        public const int PTR_INPUT_RES_NO_RESPONSE      = -2147483648;

    } // end of PrinterResponseConst class

} // end of com.privato.upos.pntr.init namespace
