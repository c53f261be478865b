/*
 * Creates a Windows shortcut file by creating the shell's link COM object, setting its target and,
 * when given, its working directory through IShellLinkW, and then saving it through IPersistFile.
 * Set Path, and WorkingDirectory if wanted, before calling Save, since Save reads both properties
 * at that moment.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace CoreUtils.Common
{
    /// <summary>
    /// A Windows shell link (.lnk) to Path, started in WorkingDirectory; Save writes it through the
    /// shell's ShellLink object (IShellLinkW, IPersistFile).
    /// </summary>
    public class Shortcut
    {
        public string Path { get; set; }
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Each call builds a new COM link object, so later changes to the properties do not touch
        /// a link file already written.
        /// </summary>
        public void Save(string linkFile)
        {
            IShellLinkW link = (IShellLinkW)new ShellLink();
            link.SetPath(Path);
            // When WorkingDirectory is null, the link is saved without a working directory being
            // set.
            if (WorkingDirectory != null)
            {
                link.SetWorkingDirectory(WorkingDirectory);
            }
            ((IPersistFile)link).Save(linkFile, true);
        }

        /// <summary>
        /// ComImport with this GUID makes "new ShellLink()" create the COM object registered under
        /// it rather than a managed instance.
        /// </summary>
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        private class ShellLink
        {
        }

        /// <summary>
        /// COM calls on an IUnknown-based interface go by slot position, not by name, so these
        /// declarations must keep this exact order even though only SetPath and SetWorkingDirectory
        /// are called.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, int fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out short pwHotkey);
            void SetHotkey(short wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
            void Resolve(IntPtr hwnd, int fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }
    }
}
