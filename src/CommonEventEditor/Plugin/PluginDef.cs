using System.Windows.Forms;
using System.Drawing;
using Yukar.Common.Plugin;

namespace CommonEventEditorPlugin
{
    /// <summary>
    /// Exposes the editor as a plugin, taking its name, description and icon from resources.
    /// </summary>
    public class PluginDef : Yukar.Common.Plugin.PluginDef
    {
        public override PluginDef.PluginType GetPluginType()
        {
            return Yukar.Common.Plugin.PluginDef.PluginType.LOCALIZE;
        }

        public override string GetName()
        {
            return Properties.Resources.PluginName;
        }

        public override string GetDescription()
        {
            return Properties.Resources.str_Description;
        }

        /// <summary>
        /// Opens the editor modally and returns its result; the using block disposes the form once
        /// the dialog closes.
        /// </summary>
        public override DialogResult ShowDialog(IWin32Window parent)
        {
            using (var dlg = new CommonEventEditor(this))
            {
                return dlg.ShowDialog(parent);
            }
        }

        public override Image GetIcon()
        {
            return Properties.Resources._24_ev_common;
        }
    }
}
