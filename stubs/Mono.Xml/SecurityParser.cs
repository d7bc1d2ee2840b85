// Replacement for Mono.Xml.SecurityParser: parses XML with System.Xml into a
// System.Security.SecurityElement tree (SecurityElement.FromString returns null on .NET 10).
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            root = Convert(doc.DocumentElement);
        }

        static SecurityElement Convert(XmlElement e)
        {
            var s = new SecurityElement(e.Name);
            foreach (XmlAttribute a in e.Attributes) s.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
            bool hasChild = false;
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement c) { s.AddChild(Convert(c)); hasChild = true; }
            if (!hasChild && e.InnerText.Length > 0) s.Text = SecurityElement.Escape(e.InnerText);
            return s;
        }

        public SecurityElement ToXml() { return root; }
    }
}
