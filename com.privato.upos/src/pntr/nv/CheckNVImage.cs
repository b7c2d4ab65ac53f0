using System;
using System.Collections;
using System.IO;

namespace com.privato.upos.pntr.nv
{
    /// <summary>
    /// Compares the NV images of a logical device with the key codes the printer holds (its reply
    /// to GS ( L fn 64 "KC": two key code bytes an image): an image the printer lost is registered
    /// again with the command kept for it, or forgotten when none is kept.
    /// </summary>
    public class CheckNVImage
    {
        /// <summary>Commands that register again the images the printer lacks; empty when none.</summary>
        public virtual byte[] GetNVImageSetting(string strLogicalName, byte[] abyKeyCodeList, int iLevel)
        {
            NVImageControl objControl = NVImage.GetInstance(strLogicalName, iLevel);
            ArrayList listPrinterKeys = new ArrayList();
            if (abyKeyCodeList != null)
            {
                for (int i = 0; i + 1 < abyKeyCodeList.Length; i += 2)
                {
                    listPrinterKeys.Add((abyKeyCodeList[i] - 32) * 95 + (abyKeyCodeList[i + 1] - 32));
                }
            }
            MemoryStream objCommands = new MemoryStream();
            foreach (int iKeyCode in objControl.GetKeyCodes())
            {
                if (listPrinterKeys.Contains(iKeyCode))
                {
                    continue;
                }
                byte[] abyCommand = objControl.GetRegistorCommand(iKeyCode);
                if (abyCommand == null)
                {
                    objControl.DeleteKeyCode(iKeyCode);
                }
                else
                {
                    objCommands.Write(abyCommand, 0, abyCommand.Length);
                }
            }
            return objCommands.ToArray();
        }
    }
}
