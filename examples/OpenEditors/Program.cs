using System;
using System.Windows.Forms;
using GFXEditor;

namespace OpenEditors
{
    /// <summary>
    /// Opens the spritesheet and level editor windows, which GFXEditor itself does not open.
    /// Usage: OpenEditors.exe [spritesheet.xml|"" [level.xml]]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            wndSpritesheet spritesheet = args.Length > 0 && args[0] != "" ? new wndSpritesheet(args[0]) : new wndSpritesheet();
            wndLevel level = args.Length > 1 ? new wndLevel(args[1]) : new wndLevel();
            spritesheet.Show();
            // Closing the level window ends the example.
            Application.Run(level);
            spritesheet.Dispose();
        }
    }
}
