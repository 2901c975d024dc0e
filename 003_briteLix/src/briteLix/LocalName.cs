/*
 * Holds a name paired with a modification time, which is exposed as culture-formatted text.
 */
using System;

namespace briteLix
{
    public class LocalName
    {
        public string type;
        public string m_name;
        public DateTime m_modifiedDateTime;
        public LocalName(string name, DateTime modified)
        {
            m_name = name;
            m_modifiedDateTime = modified;
        }
        public string Name { get { return m_name; } set { m_name = value; } }
        /// <summary>
        /// The default format drops sub-second precision, so reading then setting this text loses
        /// it.
        /// </summary>
        public string ModifiedDate { get { return m_modifiedDateTime.ToString(); } set { m_modifiedDateTime = DateTime.Parse(value); } }
    }
}
