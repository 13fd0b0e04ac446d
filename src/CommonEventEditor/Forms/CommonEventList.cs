/*
 * Supplies the shared event list form with the global map editor.
 */
using System.Windows.Forms;
using Yukar.Tool;
using Yukar.Tool.MapEditForm;

namespace CommonEventEditorPlugin
{
    class CommonEventList : CommonEventListForm
    {
        override protected MapEditForm MapEdit { get { return Global.MapEdit; } }

        public CommonEventList() : base()
        {

        }
    }
}
