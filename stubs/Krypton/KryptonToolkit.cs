// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit), which the package registry
// here does not serve. It holds only what FormConfig uses: a plain DataGridView and Button under
// the toolkit's names, the palette setting (kept, not drawn) and the button's Values.Text.
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteMode
    {
        Office2007Silver
    }

    public class KryptonDataGridView : DataGridView
    {
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            this.Values = new ButtonValues(this);
        }

        public PaletteMode PaletteMode { get; set; }

        public ButtonValues Values { get; private set; }
    }

    /// <summary>
    /// The button's content; its Text is the text shown on the button.
    /// </summary>
    public class ButtonValues
    {
        private readonly Button _button;

        public ButtonValues(Button button)
        {
            this._button = button;
        }

        public string Text
        {
            get { return this._button.Text; }
            set { this._button.Text = value; }
        }
    }
}
