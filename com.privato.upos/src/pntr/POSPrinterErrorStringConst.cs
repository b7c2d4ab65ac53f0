using System;
namespace com.privato.upos.pntr
{
    /// <summary> Error message List<br>
    /// </summary>
    public class POSPrinterErrorStringConst
    {
        /// <summary> TransmitTimeout
        /// </summary>
        public const System.String ERROR_STR_TRANSMIT_TIMEOUT = "It could not complete output within the specified period.";

        /// <summary> omitted station
        /// </summary>
        public const System.String ERROR_STR_NOSTATION = "The specified station is not mounted.";

        /// <summary> since rotation printing is performed
        /// </summary>
        public const System.String ERROR_STR_ROTATE_MODE = "Under rotation printing.";

        /// <summary> since transaction printing is performed
        /// </summary>
        public const System.String ERROR_STR_TRANSACTION_MODE = "Under transaction printing.";

        /// <summary> wrong initial -ized
        /// </summary>
        public const System.String ERROR_STR_INITIALIZE = "The printer is currently being initialized.";

        /// <summary> wrong station specification
        /// </summary>
        public const System.String ERROR_STR_INVALID_STATION = "\"station\" parameter is illegal.";

        /// <summary> restart
        /// </summary>
        public const System.String ERROR_STR_RESTART = "The printer power was restored.";

        /// <summary> illegal response
        /// </summary>
        public const System.String ERROR_STR_ILLEGAL_RESPONSE = "The response from the printer is illegal.";

        /// <summary> rewinding impossibility
        /// </summary>
        public const System.String ERROR_STR_CANNOT_FEED_TOF = "The slip cannot be rewound under the current state.";

        /// <summary> during mode
        /// </summary>
        public const System.String ERROR_STR_INVALID_MODE = "The printer state is illegal.";

        /// <summary> label form location specification mistake
        /// </summary>
        public const System.String ERROR_STR_INVALID_LABEL_POSITION = "The position of the label form illegal.";

        /// <summary> During using a port
        /// </summary>
        public const System.String ERROR_STR_USING_SAME_PORT = "The same communication port is using another.";

        /// <summary> at the time of page rotation, the rotation of a PageModeStation property
        /// were set as the unsupported station in specification, or specification of the PageModeStation property was as opposed, and printing may be impossible.
        /// </summary>
        public const System.String ERROR_STR_PAGEMODE_NOT_SUPPORT = "Station that was specified with the PageModeStation property is not supporting this function.";

        /// <summary> At the time of page rotation, the rotation of a PageModeStation property were set as the unsupported station in specification, or specification of the PageModeStation property was as opposed, and printing may be impossible.
        /// 
        /// </summary>
        public const System.String ERROR_STR_NOT_SELECT_STATION = "Invalid value is set to the PageModeStation property.";

        /// <summary> In the case of incompatible of packed data and current rotation printing in the case of rotation printing mode which was input by ESC| sYC
        /// are erased and printing may be impossible.
        /// </summary>
        public const System.String ERROR_STR_NOT_PAGE_MODE = "Not pagemode printing.";

        /// <summary> In the case of incompatible of packed data and current page printing in the case of the page mode printing mode which was input by ESC| fP, they are erased and printing may be impossible.
        /// </summary>
        public const System.String ERROR_STR_PAGE_MODE = "Under pagemode printing.";

        /// <summary> The value of an AdditionalPossibility property is True although rotation printing is not supported.
        /// </summary>
        public const System.String ERROR_STR_INCAPABLE_ROTATE = "Rotation printing is not supported.";

        /// <summary> at the time of state deletion
        /// </summary>
        public const System.String ERROR_STR_STATE_CLEAR = "Deleting the data within the printer.";

        /// <summary> during asynchronous output
        /// </summary>
        public const System.String ERROR_STR_STATE_ASYNC_MODE = "Under asynchronous output.";

        /// <summary> wrong data
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_DATA = "\"data\" parameter is illegal.";

        /// <summary> wrong integrated method
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_SYMBOLOGY = "\"symbology\" parameter is illegal.";

        /// <summary> wrong height
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_HEIGHT = "\"height\" parameter is illegal.";

        /// <summary> wrong width
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_WIDTH = "\"width\" parameter is illegal.";

        /// <summary> wrong arrangement
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_ALIGNMENT = "\"alignment\" parameter is illegal.";

        /// <summary> wrong position (height direction) of text
        /// </summary>
        public const System.String ERROR_STR_BC_INVALID_TEXT_POSITION = "\"textPosition\" parameter is illegal.";

        /// <summary> This error happens when there is a file-type difference at the time of image printing.
        /// </summary>
        public const System.String ERROR_STR_IMG_INVALID_FILE_TYPE = "The file type is different.";

        /// <summary> Although file type is proper,
        /// when the content of the file of this is an invalid format -ized error happens.
        /// </summary>
        public const System.String ERROR_STR_IMG_INVALID_FILE_FORMAT = "The file format is illegal.";

        /// <summary> URL can not be accessed at the time of print-processing phase of image.
        /// </summary>
        public const System.String ERROR_STR_IMG_NOT_ACCESS_URL = "Could not access to the URL";

        /// <summary> This error happens when an image object is not formed at a time of the print-processing phase of an image.
        /// </summary>
        public const System.String ERROR_STR_IMG_NOT_CREATE_IMAGE1 = "Could not create an image object.";

        /// <summary> This error happens when an image object is not formed at the time of the print-processing phase of an image by JAI mode.
        /// </summary>
        public const System.String ERROR_STR_IMG_NOT_CREATE_IMAGE2 = "Could not create an image object with JAI.";

        /// <summary> This error occurs when the image data beyond a fixed size is received at a time of the print-processing phase of an image.
        /// </summary>
        public const System.String ERROR_STR_IMG_TOOBIG = "This image is too big.";

        /// <summary> Although the specification of an argument is correct -ized, this error happens when the value of an image size is 0 or the negative inside.
        /// </summary>
        public const System.String ERROR_STR_IMG_SIZE_ERROR = "The image size value is 0 or negative numeral.";

        /// <summary> This error happens when image pixel data not being obtained at a time of the print-processing phase of an image.
        /// </summary>
        public const System.String ERROR_STR_IMG_NOT_GET_PIXEL_ERROR = "The pixel data could not acquire.";

        /// <summary> "wrong arrangement"
        /// </summary>
        public const System.String ERROR_STR_IMG_INVALID_ALIGNMENT = "\"alignment\" parameter is illegal.";

        /// <summary> wrong width
        /// </summary>
        public const System.String ERROR_STR_IMG_INVALID_WIDTH = "\"width\" parameter is illegal.";

        /// <summary> wrong bitmapNumber
        /// </summary>
        public const System.String ERROR_STR_IMG_INVALID_BMPNO = "\"bitmapNumber\" parameter is illegal.";

        /// <summary> During the error recovery processing of firmware
        /// </summary>
        public const System.String ERROR_STR_FIRM_RECOVERY_ERROR = "The error occurred during recovery of firmware processing.";
    }
}
