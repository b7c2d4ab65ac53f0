/*
 * Turns a symbology number into a barcode command generator. Create looks up a fully qualified
 * class name in a fixed table, builds that class by reflection through its public parameterless
 * constructor and casts the result to BaseCode. An unknown number, or any failure while creating
 * the object, gives null, so callers must check the result before use.
 */
using System;

namespace com.privato.upos.pntr.barcode
{
    /// <summary> Class to create generating command object of bar-code<br>
    /// </summary>
    public class CodeFactory
    {
        /// <summary> Create generating command object of bar-code<br>
        /// </summary>
        /// <param name="iSymbologyType">Symbology type<br>
        /// </param>
        /// <returns> Instance of each Code class<br>
        /// </returns>
        public virtual BaseCode Create(int iSymbologyType)
        {
            System.String strClassName = null;
            BaseCode objInstance;

            // Ten symbology values share one creator class. Any value not listed, such as 105 or
            // 0, goes to default and returns null before any reflection runs.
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
                    strClassName = "com.privato.upos.pntr.barcode.Normal1DCodeCreator";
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
                // A type name with no assembly part is searched only in the calling assembly and
                // the core library. A type that is not found gives null, and the chained
                // GetConstructor call then throws; the catch turns that, a missing constructor or
                // a failed cast into null.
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
