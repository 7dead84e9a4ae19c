using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GFXEditor.Level
{
    public enum eEntityType
    {
        ePlatform,
    }

    /// <summary>
    /// A point of a moving element's path
    /// </summary>
    public class Pose
    {
        public float _time;
        public Vector2 _position;
    }

    /// <summary>
    /// A sprite placed in the level, also used for the player start
    /// </summary>
    public class Entity
    {
        public int _idTexture;
        public int _idSprite;
        public string _spriteName;
        public string _tilesetName;                                     //!< Tileset file name, without path and extension
        public Vector2 _position;                                       //!< Top left corner, in world pixels
        public eEntityType _type;
        public bool _bLoop;
        public bool _bBackAndForth;
        public List<Pose> _waypoints = new List<Pose>();
    }
}
