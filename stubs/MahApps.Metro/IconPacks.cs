// Stand-in for the MahApps.Metro.IconPacks.BootstrapIcons package (not served here): the icon
// shows its kind's name as text in its Foreground instead of drawing the glyph.
using System.Windows.Controls;

namespace MahApps.Metro.IconPacks
{
    public enum PackIconBootstrapIconsKind { CloudCheckFill, CloudSlashFill }

    public class PackIconBootstrapIcons : TextBlock
    {
        private PackIconBootstrapIconsKind kind;

        public PackIconBootstrapIconsKind Kind
        {
            get { return kind; }
            set { kind = value; Text = value.ToString(); }
        }
    }
}
