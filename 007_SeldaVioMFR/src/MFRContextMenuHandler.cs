/*
 * Adds an Explorer context-menu item for files and folders that passes the selected paths to
 * MFR.exe. The shell calls Initialize first, which fills alFiles from the selection's drop handle;
 * QueryContextMenu builds its label from that list and InvokeCommand launches the program with it,
 * so both rely on a successful Initialize. The static register and unregister functions add and
 * remove the registry entries that make Explorer load the handler, and IsRegistered reads one of
 * them back.
 */
using System;
using System.Collections;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ShellLib;
using IDataObject = ShellLib.IDataObject;
using Microsoft.Win32;

namespace SeldaVio.MFR
{
    [ComVisible(true)]
    [Guid("81FB47E2-5390-4ada-9BFA-E4A7EC886568")]
    public class MFRContextMenuHandler : IShellExtInit, IContextMenu
    {
        private const uint E_FAIL = 0x80004005;
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        protected IDataObject m_dataObject;
        /// <summary>
        /// Paths of the selected items in drop-handle order; replaced by each Initialize call that
        /// receives a data object.
        /// </summary>
        private ArrayList alFiles;
        private uint m_hDrop;
        int IContextMenu.QueryContextMenu(HMenu hMenu, int iMenu, int idCmdFirst, int idCmdLast, CMF uFlags)
        {
            // && binds tighter than ||, so the item is added when none of CMF_DEFAULTONLY,
            // CMF_VERBSONLY or CMF_NOVERBS is set, or whenever CMF_EXPLORE is set.
            if ((uFlags & CMF.CMF_DEFAULTONLY) == 0 && (uFlags & CMF.CMF_VERBSONLY) == 0 && (uFlags & CMF.CMF_NOVERBS) == 0 || (uFlags & CMF.CMF_EXPLORE) != 0)
            {
                string strFilenum;
                // One item gives "Rename with MFR 6"; three give "Rename 3 files with MFR 6".
                if (alFiles.Count == 1) strFilenum = "";
                else strFilenum = alFiles.Count.ToString() + " files ";

                string strLabel = "Rename " + strFilenum + "with MFR 6";
                // The item takes command offset 0 (idCmdFirst), the only verb InvokeCommand
                // accepts.
                Helpers.InsertMenu(hMenu, iMenu, MFMENU.MF_BYPOSITION, (IntPtr)idCmdFirst, strLabel);

                string strResourcePrefix = "SeldaVio.MFR.";
                // The bitmap comes from the embedded resource SeldaVio.MFR.icon.bmp and is used
                // for both the checked and unchecked states of the item.
                Bitmap b = new Bitmap( GetType().Assembly.GetManifestResourceStream(strResourcePrefix + "icon.bmp") );
                IntPtr hbmp = b.GetHbitmap();
                Color tColour = b.GetPixel(0, 0);
                b.MakeTransparent(tColour);
                Helpers.SetMenuItemBitmaps(hMenu, iMenu, MFMENU.MF_BYPOSITION, hbmp, hbmp);
                return 2;
            }

            return 0;
        }
        void IContextMenu.GetCommandString(int idCmd, uint uFlags, int pwReserved, StringBuilder commandString, int cchMax){}
        int IContextMenu.InvokeCommand(IntPtr pici)
        {
            INVOKECOMMANDINFO ici = (INVOKECOMMANDINFO)Marshal.PtrToStructure(pici, typeof(INVOKECOMMANDINFO));
            // Only command offset 0 is handled; any other offset or verb returns E_INVALIDARG
            // without launching anything.
            if (ici.verb != 0) return E_INVALIDARG;

            try
            {
                string strParam;
                // Above 30 paths they are written one per line to a new temp file and only
                // "/filelist:<temp path>" is passed; otherwise each path is quoted and
                // space-terminated, so two files give "a" "b" with a trailing space.
                if (alFiles.Count > 30)
                {
                    string tempFile = Path.GetTempFileName();
                    using (StreamWriter sw = new StreamWriter(tempFile, false))
                    {
                        foreach (string f in alFiles)
                            sw.WriteLine(f);
                        sw.Close();
                    }
                    strParam = "/filelist:" + tempFile;
                }
                else
                {
                    StringBuilder allParams = new StringBuilder();
                    foreach (string f in alFiles)
                    {
                        allParams.Append("\"");
                        allParams.Append(f);
                        allParams.Append("\" ");
                    }
                    strParam = allParams.ToString();
                }

                string assemblyLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // MFR.exe must sit in the same directory as this assembly; a missing file or
                // failed start is caught below and shown in an error box.
                string toLaunch = Path.Combine(assemblyLoc, "MFR.exe");
                Process.Start(toLaunch, strParam);
            }
            catch (System.Exception err) { MessageBox.Show("Cannot launch MFR program: " + err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            // Returns 0 whether or not the launch succeeded; a failure is reported only through
            // the message box.
            return 0;
        }

        /// <summary>
        /// Returns E_FAIL on a null data object, a failed GetData or any exception; in the last two
        /// cases alFiles may be empty or only partly filled.
        /// </summary>
        uint IShellExtInit.Initialize(IntPtr pidlFolder, IntPtr lpdobj, uint hKeyProgID)
        {
            if (lpdobj == IntPtr.Zero)
                 return E_FAIL;

            alFiles = new ArrayList();
            try
            {
                m_dataObject = null;
                if (lpdobj != IntPtr.Zero)
                {
                    m_dataObject = (IDataObject)Marshal.GetObjectForIUnknown(lpdobj);
                    // Requests the selection as a CF_HDROP file list in global memory, covering
                    // the whole content (lindex -1).
                    FORMATETC format = new FORMATETC();
                    format.cfFormat = ShellLib.CLIPFORMAT.CF_HDROP;
                    format.ptd = 0;
                    format.dwAspect = DVASPECT.DVASPECT_CONTENT;
                    format.lindex = -1;
                    format.tymed = TYMED.TYMED_HGLOBAL;
                    STGMEDIUM medium = new STGMEDIUM();
                    int hr = m_dataObject.GetData(ref format, ref medium);

                    if (hr != 0)
                        return E_FAIL;

                    m_hDrop = medium.hGlobal;
                    uint nFiles = 0;
                    StringBuilder sb;
                    // DragQueryFile copies the name at index nFiles into sb and returns its
                    // length, returning 0 once the index passes the last item, which ends the
                    // loop.
                    while(true)
                    {
                        sb = new StringBuilder(260);
                        hr = (int)Helpers.DragQueryFile(m_hDrop, nFiles, sb, sb.Capacity + 1);
                        if (hr == 0)
                            break;
                        alFiles.Add(sb.ToString());
                        nFiles++;
                    }

                    // Released only after every path has been copied into a managed string, since
                    // the drop handle lives in this medium.
                    Helpers.ReleaseStgMedium(ref medium);
                }
            }
            catch (Exception ) { return E_FAIL; }

            return 0;
        }

        /// <summary>
        /// Reports whether the GUID is listed as an approved extension; the key is opened read-only.
        /// </summary>
        public static bool IsRegistered()
        {
            // Braced GUID string, the same value name RegisterServer writes under the Approved
            // key.
            string guid = "{" + typeof(MFRContextMenuHandler).GUID.ToString() + "}";
            Microsoft.Win32.RegistryKey hk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Shell Extensions\\Approved");
            if (hk == null) return false;
            bool bRet = hk.GetValueNames().Contains(guid);
            hk.Close();
            return bRet;
        }

        /// <summary>
        /// Run by .NET COM registration of the assembly, as in ShellInstaller.Install; it needs
        /// write access to HKLM and HKCR, and the first failure stops the remaining steps and is
        /// only printed to the console.
        /// </summary>
        [ComRegisterFunction]
        private static void RegisterServer(string str1)
        {
            try
            {
                string menuName = "MFR6";
                string guid = "{" + typeof(MFRContextMenuHandler).GUID.ToString() + "}";

                RegistryKey hk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Shell Extensions\\Approved", true);
                hk.SetValue(guid, typeof(MFRContextMenuHandler).ToString());
                hk.Close();

                //We handle all files...
                hk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("*\\shellex\\ContextMenuHandlers", true);
                // Reuses or creates the MFR6 subkey and points its default value at the GUID, so
                // Explorer loads this handler for every file type.
                RegistryKey subKey = hk.OpenSubKey(menuName, true);
                if (subKey == null) subKey = hk.CreateSubKey(menuName);
                subKey.SetValue("", guid);
                subKey.Close();
                hk.Close();

                //and folders...
                hk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Directory\\shellex\\ContextMenuHandlers", true);
                subKey = hk.OpenSubKey(menuName, true);
                if (subKey == null) subKey = hk.CreateSubKey(menuName);
                subKey.SetValue("", guid);
                subKey.Close();
                hk.Close();
            }
            catch (System.Exception err) { Console.WriteLine(err.ToString()); }

        }

        /// <summary>
        /// Deletes both MFR6 subkeys, skipping absent ones without error, then the Approved value;
        /// DeleteValue throws if that value is missing, and the exception is only printed.
        /// </summary>
        [ComUnregisterFunction]
        private static void UnregisterServer(string str1)
        {
            try
            {
                string menuName = "MFR6";
                string guid = "{" + typeof(MFRContextMenuHandler).GUID.ToString() + "}";

                RegistryKey hk;

                hk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("*\\shellex\\ContextMenuHandlers", true);
                hk.DeleteSubKey(menuName, false);
                hk.Close();

                hk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Directory\\shellex\\ContextMenuHandlers", true);
                hk.DeleteSubKey(menuName, false);
                hk.Close();

                hk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Shell Extensions\\Approved", true);
                hk.DeleteValue(guid);
                hk.Close();

            }
            catch (System.Exception err) { Console.WriteLine(err.ToString()); }
        }
 

    }
}
