// Stand-in, off Windows, for the folder-security calls of System.IO.Directory, which Mono lacks
// there: it keeps a folder's access rules in SDDL form in FOLDER/.acl.
using System.IO;
using System.Security.AccessControl;

internal static class Directory
{
    public static DirectorySecurity GetAccessControl(string path)
    {
        if (!System.IO.Directory.Exists(path))
        {
            throw new DirectoryNotFoundException(path);
        }
        DirectorySecurity directorySecurity = new DirectorySecurity();
        string aclPath = Path.Combine(path, ".acl");
        if (File.Exists(aclPath))
        {
            directorySecurity.SetSecurityDescriptorSddlForm(File.ReadAllText(aclPath));
        }
        return directorySecurity;
    }

    public static void SetAccessControl(string path, DirectorySecurity directorySecurity)
    {
        File.WriteAllText(Path.Combine(path, ".acl"),
            directorySecurity.GetSecurityDescriptorSddlForm(AccessControlSections.Access));
    }
}
