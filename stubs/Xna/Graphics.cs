// Stand-in for XNA 4's Microsoft.Xna.Framework.Graphics, which is a renderer: the members
// GFXEditor calls. The device, its presentation and the sprite batch draw nothing; a texture
// only keeps its size, which FromStream reads from the PNG header.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum GraphicsProfile
    {
        HiDef,
    }

    public enum SpriteEffects
    {
        None = 0,
    }

    public class GraphicsAdapter
    {
        private static readonly GraphicsAdapter _defaultAdapter = new GraphicsAdapter();

        public static GraphicsAdapter DefaultAdapter
        {
            get { return _defaultAdapter; }
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool IsFullScreen { get; set; }
    }

    public class GraphicsDevice
    {
        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
        }

        public void Reset(PresentationParameters presentationParameters)
        {
        }

        public void Clear(Color color)
        {
        }

        public void Present()
        {
        }

        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
        }
    }

    public class Texture2D
    {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public void SetData<T>(T[] data) where T : struct
        {
        }

        /// <summary>
        /// Reads the size from the IHDR chunk that follows the 8-byte PNG signature: width and
        /// height are big-endian at bytes 16 and 20. Anything that is not a PNG throws.
        /// </summary>
        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            byte[] head = new byte[24];
            if (stream.Read(head, 0, 24) != 24 || head[0] != 0x89 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G'
                || head[12] != 'I' || head[13] != 'H' || head[14] != 'D' || head[15] != 'R')
                throw new InvalidOperationException("This image format is not supported");
            return new Texture2D(graphicsDevice, readBigEndian(head, 16), readBigEndian(head, 20));
        }

        private static int readBigEndian(byte[] b, int i)
        {
            return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        }
    }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        public void Begin()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
        }

        public void End()
        {
        }
    }
}
