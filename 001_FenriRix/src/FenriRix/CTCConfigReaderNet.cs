/*
 * Holds a pointer to a native config reader export and ties its lifetime to IDisposable.
 * CreateInstance asks the native side for the object and wraps it, or returns null when none is
 * made, and every Dispose path ends in Dealloc, which frees the pointer once.
 */
using System;
using System.Runtime.InteropServices;

namespace FenriRix
{
    public sealed partial class CTCConfigReaderNet : IDisposable
    {
        #region Member Variables
        unsafe CTCConfigReaderWin_Export *m_pConfigReaderExport;
        #endregion

        #region Constructors

        /// <summary>
        /// Takes the pointer as given, and the wrapper then owns it, so Dealloc will free it.
        /// </summary>
        public unsafe CTCConfigReaderNet(CTCConfigReaderWin_Export *pExport)
        {
            m_pConfigReaderExport = pExport;
        }
        #endregion

        #region Destructors

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } 
        /// <summary>
        /// Both branches end in Dealloc: true goes through ReleaseManaged, and false goes straight
        /// to ReleaseNative.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        { 
            if( disposing ) 
            { 
                // Release managed resources
                ReleaseManaged(); 
            } 
            else 
            { 
                // Release native resources
                ReleaseNative();
            } 
        }

        private void ReleaseManaged()
        {
            ReleaseNative();
        }

        private void ReleaseNative()
        {
            Dealloc();
        }

        public unsafe void Dealloc()
        {
            if (m_pConfigReaderExport != null)
            {
                delete(m_pConfigReaderExport);
                // Clearing the field makes later calls to Dealloc or Dispose do nothing instead of
                // freeing the same pointer twice.
                m_pConfigReaderExport = null;
            }
        }
        #endregion

        #region NewMethods

        static public CTCConfigReaderNet CreateInstance()
        {
            unsafe 
            {
                CTCConfigReaderWin_Export * pConfigReaderExport = CreateConfigReader_Export();
                // A null native pointer yields a null wrapper rather than an exception, so callers
                // must check the result.
                if (null == pConfigReaderExport)
                {
                    return null;
                }
                else
                {
                    return new CTCConfigReaderNet(pConfigReaderExport);
                }
            }
            
        }

        #endregion
    }
}
