using System;

namespace GFXEditor
{
    /// <summary>
    /// An entry of the level window's sprite list: the text shown and the sprite it names
    /// </summary>
    public class comboBoxItem
    {
        public int _idTexture;
        public int _idSprite;
        public string _text;

        public comboBoxItem(int idTexture, int idSprite, string text)
        {
            _idTexture = idTexture;
            _idSprite = idSprite;
            _text = text;
        }
    }
}
