// Stand-in for XNA 4's Microsoft.Xna.Framework.Color: the members GFXEditor uses.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Casting to byte wraps out-of-range values, so 300 becomes 44; XNA clamps them to 0-255
    /// instead.
    /// </summary>
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = 255;
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }
    }
}
