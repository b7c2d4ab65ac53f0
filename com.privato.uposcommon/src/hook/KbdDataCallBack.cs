/*
 * Callback that receives a device type, a data pointer and the data's length.
 */
using System;

namespace com.privato.uposcommon.hook
{
    public delegate void KbdDataCallBack( int iDevType, IntPtr objData, int iLength );
}
