/*
 * Holds a named day and month, read from an XML element's attributes or set in code, and written
 * back by ToXml as a self-closing event element.
 */
namespace Teltevex.Photo.Library
{
    using System.Text;
    using System.Xml;
    using Teltevex.Client;

    public class Event
    {
        public string Name = null;
        public int Month = 1;
        public int Day = 1;

        public Event(string NewName)
        {
            this.Name = NewName;
        }

        /// <summary>
        /// The name attribute must be present, because its Value is read without a check; day and
        /// month keep their default of 1 when absent.
        /// </summary>
        public Event(XmlNode N)
        {
            this.Name = N.Attributes["name"].Value;
            if (N.Attributes["day"] != null)
            {
                this.Day = Tools.ToInt(N.Attributes["day"].Value);
            }
            if (N.Attributes["month"] != null)
            {
                this.Month = Tools.ToInt(N.Attributes["month"].Value);
            }
        }

        public Event()
        {
            this.Name = "Unknown";
        }

        public void Dispose()
        {
        }

        public string ToXml()
        {
            StringBuilder b = new StringBuilder();
            b.Append("<event");
            // A null or empty name leaves out the name attribute, while day and month are always
            // written.
            if (!string.IsNullOrEmpty(this.Name))
            {
                b.Append(" name=\"" + Tools.XmlEncode(this.Name) + "\"");
            }
            b.Append(" day=\"" + this.Day + "\"");
            b.Append(" month=\"" + this.Month + "\"");
            b.Append(" />");
            return b.ToString();
        }
    }
}
