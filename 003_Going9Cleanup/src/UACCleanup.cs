/*
 * Deletes folders that Windows file virtualization can create under the user profile for two
 * program folders under Program Files. The constructor builds every target path from the profile
 * folder, and UACCleanupProcess deletes them. The three fixed paths go first, stopping at the
 * first failure; then the two Temporary Internet Files paths are deleted once per local drive.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Going9Cleanup
{
    class UACCleanup
    {
        [DllImport("shell32.dll")]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);
        private const int CSIDL_PROFILE = 40;

        private StringBuilder m_profileFolder;
        private string m_ieProfileTargetFolder;
        private string m_ieGoingTargetFolder;
        private string m_ieBrinerioTargetFolder;
        private string m_vsGoingTargetFolder;
        private string m_vsBrinerioTargetFolder;
        /// <summary>
        /// Placeholder inside the two Temporary Internet Files paths, replaced for each drive by
        /// that drive's letter.
        /// </summary>
        private string m_replaceTag = "%replace%";


        public UACCleanup()
        {
            prepareCleanTarget();
        }

        private void prepareCleanTarget()
        {
            m_profileFolder = new StringBuilder(260);
            // CSIDL_PROFILE requests the user's profile folder, and each target path is appended
            // to it.
            SHGetSpecialFolderPath(System.IntPtr.Zero, m_profileFolder, CSIDL_PROFILE, false);

            //%System Drive%\Users\%UserName%\AppData\Local\Microsoft\Windows\Temporary Internet Files\Low\Going32
            m_ieProfileTargetFolder = m_profileFolder.ToString() + "\\AppData\\Local\\Microsoft\\Windows\\Temporary Internet Files\\Low\\Going32";
            m_ieGoingTargetFolder = m_profileFolder.ToString() + "\\AppData\\Local\\Microsoft\\Windows\\Temporary Internet Files\\Virtualized\\" + m_replaceTag + "\\Program Files\\SelreLix\\Going9\\";
            m_ieBrinerioTargetFolder = m_profileFolder.ToString() + "\\AppData\\Local\\Microsoft\\Windows\\Temporary Internet Files\\Virtualized\\" + m_replaceTag + "\\Program Files\\SelreLix\\Brinerio\\";
            m_vsGoingTargetFolder = m_profileFolder.ToString() + "\\AppData\\Local\\VirtualStore\\Program Files\\SelreLix\\Going9";
            m_vsBrinerioTargetFolder = m_profileFolder.ToString() + "\\AppData\\Local\\VirtualStore\\Program Files\\SelreLix\\Brinerio";
        }

        public int UACCleanupProcess()
        {
            int exitcode = 0;

            exitcode = DeleteDirectory(m_vsGoingTargetFolder);

            if (exitcode != 0)
            {
                return exitcode;
            }

            exitcode = DeleteDirectory(m_vsBrinerioTargetFolder);

            if (exitcode != 0)
            {
                return exitcode;
            }

            exitcode = DeleteDirectory(m_ieProfileTargetFolder);

            if (exitcode != 0)
            {
                return exitcode;
            }

            // Only drives other than CD, network, removable or unknown types are tried. Their
            // results are ignored, so failures here never change the exit code, which is 0 by this
            // point.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Network
                    || drive.DriveType == DriveType.Removable || drive.DriveType == DriveType.Unknown)
                {
                    continue;
                }

                // E.g. "C:\" becomes "C", which gives a path of the form ...\Virtualized\C\Program
                // Files\...
                String driveName = drive.Name.Replace(":\\", "");
                
                DeleteDirectory(m_ieGoingTargetFolder.Replace(m_replaceTag, driveName));
                DeleteDirectory(m_ieBrinerioTargetFolder.Replace(m_replaceTag, driveName));    
            }

            return exitcode;
            
        }

        /// <summary>
        /// A missing folder counts as success. Otherwise the whole tree is deleted recursively, and
        /// any exception is printed and returned as 1.
        /// </summary>
        private int DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                try
                {
                    Console.WriteLine("Cleanup Folder : " + path);

                    Directory.Delete(path, true);

                    return 0;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);

                    return 1;
                }
            }

            return 0;
        }
    }
}
