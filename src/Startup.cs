/*
 * Custom entry point that loads a language resource dictionary, refuses to start for local or
 * domain guest accounts, and allows one running instance. The dictionary is loaded first because
 * the guest message is read from it before any App exists. A second launch finds the named mutex
 * held and instead signals and shows the existing "Quick Access " window. The first launch builds
 * App, hands it the dictionary and runs it.
 */
#pragma warning disable 1591

namespace QuickAccess {
    public class Startup {
        /// <summary>
        /// Only sizes the Groups array in the TOKEN_GROUPS marshalling layout. The real group count
        /// is read from the token buffer, and the offset of Groups does not depend on this size.
        /// </summary>
        private const int ANYSIZE_ARRAY = 100;
        internal const string QUICKACCESS_REG_PATH = "SOFTWARE\\OEM\\Quick Access";
        /// <summary>
        /// Static so that the mutex stays referenced, and held, for as long as the process runs.
        /// </summary>
        private static System.Threading.Mutex s_Mutex;
        [System.Runtime.InteropServices.DllImportAttribute("advapi32.dll", EntryPoint="ConvertSidToStringSid", SetLastError=true)]
        private static extern bool externConvertSidToStringSid(System.IntPtr lpSid, ref System.IntPtr lpStringSid);
        [System.Runtime.InteropServices.DllImportAttribute("User32.dll", EntryPoint="FindWindow")]
        private static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="ShowWindow")]
        private static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImportAttribute("advapi32.dll", EntryPoint="GetTokenInformation", SetLastError=true)]
        private static extern bool GetTokenInformation(System.IntPtr TokenHandle, QuickAccess.Startup.TOKEN_INFORMATION_CLASS TokenInformationClass, System.IntPtr TokenInformation, uint TokenInformationLength, out uint ReturnLength);
        [System.STAThreadAttribute()]
        public static void Main(string[] args) {
            System.Windows.ResourceDictionary ui_mui = null;
            bool createdNew = false;
            // A registry "lang" value takes precedence over the UI culture. If the chosen
            // dictionary fails to load, the code falls back to en.xaml.
            if(TsDotNetLib.Registry.ValueExistsLM(QUICKACCESS_REG_PATH, "lang")) {
                string langStringLocaleXaml = string.Format("/QuickAccess;component/Lang/{0}.xaml", TsDotNetLib.Registry.GetStringLM(QUICKACCESS_REG_PATH, "lang"));
                try {
                    ui_mui = System.Windows.Application.LoadComponent(new System.Uri(langStringLocaleXaml, System.UriKind.Relative)) as System.Windows.ResourceDictionary;
                }
                catch {
                    ui_mui = System.Windows.Application.LoadComponent(new System.Uri("/QuickAccess;component/Lang/en.xaml", System.UriKind.Relative)) as System.Windows.ResourceDictionary;
                }
            }
            else {
                try {
                    // Uses the parent culture, so a UI culture of de-DE loads Lang/de.xaml. A
                    // neutral culture whose parent is the invariant culture yields an empty name,
                    // fails to load and falls back to en.xaml.
                    ui_mui = System.Windows.Application.LoadComponent(new System.Uri(string.Format("/QuickAccess;component/Lang/{0}.xaml", System.Globalization.CultureInfo.CurrentUICulture.Parent.Name), System.UriKind.Relative)) as System.Windows.ResourceDictionary;
                }
                catch {
                    ui_mui = System.Windows.Application.LoadComponent(new System.Uri("/QuickAccess;component/Lang/en.xaml", System.UriKind.Relative)) as System.Windows.ResourceDictionary;
                }
            }
            // Both checks run before the mutex is created, so a guest launch never claims the
            // single-instance slot.
            if(IsGuest() || IsDomainGuest) {
                string productName = "Alririo Quick Access";
                // The product name keeps its built-in default when the key or value is missing or
                // when reading fails.
                try {
                    Microsoft.Win32.RegistryKey rootkey_r = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(QUICKACCESS_REG_PATH, false);
                    if(rootkey_r != null) {
                        object tmpValue = rootkey_r.GetValue("Product_Name");
                        if(tmpValue != null)
                            productName = tmpValue.ToString();
                        rootkey_r.Close();
                    }
                }
                catch {
                }
                System.Windows.MessageBox.Show(ui_mui["MUI_MSG_Guest"].ToString().Replace("%ProductName%", productName), productName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }
            // The mutex name is the assembly's Guid attribute value, shared by every copy of this
            // build. First throws if the assembly lacks that attribute.
            string mutexId = ((System.Runtime.InteropServices.GuidAttribute)System.Linq.Enumerable.First(System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false))).Value;
            s_Mutex = new System.Threading.Mutex(true, mutexId, out createdNew);
            // With initiallyOwned true, a newly created mutex is already owned by this thread, so
            // the zero-timeout wait re-enters it and succeeds. The wait fails only when another
            // process holds the mutex.
            if(!s_Mutex.WaitOne(0, false)) {
                TsDotNetLib.IPCMethods.SendCommandByWindowMessage(null, "Quick Access ", MainWindow.WM_SHOW_QUICKACCESS, 0, 0);
                ShowWindow(FindWindow(null, "Quick Access "), 5);
                TsDotNetLib.IPCMethods.SendCommandByWindowMessage(null, "Quick Access ", 24, 0, 3);
            }
            else {
                QuickAccess.App app = new QuickAccess.App();
                app.InitializeComponent();
                // Replaces the Resources dictionary set by InitializeComponent with the language
                // dictionary loaded above.
                app.Resources = ui_mui;
                app.Run();
            }
        }
        
        /// <summary>
        /// Walks the group SIDs in the current token. It returns true when one is a domain-relative
        /// SID (prefix S-1-5-21) ending in RID 514, the well-known Domain Guests group. Each read
        /// also sets the app domain principal policy.
        /// </summary>
        public static bool IsDomainGuest {
            get {
                System.AppDomain.CurrentDomain.SetPrincipalPolicy(System.Security.Principal.PrincipalPolicy.WindowsPrincipal);
                using(System.Security.Principal.WindowsIdentity currentIdentity = System.Security.Principal.WindowsIdentity.GetCurrent()) {
                    uint TokenInfLength = 0;
                    // This sizing call passes a null buffer and zero length. It fails and writes
                    // the required byte count to TokenInfLength, which sizes the allocation below.
                    GetTokenInformation(currentIdentity.Token, QuickAccess.Startup.TOKEN_INFORMATION_CLASS.TokenGroups, System.IntPtr.Zero, TokenInfLength, out TokenInfLength);
                    System.IntPtr TokenInformation = System.Runtime.InteropServices.Marshal.AllocHGlobal(((int)(TokenInfLength)));
                    try {
                    if(GetTokenInformation(currentIdentity.Token, QuickAccess.Startup.TOKEN_INFORMATION_CLASS.TokenGroups, TokenInformation, TokenInfLength, out TokenInfLength)) {
                        uint groups_count = ((uint)(System.Runtime.InteropServices.Marshal.ReadInt32(TokenInformation)));
                        // Groups starts after GroupCount plus any alignment padding. OffsetOf,
                        // rather than a fixed 4, locates the first SID_AND_ATTRIBUTES entry.
                        System.IntPtr sidAndAttrs = ((System.IntPtr)(((long)(TokenInformation)) + System.Runtime.InteropServices.Marshal.OffsetOf(typeof(QuickAccess.Startup.TOKEN_GROUPS), "Groups").ToInt64()));
                        for(uint i = 0; (i < groups_count); i++) {
                            QuickAccess.Startup.SID_AND_ATTRIBUTES sidAndAttr = ((QuickAccess.Startup.SID_AND_ATTRIBUTES)(System.Runtime.InteropServices.Marshal.PtrToStructure(sidAndAttrs, typeof(QuickAccess.Startup.SID_AND_ATTRIBUTES))));
                            string sidstr = ConvertSidToStringSid(ref sidAndAttr.Sid);
                            if(sidstr.EndsWith("-514") && sidstr.StartsWith("S-1-5-21"))
                                return true;
                            // Steps by the marshalled entry size, which follows pointer size: for
                            // example, 8 bytes in a 32-bit process and 16 in a 64-bit one.
                            sidAndAttrs = ((System.IntPtr)(sidAndAttrs.ToInt64() + System.Runtime.InteropServices.Marshal.SizeOf(typeof(QuickAccess.Startup.SID_AND_ATTRIBUTES))));
                        }
                    }
                    }
                    finally {
                        // Also runs on the early return inside the loop, so the token buffer is
                        // released on every path.
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(TokenInformation);
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// Converts a binary SID to its S-1-... text form and returns an empty string when
        /// conversion fails. Sid itself is only read, not written.
        /// </summary>
        private static string ConvertSidToStringSid(ref System.IntPtr Sid) {
            string retStr = "";
            System.IntPtr str = System.IntPtr.Zero;
            if(externConvertSidToStringSid(Sid, ref str))
                retStr = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(str);
            // Frees the native string buffer. str is still zero when conversion failed.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(str);
            return retStr;
        }
        
        /// <summary>
        /// Returns true when the current Windows identity is in the built-in Guests role.
        /// </summary>
        public static bool IsGuest() {
            using(System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent()) {
                System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
                if(principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Guest))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Mirrors the native SID_AND_ATTRIBUTES layout: a SID pointer followed by a 32-bit
        /// attribute field.
        /// </summary>
        private struct SID_AND_ATTRIBUTES {
            public System.IntPtr Sid;
            public int Attributes;
        }
        
        private struct TOKEN_GROUPS {
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U4)]
            public uint GroupCount;
            [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=ANYSIZE_ARRAY)]
            public QuickAccess.Startup.SID_AND_ATTRIBUTES[] Groups;
        }
        
        /// <summary>
        /// The values are passed to GetTokenInformation as ints, so they must match the native
        /// TOKEN_INFORMATION_CLASS numbering.
        /// </summary>
        private enum TOKEN_INFORMATION_CLASS : int {
            
            TokenUser = 1,
            
            TokenGroups = 2,
            
            TokenPrivileges = 3,
            
            TokenOwner = 4,
            
            TokenPrimaryGroup = 5,
            
            TokenDefaultDacl = 6,
            
            TokenSource = 7,
            
            TokenType = 8,
            
            TokenImpersonationLevel = 9,
            
            TokenStatistics = 10,
            
            TokenRestrictedSids = 11,
            
            TokenSessionId = 12,
            
            TokenGroupsAndPrivileges = 13,
            
            TokenSessionReference = 14,
            
            TokenSandBoxInert = 15,
            
            TokenAuditPolicy = 16,
            
            TokenOrigin = 17,
        }
    }
}

#pragma warning restore 1591
