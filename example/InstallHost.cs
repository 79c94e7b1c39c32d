// Example host that does InstallUtil's part for HDPOSServerInstaller:
// InstallHost.exe [/u] /targetdir=FOLDER/ [/LogToConsole=true]
using System;
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;

public static class InstallHost
{
    public static int Main(string[] args)
    {
        // Stripping leading slashes and dashes turns "/u" or "-u" into "u" and "/targetdir=X" into
        // "targetdir=X".
        string[] parameters = args.Select(arg => arg.TrimStart('/', '-')).ToArray();
        HDPOSServerInstaller.HDPOSServerInstaller installer = new HDPOSServerInstaller.HDPOSServerInstaller();
        installer.Context = new InstallContext(null, parameters);
        // Mono's InstallContext lowercases the values it parses.
        foreach (string parameter in parameters.Where(p => p.Contains("=")))
        {
            // Splitting at the first "=" only keeps a value that itself contains "=" whole.
            string[] pair = parameter.Split(new[] { '=' }, 2);
            // Writing each pair back restores values, such as the folder path, in their given
            // case.
            installer.Context.Parameters[pair[0]] = pair[1];
        }
        try
        {
            if (parameters.Contains("u"))
            {
                installer.Uninstall(new Hashtable());
            }
            else
            {
                // OnAfterInstall is protected, hence reflection; Invoke dispatches virtually, so
                // an override on the installer runs.
                typeof(Installer).GetMethod("OnAfterInstall", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(installer, new object[] { new Hashtable() });
            }
        }
        catch (TargetInvocationException ex)
        {
            // Reflection wraps the thrown exception, so its inner message is printed.
            Console.Error.WriteLine(ex.InnerException.Message);
            return 1;
        }
        return 0;
    }
}
