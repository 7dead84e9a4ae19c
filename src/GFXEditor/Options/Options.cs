/*
 * Holds two string settings that XmlSerializer stores as an <Options> XML root element.
 */
using System;

using System.Xml.Serialization;

namespace GFXEditor.Options
{
    [XmlRootAttribute]
    public class Options
    {
        public String SrcRoot { get; set; }
        public String DataRoot { get; set; }
    }
}
