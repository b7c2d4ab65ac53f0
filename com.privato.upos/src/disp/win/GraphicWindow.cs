using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using com.privato.uposcommon.util.XML;
using com.privato.upos.disp.image;
using com.privato.upos.msr.util;
using com.privato.uposcommon.util;
using com.privato.upos.disp.io;
using com.privato.uposcommon;


namespace com.privato.upos.disp.win
{
    /// <summary> 
    /// A class which manages the function relevant to the graphic display window. 
    /// </summary>
    public class GraphicWindow : TextWindow, BaseGraphicWindow
    {
        //Member protected fields
        protected BaseDisplayImage m_objDisplayImage;
        protected BaseSetImage m_objSetImage;

        public override void CreateWindow(CapWindowStruct objCapWindowStruct, BaseXMLDeviceInfo objDeviceInfo, DisplayPortControl objDisplayPortControl)
        {
            //parameter check
            if (objDeviceInfo == null)
            {
                throw new IllegalParameterException(1004, "objDeviceInfo");
            }

            //Display image
            m_objDisplayImage = CreateDisplayImage();
            m_objDisplayImage.InitInstance(objDeviceInfo);

            m_objNoChar = null;

            //Set fields
            m_iDefaultCharacterCode = 0;

            base.CreateWindow(objCapWindowStruct, objDeviceInfo, objDisplayPortControl);

            // Set after the base call so base initialisation cannot reset it.
            m_bCapInternalVMarquee = true;

            //Output command
            DisplayWindowCommand objCommand = new DisplayWindowCommand();
            m_abyOutputCommand = objCommand.GetCreateGraphicWindowCommand(objCapWindowStruct);

        }

        /// <summary> 
        /// Displays the bitmap. 
        /// </summary>
        /// <param name="strFilename">File name</param>
        /// <param name="iWidth">Width</param>
        /// <param name="iAlignmentX">X Alignment</param>
        /// <param name="iAlignmentY">Y Alignment</param>
        public override void DisplayBitmap(String strFilename, int iWidth, int iAlignmentX, int iAlignmentY)
        {
            // Bitmaps cannot be drawn while a marquee runs; otherwise any stopped marquee is
            // dropped so it cannot restart over the image.
            if (IsMarqueeMode())
            {
                throw new DisplayWindowException(32, "Marquee is in execution.");
            }
            else
            {
                m_objMarquee = null;
            }

            if (IsTeletypeMode())
            {
                throw new DisplayWindowException(31, "Teletype mode");
            }

            int iImageNumber = 0;
            //Get cursor row and column
            int iCursorRow = m_objDisplayWindowProperties.GetCursorRow();
            int iCursorColumn = m_objDisplayWindowProperties.GetCursorColumn();

            //Store the image and get the image number
            try
            {
                iImageNumber = m_objDisplayImage.DisplayBitmap(strFilename, iWidth, iAlignmentX, iAlignmentY);
            }
            catch (DisplayImageException de)
            {
                // Image errors become window error 52 with the cause attached.
                throw new DisplayWindowException(52, de);
            }
            catch (IllegalParameterException e)
            {
                throw e;
            }
              

            // Cleared first so a failure below never leaves the previous command to be sent again.
            m_abyOutputCommand = new byte[0];
            //Save image
            lock (m_objCurrentLogicalWindowData)
            {
                try
                {
                    m_abyOutputCommand = ((GraphicDisplayData)m_objCurrentLogicalWindowData).CreateImageCommandAndData(iCursorRow, iCursorColumn, iImageNumber, m_objCharacterData);
                }
                catch (DisplayWindowException e)
                {
                    throw e;
                }
                catch (IllegalParameterException)
                {
                    // A bad parameter while building the command is ignored and nothing is sent,
                    // though the image stays stored.
                    m_abyOutputCommand = new byte[0];
                }
            }

            // The cursor properties follow the window data only when cursor update is on.
            if (m_objDisplayWindowProperties.GetCursorUpdate())
            {
                m_objDisplayWindowProperties.SetCursorRow(m_objCurrentLogicalWindowData.GetCursorRow());
                m_objDisplayWindowProperties.SetCursorColumn(m_objCurrentLogicalWindowData.GetCursorColumn());
            }

        }

        /// <summary> 
        /// Saves the data. 
        /// </summary>
        public override void SaveData()
        {
            base.SaveData();
            // The work image is saved together with the text data so undo restores both to the
            // same point.
            m_objDisplayImage.SaveWorkImage();
        }

