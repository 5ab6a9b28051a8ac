// Stand-in for the client library's skins (Autodesk.DataManagement.Client.Framework.Forms.SkinUtils): the current
// WinForms theme, applied to a form's colours, and the skinned variants of an image.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    public enum Theme { Default, Light, Dark }

    public partial class WinFormsTheme
    {
        public static WinFormsTheme Instance { get; } = new WinFormsTheme();
        /// <summary>The skin in use; the explorer program switches it.</summary>
        public Theme CurrentTheme { get; set; } = Theme.Default;

        public void ApplyThemeToForm(Form form)
        {
            if (CurrentTheme != Theme.Dark) return;
            form.BackColor = Color.FromArgb(59, 68, 83);
            form.ForeColor = Color.WhiteSmoke;
        }
    }

    public static partial class ImageResourceManager
    {
        /// <summary>One image id with its default, dark-skin and light-skin variants.</summary>
        public partial class ResourceMap<T>
        {
            public ResourceMap(T id, Image defaultImage, Image darkImage, Image lightImage) { Id = id; Default = defaultImage; Dark = darkImage; Light = lightImage; }
            public T Id { get; private set; }
            public Image Default { get; private set; }
            public Image Dark { get; private set; }
            public Image Light { get; private set; }

            /// <summary>The variant of the current skin.</summary>
            public Image Current
            {
                get
                {
                    var theme = WinFormsTheme.Instance.CurrentTheme;
                    return theme == Theme.Dark ? Dark : theme == Theme.Light ? Light : Default;
                }
            }
        }
    }
}
