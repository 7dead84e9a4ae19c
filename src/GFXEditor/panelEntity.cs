using System;
using System.Windows.Forms;

namespace GFXEditor
{
    /// <summary>
    /// The controls that edit one entity type's fields: a group box holding a layout of rows,
    /// each a label and its control.
    /// </summary>
    public class panelEntity
    {
        public GroupBox _group;
        public TableLayoutPanel _layout;

        public panelEntity(string name)
        {
            _group = new GroupBox();
            _group.Text = name;

            _layout = new TableLayoutPanel();
            _layout.ColumnCount = 2;
            _layout.Dock = DockStyle.Fill;
            _layout.AutoScroll = true;
            _group.Controls.Add(_layout);
        }

        public void addControl(string text, Control control)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;

            _layout.Controls.Add(label);
            _layout.Controls.Add(control);
        }

        /// <summary>
        /// The control whose Tag is the given text, null if none
        /// </summary>
        public Control getControl(string tag)
        {
            foreach (Control c in _layout.Controls)
                if (tag.Equals(c.Tag))
                    return c;
            return null;
        }
    }
}
