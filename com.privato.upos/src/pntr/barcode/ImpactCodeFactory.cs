/*
 * Replaces the barcode generator lookup for an impact printer. Create does not call the base
 * version but repeats its whole table, so an edit to one table does not reach the other. The ten
 * shared symbology values map to ImpactCodeCreator here, and the other seven map to the same
 * classes as in CodeFactory.
 */
using System;
namespace com.privato.upos.pntr.barcode
{
    /// <summary> Class to create generating command object of bar-code (for Impact Printer)<br>
    /// </summary>
    public class ImpactCodeFactory : CodeFactory
    {
        /// <summary> Create generating command object of bar-code<br>
        /// </summary>
        /// <param name="iSymbologyType">Symbology type<br>
        /// </param>
        /// <returns> Instance of each Code class<br>
        /// </returns>
        public override BaseCode Create(int iSymbologyType)
        {
            System.String strClassName = null;
            BaseCode objInstance;

            // The cases must stay in step with CodeFactory by hand, since the override replaces
            // the base table rather than extending it. Any value outside the table returns null at
            // once.
            switch (iSymbologyType)
            {
                case 101:
                case 102:
                case 103:
                case 104:
                case 106:
                case 107:
                case 108:
                case 109:
                case 110:
                case 123:
                    // This is the only entry that differs from the base table. For example, 101
                    // builds ImpactCodeCreator here instead of Normal1DCodeCreator.
                    strClassName = "com.privato.upos.pntr.barcode.ImpactCodeCreator";
                    break;

                case 201:
                    strClassName = "com.privato.upos.pntr.barcode.PDF417Creator";
                    break;

                case 202:
                    strClassName = "com.privato.upos.pntr.barcode.Maxi2Creator";
                    break;

                case 501:
                    strClassName = "com.privato.upos.pntr.barcode.Maxi3Creator";
                    break;

                case 502:
                    strClassName = "com.privato.upos.pntr.barcode.Maxi4_5Creator";
                    break;

                case 503:
                    strClassName = "com.privato.upos.pntr.barcode.Maxi6Creator";
                    break;

                case 504:
                    strClassName = "com.privato.upos.pntr.barcode.QR1Creator";
                    break;

                case 505:
                    strClassName = "com.privato.upos.pntr.barcode.QR2Creator";
                    break;

                default:
                    return null;
            }

            try
            {
                // Uses the same reflection path as the base class. A class name that cannot be
                // found, a missing public parameterless constructor or a failed cast to BaseCode
                // all end in the catch and give null.
                objInstance = (BaseCode)System.Type.GetType(strClassName).GetConstructor(System.Type.EmptyTypes).Invoke(new System.Object[] { });
            }
            catch (System.Exception objException)
            {
                objInstance = null;
            }

            return objInstance;
        }
    }
}
