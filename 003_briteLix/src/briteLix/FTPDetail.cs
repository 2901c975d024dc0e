/*
 * Holds one FTP profile's settings as string properties, each a plain get/set over a private field
 * with no validation.
 */
using System;

namespace briteLix
{
    class FTPDetail
    {
        /// <summary>
        /// Fields start as empty strings, so a new profile reads back "" rather than null; the
        /// setters still accept null.
        /// </summary>
        private string m_name = "";
        private string m_serverName = "";
        private string m_userName = "";
        private string m_password = "";
        private string m_portnumber = "";
        private string m_initDir = "";
        private string m_wwwroot = "";

        /// <summary>
        /// Formatting the object as text yields the profile name, which is empty for an unnamed
        /// profile.
        /// </summary>
        public override String ToString()
        {
            return ProfileName;
        }

        public string ProfileName
        {
            set { m_name = value; }
            get { return m_name; }
        }

        public string ServerName
        {
            set { m_serverName = value; }
            get { return m_serverName; }
        }

        public string UserName
        {
            set { m_userName = value; }
            get { return m_userName; }
        }

        public string Password
        {
            set { m_password = value; }
            get { return m_password; }
        }

        /// <summary>
        /// Stored as text; nothing here checks that it is numeric or a valid port.
        /// </summary>
        public string PortNumber
        {
            set { m_portnumber = value; }
            get { return m_portnumber; }
        }

        public string InitDir
        {
            set { m_initDir = value; }
            get { return m_initDir; }
        }

        public string WWWRoot
        {
            set { m_wwwroot = value; }
            get { return m_wwwroot; }
        }
    }
}
