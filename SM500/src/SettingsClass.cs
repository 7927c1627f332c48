/*
 * Holds a bindable copy of the persisted user settings. The constructor copies each value from
 * Properties.Settings.Default into a backing field. Every property setter stores the new value and
 * raises PropertyChanged with the property's name, so bound controls refresh. The setters change
 * only this object: nothing here writes back to Properties.Settings.Default or saves it, so edits
 * stay in memory unless other code copies them across.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace SM500
{
    public class SettingsClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Every setter raises PropertyChanged, even when the new value equals the old one.
        /// </summary>
        public bool General_AutoLogEnd { get { return m_General_AutoLogEnd; } set { m_General_AutoLogEnd = value; OnPropertyChanged("General_AutoLogEnd"); } }
        public bool General_AutoLog { get { return m_General_AutoLog; } set { m_General_AutoLog = value; OnPropertyChanged("General_AutoLog"); } }
        /// <summary>
        /// Holds whatever text the stored setting had, which may be empty; nothing here checks that
        /// the directory exists.
        /// </summary>
        public string General_LogDir { get { return m_General_LogDir; } set { m_General_LogDir = value; OnPropertyChanged("General_LogDir"); } }
        public string General_ImageDir { get { return m_General_ImageDir; } set { m_General_ImageDir = value; OnPropertyChanged("General_ImageDir"); } }
        public string WebServer_Address { get { return m_WebServer_Address; } set { m_WebServer_Address = value; OnPropertyChanged("WebServer_Address"); } }
        /// <summary>
        /// Kept as uint to match the stored setting, so the copy in the constructor needs no
        /// conversion.
        /// </summary>
        public uint WebServer_Port { get { return m_WebServer_Port; } set { m_WebServer_Port = value; OnPropertyChanged("WebServer_Port"); } }
        public bool WebServer_Enabled { get { return m_WebServer_Enabled; } set { m_WebServer_Enabled = value; OnPropertyChanged("WebServer_Enabled"); } }

        public string General_Company_Line1 { get { return m_General_Company_Line1; } set { m_General_Company_Line1 = value; OnPropertyChanged("General_Company_Line1"); } }
        public string General_Company_Line2 { get { return m_General_Company_Line2; } set { m_General_Company_Line2 = value; OnPropertyChanged("General_Company_Line2"); } }
        public string General_Company_Line3 { get { return m_General_Company_Line3; } set { m_General_Company_Line3 = value; OnPropertyChanged("General_Company_Line3"); } }
        public string General_Company_Line4 { get { return m_General_Company_Line4; } set { m_General_Company_Line4 = value; OnPropertyChanged("General_Company_Line4"); } }
        public string General_Company_Line5 { get { return m_General_Company_Line5; } set { m_General_Company_Line5 = value; OnPropertyChanged("General_Company_Line5"); } }
        public string General_Company_Line6 { get { return m_General_Company_Line6; } set { m_General_Company_Line6 = value; OnPropertyChanged("General_Company_Line6"); } }

        public bool TypeCheck_AutoZero { get { return m_TypeCheck_AutoZero; } set { m_TypeCheck_AutoZero = value; OnPropertyChanged("TypeCheck_AutoZero"); } }
        public bool General_AutoReconnect { get { return m_General_AutoReconnect; } set { m_General_AutoReconnect = value; OnPropertyChanged("General_AutoReconnect"); } }

        /// <summary>
        /// The constructor replaces these initial values with the stored settings, so they are
        /// never seen through the properties.
        /// </summary>
        private bool m_General_AutoLog = true;
        private bool m_General_AutoLogEnd = true;
        private string m_General_LogDir = @"C:\";
        private string m_General_CompanyInfo = String.Empty;
        private string m_General_ImageDir = @"C:\";

        private string m_WebServer_Address = @"127.0.0.1";
        private uint m_WebServer_Port = 8089;
        private bool m_WebServer_Enabled = false;

        //Company Info
        private String m_General_Company_Line1 = String.Empty;
        private String m_General_Company_Line2 = String.Empty;
        private String m_General_Company_Line3 = String.Empty;
        private String m_General_Company_Line4 = String.Empty;
        /// <summary>
        /// The fifth and sixth company fields have no initializer and are null only until the
        /// constructor fills them.
        /// </summary>
        private String m_General_Company_Line5;
        private String m_General_Company_Line6;

        private bool m_TypeCheck_AutoZero = true;
        /// <summary>
        /// Starts as false but is also overwritten in the constructor.
        /// </summary>
        private bool m_General_AutoReconnect;

        /// <summary>
        /// Reads the shared Default instance only at construction time, so later changes to the
        /// stored settings don't reach an existing object. Because the fields are assigned directly
        /// here, no PropertyChanged notifications are raised.
        /// </summary>
        public SettingsClass()
        {
            m_General_AutoLog = Properties.Settings.Default.General_AutoLog;
            m_General_AutoLogEnd = Properties.Settings.Default.General_AutoLogEnd;

            m_General_LogDir = Properties.Settings.Default.General_LogDir;
            m_General_ImageDir = Properties.Settings.Default.General_ImageDir;

            m_General_Company_Line1 = Properties.Settings.Default.General_Company_Line1;
            m_General_Company_Line2 = Properties.Settings.Default.General_Company_Line2;
            m_General_Company_Line3 = Properties.Settings.Default.General_Company_Line3;
            m_General_Company_Line4 = Properties.Settings.Default.General_Company_Line4;
            m_General_Company_Line5 = Properties.Settings.Default.General_Company_Line5;
            m_General_Company_Line6 = Properties.Settings.Default.General_Company_Line6;

            m_TypeCheck_AutoZero = Properties.Settings.Default.TypeCheck_AutoZero;
            m_General_AutoReconnect = Properties.Settings.Default.General_AutoReconnect;

            // IsFirstRun is the one stored setting that is not copied here.
            m_WebServer_Address = Properties.Settings.Default.WebServer_Address;
            m_WebServer_Port = Properties.Settings.Default.WebServer_Port;
            m_WebServer_Enabled = Properties.Settings.Default.WebServer_Enabled;
        }
                
        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        protected virtual void OnPropertyChanged(String prop)
        {
            // PropertyChanged is null when no handler is attached, so the event is raised only if
            // something has subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
