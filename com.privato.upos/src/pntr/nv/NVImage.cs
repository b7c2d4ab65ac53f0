using System.Collections;

namespace com.privato.upos.pntr.nv
{
    /// <summary>
    /// The NV image control of each logical device; the services of one device share it.
    /// </summary>
    public class NVImage
    {
        private static readonly Hashtable g_mapControls = new Hashtable();

        public static NVImageControl GetInstance(string strLogicalName, int iLevel)
        {
            string strName = (strLogicalName == null) ? "" : strLogicalName;
            lock (g_mapControls)
            {
                NVImageControl objControl = (NVImageControl)g_mapControls[strName];
                if (objControl == null)
                {
                    objControl = new NVImageControl(strName, iLevel);
                    g_mapControls[strName] = objControl;
                }
                return objControl;
            }
        }
    }
}