        /// <summary> 
        /// Restores the data to the data at the time of the last SaveData call. 
        /// </summary>
        public override void UndoData()
        {
            base.UndoData();
            m_objDisplayImage.ClearWorkImage();
        }

        /// <summary> 
        /// Gets the output command. 
        /// </summary>
        /// <returns>Output command</returns>
        public override byte[] GetOutputCommand()
        {
            if (m_abyOutputCommand == null || m_abyOutputCommand.Length == 0)
            {
                return new byte[0];
            }
            // Returns a copy so callers cannot change the stored command.
            byte[] bCommand = new byte[m_abyOutputCommand.Length];
            m_abyOutputCommand.CopyTo(bCommand, 0);
            return bCommand;
        }

        /// <summary> 
        /// Gets the commands that create a window. 
        /// </summary>
        /// <returns>Commands that create a window</returns>
        public override byte[] GetCreateWindowCommand()
        {
            DisplayWindowCommand objCommand = new DisplayWindowCommand();

            return objCommand.GetCreateGraphicWindowCommand(m_objCapWindowStruct);
        }

        /// <summary> 
        /// Sets the line spacing. 
        /// </summary>
        /// <param name="iLineSpacing">Line Spacing</param>
        public override void SetLineSpacing(int iLineSpacing)
        {
            if (iLineSpacing < 0)
            {
                // The parameter name in the message reads iScrollRows though the checked value is
                // the line spacing.
                throw new IllegalParameterException(1004, "iScrollRows");
            }
            m_objCharacterData.SetLineSpacing(iLineSpacing);
        }

        /// <summary> 
        /// Sets the character font type, the width of the character, and the height of the character. 
        /// </summary>
        /// <param name="iFontType">Character font type</param>
        /// <param name="iCharWidth">The width of the character</param>
        /// <param name="iCharHeight">The height of the character</param>
        public override void SetFontType(int iFontType, int iCharWidth, int iCharHeight)
        {
            //parameter check
            if (iFontType != 1
                 && iFontType != 2)
            {
                throw new IllegalParameterException(1004, "iFontType");
            }
            if (iCharWidth <= 0)
            {
                throw new IllegalParameterException(1004, "iCharWidth");
            }
            if (iCharHeight <= 0)
            {
                throw new IllegalParameterException(1004, "iCharHeight");
            }

            m_objCharacterData.SetFontType(iFontType);
            m_objCharacterData.SetCharWidth(iCharWidth);
            m_objCharacterData.SetCharHeight(iCharHeight);

            // The window data may not exist yet; the new attributes are then applied when it is
            // created.
            if (m_objCurrentLogicalWindowData != null)
            {
                ((GraphicDisplayData)m_objCurrentLogicalWindowData).SetInternalAttribute(m_objCharacterData);
            }

        }

        /// <summary> 
        /// Destroys the window. 
        /// </summary>
        public override void DestroyWindow()
        {
            base.DestroyWindow();

            DisplayWindowCommand objCommand = new DisplayWindowCommand();

            m_abyOutputCommand = objCommand.GetDeleteGraphicWindowCommand(m_objCapWindowStruct);
        }

        /// <summary> 
        /// Gets the current display window type. 
        /// </summary>
        /// <returns>Window type</returns>
        public override int GetCurrentWindowType()
        {
            // Type 2 marks this as a graphic window.
            return 2;
        }

        public override void DeleteBaseDisplayWindow()
        {
            base.DeleteBaseDisplayWindow();
            m_objSetImage = null;
            // The image is destroyed after the base teardown, which may still use the display data
            // referring to it.
            m_objDisplayImage.DestroyInstance();
            m_objDisplayImage = null;
        }

        /// <summary> 
        /// Sets BaseSetImage. 
        /// </summary>
        /// <param name="objSetIamge">BaseSetImage</param>
        public virtual void SetBaseSetImage(BaseSetImage objSetIamge)
        {
            if (objSetIamge == null)
            {
                throw new IllegalParameterException(1004, "objSetIamge");
            }
            m_objSetImage = objSetIamge;
        }

