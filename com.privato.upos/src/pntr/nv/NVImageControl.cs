using System;
using System.Collections;
using System.IO;
using System.Text;
using com.privato.uposcommon.util.XML;

namespace com.privato.upos.pntr.nv
{
    /// <summary>
    /// The images a logical device has registered in the printer's NV memory, kept in a file of
    /// the service's temporary folder (one line an image: key code, file, width, height, DPI,
    /// colours, reduction, checksum, alignment and the command that registered it). Key codes run
    /// from 1; a device keeps at most 20 images a NVRAM level.
    /// </summary>
    public class NVImageControl
    {
        protected const int IMAGES_PER_LEVEL = 20;

        protected string m_strFileName;
        protected int m_iMaxImages;
        protected ArrayList m_listImages = new ArrayList();
        protected Hashtable m_mapCommands = new Hashtable();
        protected int m_iLastRegistered = 0;

        public NVImageControl(string strLogicalName, int iLevel)
        {
            m_iMaxImages = IMAGES_PER_LEVEL * Math.Max(1, iLevel);
            m_strFileName = Path.Combine(XMLParser.GetServiceTemporaryPath("NVImage"), strLogicalName + ".txt");
            Load();
        }

        public virtual bool CanRegistoryFile()
        {
            lock (this)
            {
                return m_listImages.Count < m_iMaxImages;
            }
        }

        /// <summary>Smallest key code no image has; 0 when the device is full.</summary>
        public virtual int GetNextKeyCode()
        {
            lock (this)
            {
                if (m_listImages.Count >= m_iMaxImages)
                {
                    return 0;
                }
                for (int iKeyCode = 1; ; iKeyCode++)
                {
                    if (Find(iKeyCode) == null)
                    {
                        return iKeyCode;
                    }
                }
            }
        }

        /// <summary>Key code of the same image registered before, -1 when there is none.</summary>
        public virtual int CheckRegistoryFile(NVImageStruct objImage)
        {
            lock (this)
            {
                foreach (NVImageStruct objRegistered in m_listImages)
                {
                    if (objRegistered.IsSameImage(objImage))
                    {
                        return objRegistered.GetKeyCode();
                    }
                }
                return -1;
            }
        }

        public virtual void RegistoryFile(NVImageStruct objImage)
        {
            lock (this)
            {
                NVImageStruct objOld = Find(objImage.GetKeyCode());
                if (objOld != null)
                {
                    m_listImages.Remove(objOld);
                }
                m_listImages.Add((NVImageStruct)objImage.Clone());
                m_iLastRegistered = objImage.GetKeyCode();
                Save();
            }
        }

        /// <summary>Keeps the command that registered the image last registered.</summary>
        public virtual void SetRegistorCommand(byte[] abyCommand)
        {
            lock (this)
            {
                if (m_iLastRegistered != 0 && abyCommand != null)
                {
                    m_mapCommands[m_iLastRegistered] = abyCommand;
                    Save();
                }
            }
        }

        /// <summary>Command that registered the image of the key code, null when none is kept.</summary>
        public virtual byte[] GetRegistorCommand(int iKeyCode)
        {
            lock (this)
            {
                return (byte[])m_mapCommands[iKeyCode];
            }
        }

        /// <summary>Key codes of the images registered.</summary>
        public virtual int[] GetKeyCodes()
        {
            lock (this)
            {
                int[] aiKeys = new int[m_listImages.Count];
                for (int i = 0; i < aiKeys.Length; i++)
                {
                    aiKeys[i] = ((NVImageStruct)m_listImages[i]).GetKeyCode();
                }
                return aiKeys;
            }
        }

        /// <summary>Forgets the image of the key code; -1 forgets them all.</summary>
        public virtual void DeleteKeyCode(int iKeyCode)
        {
            lock (this)
            {
                if (iKeyCode == -1)
                {
                    m_listImages.Clear();
                    m_mapCommands.Clear();
                }
                else
                {
                    NVImageStruct objImage = Find(iKeyCode);
                    if (objImage != null)
                    {
                        m_listImages.Remove(objImage);
                    }
                    m_mapCommands.Remove(iKeyCode);
                }
                Save();
            }
        }

        /// <summary>
        /// Command that deletes the NV graphics of the key code from the printer (GS ( L fn 66
        /// kc1 kc2), or all of them for -1 (GS ( L fn 65 "CLR").
        /// </summary>
        public virtual byte[] GetDeleteNVImageCommand(int iKeyCode)
        {
            if (iKeyCode == -1)
            {
                return new byte[] { 0x1D, 0x28, 0x4C, 5, 0, 48, 65, (byte)'C', (byte)'L', (byte)'R' };
            }
            return new byte[] { 0x1D, 0x28, 0x4C, 4, 0, 48, 66, (byte)(iKeyCode / 95 + 32), (byte)(iKeyCode % 95 + 32) };
        }

        protected NVImageStruct Find(int iKeyCode)
        {
            foreach (NVImageStruct objImage in m_listImages)
            {
                if (objImage.GetKeyCode() == iKeyCode)
                {
                    return objImage;
                }
            }
            return null;
        }

        protected virtual void Load()
        {
            if (!File.Exists(m_strFileName))
            {
                return;
            }
            try
            {
                foreach (string strLine in File.ReadAllLines(m_strFileName, Encoding.UTF8))
                {
                    string[] astrItem = strLine.Split('|');
                    if (astrItem.Length < 10)
                    {
                        continue;
                    }
                    NVImageStruct objImage = new NVImageStruct();
                    objImage.SetKeyCode(Int32.Parse(astrItem[0]));
                    objImage.SetFileName(astrItem[1]);
                    objImage.SetImageWidth(Int32.Parse(astrItem[2]));
                    objImage.SetImageHeight(Int32.Parse(astrItem[3]));
                    objImage.SetPrintingDPI(Int32.Parse(astrItem[4]));
                    objImage.SetUsedColor(Int32.Parse(astrItem[5]));
                    objImage.SetReducingColorType(Int32.Parse(astrItem[6]));
                    objImage.SetCheckSum(Int32.Parse(astrItem[7]));
                    objImage.SetAlignment(Int32.Parse(astrItem[8]));
                    m_listImages.Add(objImage);
                    if (astrItem[9].Length != 0)
                    {
                        m_mapCommands[objImage.GetKeyCode()] = Convert.FromBase64String(astrItem[9]);
                    }
                }
            }
            catch (Exception)
            {
                // A damaged file leaves what could be read.
            }
        }

        protected virtual void Save()
        {
            StringBuilder objText = new StringBuilder();
            foreach (NVImageStruct objImage in m_listImages)
            {
                byte[] abyCommand = (byte[])m_mapCommands[objImage.GetKeyCode()];
                objText.Append(objImage.GetKeyCode()).Append('|').Append(objImage.GetFileName().Replace('|', '/')).Append('|')
                    .Append(objImage.GetImageWidth()).Append('|').Append(objImage.GetImageHeight()).Append('|')
                    .Append(objImage.GetPrintingDPI()).Append('|').Append(objImage.GetUsedColor()).Append('|')
                    .Append(objImage.GetReducingColorType()).Append('|').Append(objImage.GetCheckSum()).Append('|')
                    .Append(objImage.GetAlignment()).Append('|')
                    .Append((abyCommand == null) ? "" : Convert.ToBase64String(abyCommand)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_strFileName));
                File.WriteAllText(m_strFileName, objText.ToString(), Encoding.UTF8);
            }
            catch (Exception)
            {
                // The list stays in memory when the file cannot be written.
            }
        }
    }
}
