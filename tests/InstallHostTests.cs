/*
 * Runs InstallHost.Main in-process against fresh temporary folders: an install then an uninstall
 * must both exit 0 and leave one stored access rule, and an install into a missing folder must
 * exit 1 and log the exception type.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using Xunit;

public class InstallHostTests
{
    private static string NewFolderName()
    {
        // The uppercase name means a lowercased targetdir would name a different folder on a
        // case-sensitive file system.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").ToUpperInvariant());
    }

    [Fact]
    public void InstallGrantsIisUsersAndUninstallLeavesIt()
    {
        string folder = NewFolderName();
        // Named in full because the bare Directory here means the global stub class.
        System.IO.Directory.CreateDirectory(folder);

        Assert.Equal(0, InstallHost.Main(new[] { "/targetdir=" + folder + "/" }));
        Assert.Equal(0, InstallHost.Main(new[] { "/u", "/targetdir=" + folder + "/" }));

        // One allow rule for IIS_IUSRS, inherited by containers and objects, with the rights of SetPermissionOnFolder.
        Assert.Equal("D:(A;OICI;CCDCLCSWRPDTLOCRSDRC;;;S-1-5-32-568)",
            Directory.GetAccessControl(folder).GetSecurityDescriptorSddlForm(AccessControlSections.Access));
    }

    [Fact]
    public void InstallFailureIsLoggedAndStopsTheSetup()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Assert.Equal(1, InstallHost.Main(new[] { "/targetdir=" + NewFolderName() + "/", "/LogToConsole=true" }));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("DirectoryNotFoundException", log.ToString());
    }
}
