using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

namespace Resto.Front.Api.ArcusPlugin.Properties
{

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.2.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("cheq.out")]
        public string SlipPath
        {
            get
            {
                return (string)this["SlipPath"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("12")]
        public string VerificationCode
        {
            get
            {
                return (string)this["VerificationCode"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("643")]
        public string CurrencyCode
        {
            get
            {
                return (string)this["CurrencyCode"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("C://Arcus2//")]
        public string ArcusFolder
        {
            get
            {
                return (string)this["ArcusFolder"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("98")]
        public string ShowMenuCode
        {
            get
            {
                return (string)this["ShowMenuCode"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("99")]
        public string ShowAdminMenuCode
        {
            get
            {
                return (string)this["ShowAdminMenuCode"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("97")]
        public string ShowStCaherMenuCode
        {
            get
            {
                return (string)this["ShowStCaherMenuCode"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("95")]
        public string PrintLastSlip
        {
            get
            {
                return (string)this["PrintLastSlip"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("1")]
        public int ChequeCount
        {
            get
            {
                return (int)this["ChequeCount"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool UseUTF8
        {
            get
            {
                return (bool)this["UseUTF8"];
            }
        }

        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("60000")]
        public int Timeout
        {
            get
            {
                return (int)this["Timeout"];
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool CheckRRN
        {
            get
            {
                return (bool)this["CheckRRN"];
            }
        }

        public Settings()
        {
        }

        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, CancelEventArgs e)
        {
        }
    }
}
