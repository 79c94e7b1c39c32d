/*
 * Grants the built-in IIS users group read, write and delete rights on the install folder once the
 * standard install steps finish. The folder comes from the targetdir install parameter, and any
 * failure is logged and then rethrown. Uninstall adds nothing beyond the base class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace HDPOSServerInstaller
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class HDPOSServerInstaller : Installer
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        public HDPOSServerInstaller()
        {
            InitializeComponent();
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            try
            {
                base.OnAfterInstall(savedState);

                // Runs after base.OnAfterInstall, so an exception there skips the permission
                // change.
                SetPermissionOnFolder(savedState);
            }
            catch (Exception ex)
            {
                Context.LogMessage(ex.ToString());
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        private void SetPermissionOnFolder(IDictionary savedState)
        {
            // A trailing separator matters: "C:\App\" yields "C:\App", but "C:\App" yields "C:\".
            string folderPath = Path.GetDirectoryName(Context.Parameters["targetdir"]);
            DirectorySecurity dirSecurity = Directory.GetAccessControl(folderPath);
            SecurityIdentifier iisUsersGroupSid = new SecurityIdentifier("S-1-5-32-568");

            // Inheritance carries the rule to subfolders and files; execute, change-permission and
            // take-ownership rights are omitted.
            dirSecurity.AddAccessRule(new FileSystemAccessRule(iisUsersGroupSid,
                FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData
                | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes
                | FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.ReadAttributes
                | FileSystemRights.WriteAttributes | FileSystemRights.Delete
                | FileSystemRights.ReadPermissions,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None, AccessControlType.Allow));

            // The added rule takes effect only when written back here.
            Directory.SetAccessControl(folderPath, dirSecurity);
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
        }
    }
}
