using System;
using System.Xml;
using Microsoft.Xna.Framework;

namespace GE.Tools
{
    /// <summary>
    /// Reads a node's text in the form the editors write it
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// "X Y"
        /// </summary>
        public static Vector2 getVector2FromNode(XmlNode n)
        {
            string[] values = n.InnerText.Split(' ');
            return new Vector2(float.Parse(values[0]), float.Parse(values[1]));
        }

        public static int getIntFromNode(XmlNode n)
        {
            return int.Parse(n.InnerText);
        }

        public static float getFloatFromNode(XmlNode n)
        {
            return float.Parse(n.InnerText);
        }
    }
}
