using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GE.Visualisation
{
    /// <summary>
    /// Keeps the textures and spritesheets loaded by the editor windows, by id in load order, and
    /// hands their drawing to XNA's sprite batch.
    /// </summary>
    public class Visu
    {
        private GraphicsDevice _device;
        private SpriteBatch _spriteBatch;
        private Texture2D _pixel;                                         //!< White 1x1 texture for lines and rectangles
        private List<Texture2D> _listTexture;
        private List<TextureEx> _listTextureEx;
        private List<string> _listFile;                                   //!< File each texture was loaded from

        public Visu()
        {
            _listTexture = new List<Texture2D>();
            _listTextureEx = new List<TextureEx>();
            _listFile = new List<string>();
        }

        /// <summary>
        /// True when the last preRender could not start drawing because init was not called.
        /// </summary>
        public bool Error { get; private set; }

        public void init(GraphicsDevice device)
        {
            _device = device;
            _spriteBatch = new SpriteBatch(device);
            _pixel = new Texture2D(device, 1, 1);
            _pixel.SetData(new Color[] { Color.White });
        }

        #region Loading

        /// <summary>
        /// Load a PNG texture with no sprite. Returns its id, or -1 when it cannot be loaded.
        /// </summary>
        public int loadTextureEx(string filename)
        {
            return addTexture(filename, filename, new TextureEx(filename, Path.GetFileNameWithoutExtension(filename)));
        }

        /// <summary>
        /// Load the XML script written by wndSpritesheet: the texture named by texturePath (no
        /// folder, no extension) is the PNG beside the script. A script already loaded keeps its
        /// id. Returns the id, or -1 when the script or its texture cannot be loaded.
        /// </summary>
        public int loadTileset(string filename)
        {
            int id = _listFile.IndexOf(Path.GetFullPath(filename));
            if (id != -1)
                return id;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filename);
            }
            catch (Exception)
            {
                return -1;
            }
            if (doc.DocumentElement.Name != "Tileset" || doc.DocumentElement["texturePath"] == null)
                return -1;

            string texture = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filename)), doc.DocumentElement["texturePath"].InnerText + ".png");
            TextureEx te = new TextureEx(texture, Path.GetFileNameWithoutExtension(filename));
            foreach (XmlNode n in doc.DocumentElement.GetElementsByTagName("spriteInfo"))
            {
                te.addSprite(new Rectangle(int.Parse(n.Attributes["x"].Value), int.Parse(n.Attributes["y"].Value),
                    int.Parse(n.Attributes["width"].Value), int.Parse(n.Attributes["height"].Value)), n.Attributes["name"].Value);
            }
            return addTexture(texture, filename, te);
        }

        private int addTexture(string texture, string filename, TextureEx te)
        {
            try
            {
                using (FileStream stream = File.OpenRead(texture))
                    _listTexture.Add(Texture2D.FromStream(_device, stream));
            }
            catch (Exception)
            {
                return -1;
            }
            _listTextureEx.Add(te);
            _listFile.Add(Path.GetFullPath(filename));
            return _listTextureEx.Count - 1;
        }

        #endregion

        #region Informations

        /// <summary>
        /// Null for an id that names no loaded texture
        /// </summary>
        public TextureEx getTextureEx(int idTexture)
        {
            if (idTexture < 0 || idTexture >= _listTextureEx.Count)
                return null;
            return _listTextureEx[idTexture];
        }

        public int getTextureWidth(int idTexture)
        {
            return _listTexture[idTexture].Width;
        }

        public int getTextureHeight(int idTexture)
        {
            return _listTexture[idTexture].Height;
        }

        /// <summary>
        /// Id of the sprite of that name in the texture, -1 if there is none
        /// </summary>
        public int getSpriteId(int idTexture, string spriteName)
        {
            TextureEx te = getTextureEx(idTexture);
            if (te == null)
                return -1;
            for (int i = 0; i < te.SpriteCount; i++)
                if (te.getSpriteName(i) == spriteName)
                    return i;
            return -1;
        }

        /// <summary>
        /// 0 for a sprite that is not loaded
        /// </summary>
        public int getSpriteWidth(int idTexture, int idSprite)
        {
            return isSprite(idTexture, idSprite) ? _listTextureEx[idTexture].Sprite(idSprite).Width : 0;
        }

        public int getSpriteHeight(int idTexture, int idSprite)
        {
            return isSprite(idTexture, idSprite) ? _listTextureEx[idTexture].Sprite(idSprite).Height : 0;
        }

        private bool isSprite(int idTexture, int idSprite)
        {
            TextureEx te = getTextureEx(idTexture);
            return te != null && idSprite >= 0 && idSprite < te.SpriteCount;
        }

        #endregion

        #region Rendering

        public void preRender(bool animation)
        {
            Error = _device == null;
            if (Error)
                return;

            _device.Clear(new Color(128, 128, 128));
            _spriteBatch.Begin();
        }

        public void postRender()
        {
            _spriteBatch.End();
        }

        public void displayTexture(int idTexture, Vector2 position, Vector2 origin, float rotation, Vector2 scale)
        {
            _spriteBatch.Draw(_listTexture[idTexture], position, null, Color.White, rotation, origin, scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// A sprite that is not loaded is not drawn
        /// </summary>
        public void displaySprite(int idTexture, int idSprite, Vector2 position, SpriteEffects effects, Vector2 scale)
        {
            if (!isSprite(idTexture, idSprite))
                return;
            _spriteBatch.Draw(_listTexture[idTexture], position, _listTextureEx[idTexture].Sprite(idSprite), Color.White, 0f, Vector2.Zero, scale, effects, 0f);
        }

        public void displaySprite(int idTexture, int idSprite, Vector2 position)
        {
            displaySprite(idTexture, idSprite, position, SpriteEffects.None, new Vector2(1f));
        }

        public void displayBlackRectangle(Rectangle r)
        {
            displayRectangle(r, Color.Black);
        }

        public void displayWhiteRectangle(Rectangle r)
        {
            displayRectangle(r, Color.White);
        }

        /// <summary>
        /// Lines from each point to the next, closed when there are more than two points
        /// </summary>
        public void displayBlackPolygon(Vector2[] points)
        {
            displayPolygon(points, Color.Black);
        }

        public void displayWhitePolygon(Vector2[] points)
        {
            displayPolygon(points, Color.White);
        }

        /// <summary>
        /// Outline of the rectangle, one pixel wide
        /// </summary>
        private void displayRectangle(Rectangle r, Color color)
        {
            _spriteBatch.Draw(_pixel, new Rectangle(r.X, r.Y, r.Width, 1), color);
            _spriteBatch.Draw(_pixel, new Rectangle(r.X, r.Y + r.Height, r.Width, 1), color);
            _spriteBatch.Draw(_pixel, new Rectangle(r.X, r.Y, 1, r.Height), color);
            _spriteBatch.Draw(_pixel, new Rectangle(r.X + r.Width, r.Y, 1, r.Height), color);
        }

        private void displayPolygon(Vector2[] points, Color color)
        {
            int count = points.Length > 2 ? points.Length : points.Length - 1;
            for (int i = 0; i < count; i++)
            {
                // The pixel is stretched to the segment's length and turned to its angle.
                Vector2 d = points[(i + 1) % points.Length] - points[i];
                float length = (float)Math.Sqrt(d.X * d.X + d.Y * d.Y);
                _spriteBatch.Draw(_pixel, points[i], null, color, (float)Math.Atan2(d.Y, d.X), Vector2.Zero, new Vector2(length, 1f), SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
