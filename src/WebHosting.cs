using System;
using System.Collections.Generic;

namespace SquawkBox
{
    /// <summary>
    /// Finds which local web server's document folder should receive generated map files, and looks
    /// up the external address. A blank LocalHostDirectory means no folder was chosen or found.
    /// </summary>
    public class WebHosting
    {
        /// <summary>
        /// Used for home IIS registry key name (LocalMachine)
        /// </summary>
        private const string KIISLocalHostDirectory = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W3SVC\Parameters\" +
            @"Virtual Roots";
        /// <summary>
        /// OpenSubKey takes a path relative to LocalMachine, so the hive name is left out here.
        /// </summary>
        private const string KServicesLocation = @"SYSTEM\CurrentControlSet\Services";

        /// <summary>
        /// External IP address
        /// </summary>
        private string iExternalIPAddress = string.Empty;

        /// <summary>
        /// Whether to remember IIS or Apache as the web service to use
        /// </summary>
        private bool iRememberWebService;

        /// <summary>
        /// Path to local host in use
        /// </summary>
        private string iLocalHostDirectory = string.Empty;

        /// <summary>
        /// Path to Apache local host
        /// </summary>
        private string iApacheLocalHostDirectory = string.Empty;

        /// <summary>
        /// Path to IIS local host
        /// </summary>
        private string iIISLocalHostDirectory = string.Empty;

        /// <summary>
        /// Current web service in use, None if not set
        /// </summary>
        private WebService iCurrentService  = WebService.None;

        /// <summary>
        /// Initialise with the current service and whether to remember use of that service, or pop up the dialog per
        /// invocation
        /// </summary>
        /// <param name="webServiceInUse"></param>
        /// <param name="rememberWebService"></param>
        public WebHosting(WebService webServiceInUse, bool rememberWebService)
        {
            this.iCurrentService = webServiceInUse;
            this.iRememberWebService = rememberWebService;

            // This constructor can show a WebHostingDialog when both servers are found and no
            // choice is remembered.
            this.Initialise(false);
        }

        /// <summary>
        /// Initialise remembering the web service in use but silently or non-silently
        /// </summary>
        public WebHosting(bool silently)
        {
            // This constructor never sets the remember flag, so Initialise always takes the
            // discovery branch. When silent, it never shows a dialog.
            this.Initialise(silently);            
        }

        /// <summary>
        /// Complete initialisation
        /// </summary>
        private void Initialise(bool silently)
        {
            // Get external IP address
            this.iExternalIPAddress = this.GetExternalIPAddress();

            // Check if Apache or IIS is running
            this.iApacheLocalHostDirectory = this.GetApacheLocalHostDirectory();
            // Both directories are always looked up, even when a server is remembered, so the
            // public getters report both.
            this.iIISLocalHostDirectory = this.GetIISLocalHostDirectory();

            if (this.iRememberWebService)
            {
                // Know what to use so check that it is running properly
                if (iCurrentService == WebService.Apache && this.iApacheLocalHostDirectory.Length > 0)
                {
                    this.iLocalHostDirectory = this.iApacheLocalHostDirectory;
                }
                // If the remembered server's directory is blank, LocalHostDirectory stays blank
                // and the other server is not used as a fallback.
                if (iCurrentService == WebService.IIS && this.iIISLocalHostDirectory.Length > 0)
                {
                    this.iLocalHostDirectory = this.iIISLocalHostDirectory;
                }
                // If the path is empty then we need to reconfigure, but not if silently
                if (!silently && this.iLocalHostDirectory.Length == 0)
                {
                    this.iCurrentService = WebService.None;
                    this.iRememberWebService = false;
                }
            }
            else
            {
                // The dialog is needed only when both servers are present. If neither is present,
                // nothing is set.
                if (this.iApacheLocalHostDirectory.Length > 0 && this.iIISLocalHostDirectory.Length > 0)
                {
                    // Not silently is the default
                    if (!silently)
                    {
                        // Display dialog. Choice is based on idea that the user is running 1 of these services, either IIS 
                        //  or Apache
                        WebHostingDialog dlg = new WebHostingDialog();
                        // On cancel, LocalHostDirectory stays blank and the remember flag stays
                        // false.
                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // User wants to remember if this sticks
                            if (dlg.UseIIS)
                            {
                                this.iLocalHostDirectory = this.iIISLocalHostDirectory;
                            }
                            if (dlg.UseApache)
                            {
                                this.iLocalHostDirectory = this.iApacheLocalHostDirectory;
                            }

                            if (dlg.RememberSetting)
                            {
                                // This is the else branch of UseIIS, so any non-IIS answer is
                                // recorded as Apache.
                                if (dlg.UseIIS)
                                {
                                    this.iCurrentService = WebService.IIS;
                                }
                                else
                                {
                                    this.iCurrentService = WebService.Apache;
                                }
                            }
                            this.iRememberWebService = dlg.RememberSetting;
                        }
                        else
                        {
                            // User cancelled. Don't do anything
                        }
                        dlg.Dispose();
                    }
                }
                else
                {
                    // In this case we only have 1 to choose from
                    if (this.iApacheLocalHostDirectory.Length > 0)
                    {
                        this.iLocalHostDirectory = this.iApacheLocalHostDirectory;
                        // Apache wins when it is the only one found. The return just skips the IIS
                        // check, which would find IIS blank anyway.
                        return;
                    }
                    if (this.iIISLocalHostDirectory.Length > 0)
                    {
                        this.iLocalHostDirectory = this.iIISLocalHostDirectory;
                    }
                }
            }
        }