        /// <summary> 
        /// Determines if image is being displayed. 
        /// </summary>
        /// <param name="iImageNumber">Image number</param>
        /// <returns>True if the image number is being used.</returns>
        public virtual bool IsDisplayImage(int iImageNumber)
        {
            // A missing window data is reported as a bad image number.
            if (iImageNumber < 0 || m_objCurrentLogicalWindowData == null)
            {
                throw new IllegalParameterException(1004, "iImageNumber");
            }

            ArrayList arrayList = null;
            arrayList = ((GraphicDisplayData)m_objCurrentLogicalWindowData).GetImageDataStruct(false);
            ImageDataStruct imageDataStruct = null;
            int iCount = arrayList.Count;
            bool bFindNum = false;
            for (int i = 0; i < iCount; i++)
            {
                imageDataStruct = (ImageDataStruct)arrayList[i];
                if (imageDataStruct.GetImageNumber() == iImageNumber)
                {
                    bFindNum = true;
                    break;
                }
            }
            return bFindNum;
        }

        /// <summary> 
        /// Creates an instance of TextDisplayData.<br /> 
        /// GraphicDisplayData is returned.<br /> 
        /// Create an instance of GraphicDisplayData requires these methods:<br /> 
        /// SetCapWindowStruct, SetDisplayImage, SetSetImage,InitImageList,<br /> 
        /// CreateCharacterDataStruct, SetNoCharacter, SetInternalAttribute,<br /> 
        /// SetCapEscapeSequenceStruct, SetSupportMultibyteCommand.
        /// </summary>
        /// <param name="objWindowStruct">TextWindowStruct</param>
        /// <returns>GraphicDisplayData</returns>
        protected override TextDisplayData CreateDisplayDataInstance(CapWindowStruct objWindowStruct)
        {
            GraphicDisplayData objWindowData = null;

            // Data is created by configured class and assembly names, so a replacement type must
            // derive from GraphicDisplayData.
            objWindowData = (GraphicDisplayData)CreateInstcance(m_objClassName.GetGraphicDisplayData(), m_objClassName.GetGraphicDisplayDataAssem());
            objWindowData.SetCapWindowStruct(objWindowStruct);
            objWindowData.SetDisplayImage(m_objDisplayImage);
            objWindowData.SetSetImage(m_objSetImage);
            objWindowData.InitImageList();
            objWindowData.CreateCharacterDataStruct(objWindowStruct.GetLogicalRows(), objWindowStruct.GetLogicalColumns());
            objWindowData.SetNoCharacter(m_objNoChar);
            objWindowData.SetInternalAttribute(m_objCharacterData);
            objWindowData.SetCapEscapeSequenceStruct(m_objCapEscapeSequence);
            objWindowData.SetSupportMultibyteCommand(m_bSupportMultibyteCommand);

            // The backup is a clone taken after all settings are applied, so an undo before any
            // save returns to this state.
            m_objBackupLogicalWindowData = (GraphicDisplayData)objWindowData.Clone();

            return objWindowData;
        }

        /// <summary> 
        /// Creates an instance of TextTeletype.<br /> 
        /// GraphicTeletype is returned.<br /> 
        /// </summary>
        /// <returns>GraphicTeletype</returns>
        protected override BaseDisplayTeletype CreateTeletypeInstance()
        {
            return (BaseDisplayTeletype)CreateInstcance(m_objClassName.GetGraphicTeletype(), m_objClassName.GetGraphicTeletypeAssem());
        }

        /// <summary> 
        /// Creates an instance of TextMarquee.<br /> 
        /// GraphicMarquee is returned.<br /> 
        /// </summary>
        /// <returns>GraphicMarquee</returns>
        protected override BaseDisplayMarquee CreateMarqueeInstance()
        {
            return (BaseDisplayMarquee)CreateInstcance(m_objClassName.GetGraphicMarquee(), m_objClassName.GetGraphicMarqueeAssem());
        }

        /// <summary> 
        /// Creates an instance of DisplayImage. 
        /// </summary>
        /// <returns>DisplayImage</returns>
        protected virtual BaseDisplayImage CreateDisplayImage()
        {
            return (BaseDisplayImage)CreateInstcance(m_objClassName.GetDisplayImage(), m_objClassName.GetDisplayImageAssem());
        }

        /// <summary> 
        /// Clears all the data.<br /> 
        /// Clears DisplayImage also.
        /// </summary>
        /// <param name="objClearData">The data to be cleared</param>
        protected override void ClearData(TextDisplayData objClearData)
        {
            // Stored bitmaps are kept for marquee type 5; for any other type clearing the window
            // deletes them too.
            if (m_objDisplayWindowProperties.GetMarqueeType() != 5)
            {
                m_objDisplayImage.DeleteAllBitmap();
            }
            base.ClearData(objClearData);
            lock (objClearData)
            {
                ((GraphicDisplayData)objClearData).InitImageList();
            }
        }

