/*
 * Keeps a texture's sprites as two parallel lists, rectangles and names, both indexed by the same
 * sprite id. addSprite appends to both lists and deleteSprite removes from both, so the lists stay
 * in step. The setters each change one field of a stored rectangle.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GE.Visualisation
{
    /// <summary>
    /// A texture's sprite informations: the named rectangles cut out of it, in texture pixels.
    /// </summary>
    public class TextureEx
    {
        /// <summary>
        /// Entry i of this list and of _listSpriteName together make sprite i, so both lists must
        /// always be changed together.
        /// </summary>
        private List<Rectangle> _listSprite;
        private List<string> _listSpriteName;

        /// <param name="name">Path of the texture's image, with its extension</param>
        /// <param name="filename">Name of the spritesheet file, without path and extension</param>
        public TextureEx(string name, string filename)
        {
            Name = name;
            Filename = filename;
            _listSprite = new List<Rectangle>();
            _listSpriteName = new List<string>();
        }

        public string Name { get; private set; }
        public string Filename { get; private set; }

        public int SpriteCount
        {
            get { return _listSprite.Count; }
        }

        public Rectangle Sprite(int idSprite)
        {
            return _listSprite[idSprite];
        }

        /// <summary>
        /// Returns the id of the new sprite
        /// </summary>
        public int addSprite(Rectangle rect, string name)
        {
            _listSprite.Add(rect);
            _listSpriteName.Add(name);
            // The new sprite is last, so its id is the old count: the third sprite added to an
            // empty texture gets id 2.
            return _listSprite.Count - 1;
        }

        public void deleteSprite(int idSprite)
        {
            // Every sprite after idSprite moves down one id, so an id held elsewhere may then name
            // a different sprite.
            _listSprite.RemoveAt(idSprite);
            _listSpriteName.RemoveAt(idSprite);
        }

        public string getSpriteName(int idSprite)
        {
            return _listSpriteName[idSprite];
        }

        public void setSpriteName(int idSprite, string name)
        {
            _listSpriteName[idSprite] = name;
        }

        public void setSpriteTop(int idSprite, int top)
        {
            // Rectangle is a struct, so r is a copy; the store back into the list is what keeps
            // the change. The other setters work the same way.
            Rectangle r = _listSprite[idSprite];
            r.Y = top;
            _listSprite[idSprite] = r;
        }

        public void setSpriteLeft(int idSprite, int left)
        {
            Rectangle r = _listSprite[idSprite];
            r.X = left;
            _listSprite[idSprite] = r;
        }

        public void setSpriteWidth(int idSprite, int width)
        {
            Rectangle r = _listSprite[idSprite];
            r.Width = width;
            _listSprite[idSprite] = r;
        }

        public void setSpriteHeight(int idSprite, int height)
        {
            Rectangle r = _listSprite[idSprite];
            r.Height = height;
            _listSprite[idSprite] = r;
        }
    }
}