        /// <summary>
        /// Get the external IP Address
        /// </summary>
        public string ExternalIPAddress
        {
            get
            {
                return iExternalIPAddress;
            }
        }

        /// <summary>
        /// Get the current local host directory
        /// </summary>
        public string LocalHostDirectory
        {
            get
            {
                return this.iLocalHostDirectory;
            }
        }

        /// <summary>
        /// Get the IIS localhost directory
        /// </summary>
        public string IISLocalHostDirectory
        {
            get
            {
                return this.iIISLocalHostDirectory;
            }
        }

        /// <summary>
        /// Get the apache localhost directory
        /// </summary>
        public string ApacheLocalHostDirectory
        {
            get
            {
                return this.iApacheLocalHostDirectory;
            }
        }

        /// <summary>
        /// Get current web service in use
        /// </summary>
        public WebService CurrentService
        {
            get
            {
                return this.iCurrentService;
            }
        }

        /// <summary>
        /// Get wether user wants to remember settings
        /// </summary>
        public bool RememberWebService
        {
            get
            {
                return this.iRememberWebService;
            }
        }

        /// <summary>
        /// Get the external IP address
        /// </summary>
        /// <returns></returns>
        private string GetExternalIPAddress()
        {
            InternetLookup lookup = new InternetLookup();
            return lookup.ExternalIPAddress();
        }

        /// <summary>
        /// Get the IIS localhost directory to place stuff in
        /// </summary>
        /// <returns></returns>
        private string GetIISLocalHostDirectory()
        {
            string path = (string)Microsoft.Win32.Registry.GetValue(KIISLocalHostDirectory, @"/",
                @"");
            // A null means the key does not exist. The default of "" is returned when the key
            // exists but has no "/" value.
            if (path == null)
            {
                return string.Empty;
            }

            // Hack for XP64, any comma and we need to remove it to the end
            int comma = path.IndexOf(',');
            // Everything from the first comma on is cut. For example, "C:\inetpub\wwwroot,,201"
            // gives "C:\inetpub\wwwroot". A comma at index 0 is left as is.
            if (comma > 0)
            {
                path = path.Remove(comma);
            }

            return path;
        }

        /// <summary>
        /// Get the Apache localhost directory from its configuration file
        /// </summary>
        /// <returns></returns>
        private string GetApacheLocalHostDirectory()
        {
            string path = string.Empty;

            // Open a subkey containing a list of services
            Microsoft.Win32.RegistryKey services = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KServicesLocation);
            if (services == null)
            {
                return path;
            }
            string[] subKeys = services.GetSubKeyNames();
            string subKey = string.Empty;
            for (int i = 0; i < subKeys.Length; i++)
            {
                // Only the first service whose name starts with "Apache" is used, in the order the
                // registry lists subkeys.
                if (subKeys[i].StartsWith("Apache"))
                {
                    subKey += subKeys[i];
                    subKey += @"\Parameters";
                    break;
                }
            }
            services.Close();

            if (subKey.Length > 0)
            {
                // Open the subkey where a config parameter for Apache is kept. Get the value for it
                services = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(KServicesLocation + "\\" + subKey);
                string httpdConf = string.Empty;
                if (services != null)
                {
                    string[] configArgs = services.GetValue(@"ConfigArgs") as string[];
                    // The config file path is taken from the second ConfigArgs entry, which
                    // assumes the layout is a flag followed by the path.
                    if (configArgs != null && configArgs.Length > 1)
                    {
                        httpdConf = configArgs[1];
                    }
                    services.Close();
                }

                // Open the config file for Apache and get the DocumentRoot value
                System.IO.StreamReader httpdConfFile = null;
                try
                {
                    // An empty httpdConf makes the StreamReader constructor throw. The catch turns
                    // that, a missing file, or a read error into a blank path.
                    httpdConfFile = new System.IO.StreamReader(httpdConf);
                    while (!httpdConfFile.EndOfStream)
                    {
                        string line = httpdConfFile.ReadLine();
                        // The match is case-sensitive and at the very start of the line, so
                        // indented or commented lines are skipped. The first match wins.
                        if (line.StartsWith(@"DocumentRoot"))
                        {
                            // Should have the path in the remainder
                            line = line.Remove(0, 13);
                            line = line.Trim(new char[] { ' ', '"' });

                            path = line;
                            break;
                        }
                    }
                }
                catch
                {
                }
                if (httpdConfFile != null)
                {
                    httpdConfFile.Close();
                }
            }

            // Apache's forward slashes become Windows separators. For example, "C:/www/htdocs"
            // gives "C:\www\htdocs".
            path = path.Replace('/', '\\');

            return path;
        }

        /// <summary>
        /// Web services supported
        /// </summary>
        public enum WebService : byte
        {
            None,
            IIS,
            Apache
        }
    }


}