        /// <summary> 
        /// Gets RegistrationImageStruct. 
        /// </summary>
        /// <param name="iImageNumber">Image number</param>
        /// <returns>RegistrationImageStruct</returns>
        protected virtual RegistrationImageStruct GetRegistrationImage(int iImageNumber)
        {
            RegistrationImageStruct imageStruct = null;
            // Numbers from 256 up are images loaded by DisplayBitmap; lower ones come from the
            // set-image store.
            if (iImageNumber >= 256)
            {
                imageStruct = m_objDisplayImage.SearchImage(iImageNumber);
            }
            else
            {
                imageStruct = m_objSetImage.SearchImage(iImageNumber);
            }
            return imageStruct;
        }

        /// <summary> 
        /// Moves the horizontal window data.  
        /// </summary>
        /// <param name="iDirection">Direction</param>
        /// <param name="iUnits">Unit</param>
        protected override void MoveHorizontalWindowData(int iDirection, int iUnits)
        {
            base.MoveHorizontalWindowData(iDirection, iUnits);
            MoveImageData(iDirection, iUnits);
        }

        /// <summary> 
        /// Moves the vertical window data. 
        /// </summary>
        /// <param name="iDirection">Direction</param>
        /// <param name="iUnits">Unit</param>
        protected override void MoveVerticalWindowData(int iDirection, int iUnits)
        {

            base.MoveVerticalWindowData(iDirection, iUnits);
            MoveImageData(iDirection, iUnits);
        }

        /// <summary> 
        /// Moves the image data. 
        /// </summary>
        /// <param name="iDirection">Direction</param>
        /// <param name="iUnits">Unit</param>
        protected virtual void MoveImageData(int iDirection, int iUnits)
        {
            ArrayList arrayList = null;
            lock (m_objCurrentLogicalWindowData)
            {
                arrayList = ((GraphicDisplayData)m_objCurrentLogicalWindowData).GetImageDataStruct(false);
                int iCount = arrayList.Count;
                int iColumn = 0;
                int iRow = 0;
                int iImageNum = 0;
                ImageDataStruct imageDataStruct = null;
                RegistrationImageStruct imageStruct = null;
                // Goes backwards so RemoveAt does not shift entries still to be visited.
                for (int i = iCount - 1; i >= 0; i--)
                {
                    imageDataStruct = (ImageDataStruct)arrayList[i];
                    iImageNum = imageDataStruct.GetImageNumber();
                    iColumn = imageDataStruct.GetColumnPosition();
                    iRow = imageDataStruct.GetRowPosition();
                    imageStruct = GetRegistrationImage(iImageNum);
                    // Directions 1 and 3 move images up or left by rows or columns; an image is
                    // dropped once it lies fully past the top or left edge.
                    if (iDirection == 3 || iDirection == 1)
                    {
                        if (iDirection == 1)
                        {
                            iRow -= iUnits;
                        }
                        else
                        {
                            iColumn -= iUnits;
                        }

                        // Compares the far edge with zero; e.g. an image 4 wide at column -4 has
                        // no visible part.
                        if (iColumn + imageStruct.GetImageWidth() <= 0
                            || iRow + imageStruct.GetImageHeight() <= 0)
                        {
                            arrayList.RemoveAt(i);
                            continue;
                        }

                    }
                    else if (iDirection == 4 || iDirection == 2)
                    {
                        if (iDirection == 2)
                        {
                            iRow += iUnits;
                        }
                        else
                        {
                            iColumn += iUnits;
                        }

                        // For moves down or right, an image is dropped once its top-left corner
                        // passes the last logical row or column.
                        if (iColumn > m_objCapWindowStruct.GetLogicalColumns() - 1
                            || iRow > m_objCapWindowStruct.GetLogicalRows() - 1)
                        {
                            arrayList.RemoveAt(i);
                            continue;
                        }
                    }
                    imageDataStruct.SetColumnPosition(iColumn);
                    imageDataStruct.SetRowPosition(iRow);
                }
                arrayList.TrimToSize();
            }
        }

        /// <summary>
        /// Specifies the width(unit: point) of multibyte character.
        /// </summary>
        /// <param name="iWidth">
        /// Width of multibyte character. Must be zero or a positive even number.
        /// </param>
        public virtual void SetMultibyteCharWidth(int iWidth)
        {
            //parameter check
            if (iWidth < 0 || iWidth % 2 != 0)
            {
                throw new IllegalParameterException(1004, "iWidth");
            }

            m_iMultibyteCharWidth = iWidth;
        }
    }
}
