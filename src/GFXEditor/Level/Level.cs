using System;
using System.Collections.Generic;
using GE.Visualisation;
using Microsoft.Xna.Framework;

namespace GFXEditor.Level
{
    /// <summary>
    /// The elements of a level. Positions and rectangles are in world pixels.
    /// </summary>
    public class Level
    {
        private Visu _visu;                                             //!< Gives the size of the sprites

        public string _name;
        public List<Entity> _listSprite;
        public List<Rectangle> _listPlatform;
        public List<Rectangle> _listLadder;
        public List<Rectangle> _listSpike;
        public List<object> _listEntity;                                //!< Instances of the editor entity types
        public Entity _playerEntity;

        public Level(Visu visu)
        {
            _visu = visu;
            _name = "";
            _listSprite = new List<Entity>();
            _listPlatform = new List<Rectangle>();
            _listLadder = new List<Rectangle>();
            _listSpike = new List<Rectangle>();
            _listEntity = new List<object>();
            _playerEntity = new Entity();
        }

        /// <summary>
        /// The get methods give the index of the element under the point, -1 if none. Where
        /// elements overlap, the last one, drawn on top, is given.
        /// </summary>
        public int getSelectedSprite(Vector2 point)
        {
            for (int i = _listSprite.Count - 1; i >= 0; i--)
            {
                Entity e = _listSprite[i];
                if (isInside(point, e._position, _visu.getSpriteWidth(e._idTexture, e._idSprite), _visu.getSpriteHeight(e._idTexture, e._idSprite)))
                    return i;
            }
            return -1;
        }

        public int getSelectedPlatform(Vector2 point)
        {
            return getSelectedRectangle(_listPlatform, point);
        }

        public int getSelectedLadder(Vector2 point)
        {
            return getSelectedRectangle(_listLadder, point);
        }

        public int getSelectedSpike(Vector2 point)
        {
            return getSelectedRectangle(_listSpike, point);
        }

        public int getSelectedEntity(Vector2 point)
        {
            for (int i = _listEntity.Count - 1; i >= 0; i--)
                if (isEntitySelected(point, i))
                    return i;
            return -1;
        }

        /// <summary>
        /// An entity covers the size of its type's sprite (static EDITOR_TILESET and
        /// EDITOR_SPRITE) at its Position.
        /// </summary>
        public bool isEntitySelected(Vector2 point, int index)
        {
            object o = _listEntity[index];
            Type t = o.GetType();
            Vector2 position = (Vector2)t.GetField("Position").GetValue(o);
            int idTileset = (int)t.GetField("EDITOR_TILESET").GetValue(null);
            int idSprite = (int)t.GetField("EDITOR_SPRITE").GetValue(null);
            return isInside(point, position, _visu.getSpriteWidth(idTileset, idSprite), _visu.getSpriteHeight(idTileset, idSprite));
        }

        private static int getSelectedRectangle(List<Rectangle> list, Vector2 point)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                if (isInside(point, new Vector2(list[i].X, list[i].Y), list[i].Width, list[i].Height))
                    return i;
            return -1;
        }

        /// <summary>
        /// The edges count as inside, so that a point on an edge selects the element before it is
        /// resized from there.
        /// </summary>
        private static bool isInside(Vector2 point, Vector2 position, int width, int height)
        {
            return point.X >= position.X && point.X <= position.X + width
                && point.Y >= position.Y && point.Y <= position.Y + height;
        }
    }
}
