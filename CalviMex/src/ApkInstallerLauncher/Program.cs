/*
 * Opens the installer window, passing the first command-line argument as the APK path. With no
 * argument it first makes sure a custom URL protocol is registered. If the protocol key is missing
 * under HKEY_CLASSES_ROOT, it copies an embedded helper executable into TEMP and starts it with
 * the application folder. Any failure during registration is shown in a message box, and the form
 * still opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ApkInstallerLauncher
{
    static class Program
    {
        [STAThread]
        static void Main(String[] args)
        {
            // Sets the working directory to the application folder, so relative paths resolve
            // there even when the program is started from another folder.
            System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);

            String apkPath = null;
            if (args.Length > 0)
            {
                apkPath = args[0];
            }
            else
            {
                // Registration runs only when no APK path was given, so launches with an argument
                // skip the registry check.
                RegisterProtocolHandler();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CalviMex.AppForm(apkPath));
        }

        //extract the protocol helper from the resources and run it, unless the protocol is already registered.
        static void RegisterProtocolHandler()
        {
            try
            {
                Microsoft.Win32.RegistryKey protocolKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("WDJAPK", false);
                if (protocolKey != null)
                {
                    return;
                }

                List<String> resourceNames = new List<String>(Assembly.GetExecutingAssembly().GetManifestResourceNames());
                List<String> helperResources = new List<String>(resourceNames.FindAll(IsProtocolHelperResource));
                String helperPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "wdjapkprotocol.exe");

                foreach (String resourceName in helperResources)
                {
                    using (Stream input = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    {
                        using (Stream output = File.OpenWrite(helperPath))
                        {
                            byte[] buffer = new byte[input.Length];
                            input.Read(buffer, 0, (int)input.Length);
                            output.Write(buffer, 0, buffer.Length);
                        }
                        // Only the first matching resource is written; the break leaves the loop
                        // after one copy.
                        break;
                    }
                }

                // The folder is quoted so that a path containing spaces reaches the helper as a
                // single argument.
                Process.Start(helperPath, "\"" + AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        static bool IsProtocolHelperResource(String resourceName)
        {
            return resourceName.EndsWith("wdjapkprotocol.exe");
        }
    }
}
