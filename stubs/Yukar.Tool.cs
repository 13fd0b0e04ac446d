// Stand-in for the RPG Developer Bakin editor: the editor's services, forms and panels that the
// plugin uses, with only the members that the plugin, the example host and the tests call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Yukar.Common;
using Yukar.Common.Rom;

// 一覧のノードの Tag
public class EventInfo
{
    public object Rom;
    public string Name;
}

namespace Yukar.Tool
{
    public class CatalogManager
    {
        static readonly CatalogManager self = new CatalogManager();
        public Catalog catalog = new Catalog();

        public static CatalogManager getSelf() => self;
    }

    public static class Global
    {
        public static MapEditForm.MapEditForm MapEdit;
    }

    public class FormUtil
    {
        public void initialize(Form form) => form.StartPosition = FormStartPosition.CenterParent;
    }

    public class TemplateInfo
    {
        public Guid guid;
        public string name;
    }

    public static class EventUtil
    {
        // ホストが使うテンプレートを登録する
        public static readonly Dictionary<Guid, TemplateInfo> templates = new Dictionary<Guid, TemplateInfo>();

        public static TemplateInfo getTemplate(Guid guid) => templates.TryGetValue(guid, out var template) ? template : null;
    }

    public interface IEditPanelOwner
    {
        void refresh();
        void setTabName(EditPanel panel, string name);
        void setToModified();
    }

    public class EditorForm : Form
    {
        readonly PictureBox captionImage = new PictureBox { Dock = DockStyle.Left, Width = 32, SizeMode = PictureBoxSizeMode.CenterImage };
        readonly Label captionText = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        // ボタンは既定では表示しない (Show…Button で表示する)
        readonly Button okButton = new Button { Text = "OK", Visible = false }, cancelButton = new Button { Text = "Cancel", Visible = false },
            applyButton = new Button { Text = "Apply", Visible = false }, closeButton = new Button { Text = "Close", Visible = false };

        public event EventHandler OnOK, OnCancel, OnApply;

        public EditorForm()
        {
            var caption = new Panel { Dock = DockStyle.Top, Height = 32 };
            caption.Controls.Add(captionText);
            caption.Controls.Add(captionImage);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { closeButton, applyButton, cancelButton, okButton });
            Controls.Add(caption);
            Controls.Add(buttons);

            okButton.Click += (sender, e) => { OnOK?.Invoke(this, e); DialogResult = DialogResult.OK; };
            cancelButton.Click += (sender, e) => OnCancel?.Invoke(this, e);
            applyButton.Click += (sender, e) => OnApply?.Invoke(this, e);
            // モーダルなら Windows と同じく Cancel で閉じる (Mono の Close() は DialogResult を設定しない)
            closeButton.Click += (sender, e) => { if (Modal) DialogResult = DialogResult.Cancel; else Close(); };
        }

        public Image CaptionImage { get => captionImage.Image; set => captionImage.Image = value; }
        public string CaptionImageText { get => captionText.Text; set => captionText.Text = value; }
        public bool EnableApplyButton { get => applyButton.Enabled; set => applyButton.Enabled = value; }
        public bool ShowOKButton { set => okButton.Visible = value; }
        public bool ShowCancelButton { set => cancelButton.Visible = value; }
        public bool ShowApplyButton { set => applyButton.Visible = value; }
        public bool ShowCloseButton { set => closeButton.Visible = value; }
    }

    public class EditPanel : UserControl
    {
    }

    public class EventEditPanel : EditPanel
    {
        public enum EventType { EVENT_EDITOR, COMMONEVENT }

        readonly Event rom;
        readonly TextBox nameBox;
        IEditPanelOwner owner;

        public EventType Type { get; }
        public int CurrentTabIndex { get; set; }
        public event EventHandler EventNameChanged;

        public EventEditPanel(Event rom, EventType type)
        {
            this.rom = rom;
            Type = type;
            nameBox = new TextBox { Text = rom.Name, ReadOnly = true, Dock = DockStyle.Top };
            nameBox.TextChanged += (sender, e) => owner?.setToModified();
            // 名前欄を離れたとき (Mono は子フォームの一覧へ移ると Validated を出さないので LostFocus で受ける)
            nameBox.LostFocus += (sender, e) => { reflectToRom(); EventNameChanged?.Invoke(this, e); };
            Controls.Add(nameBox);
        }

        public bool CanNameEdit { get => !nameBox.ReadOnly; set => nameBox.ReadOnly = !value; }

        public void setOwner(IEditPanelOwner owner) => this.owner = owner;
        public void reflectToRom() => rom.Name = nameBox.Text;
        public void finalize() => owner = null;
    }
}

namespace Yukar.Tool.Controls
{
    public class SplitContainer : System.Windows.Forms.SplitContainer
    {
    }
}

namespace Yukar.Tool.MapEditForm
{
    public class MapEditForm
    {
        public List<string> eventNames = new List<string>();

        // フラグはスタンドインでは使わない
        public void refreshEventList(bool flag1, bool flag2) =>
            eventNames = CatalogManager.getSelf().catalog.getFilteredItemList<Event>().Select(x => x.Name).ToList();
    }

    public abstract class CommonEventListForm : Form
    {
        readonly SBControl.SBTreeView tree = new SBControl.SBTreeView { Dock = DockStyle.Fill, HideSelection = false };

        public IEditPanelOwner owner;
        public event Action<TreeNode> SelectHandler, DoubleClickHandler;
        public event Action DeleteHandler;

        protected abstract MapEditForm MapEdit { get; }

        protected CommonEventListForm()
        {
            tree.AfterSelect += (sender, e) => SelectHandler?.Invoke(e.Node);
            tree.NodeMouseDoubleClick += (sender, e) => DoubleClickHandler?.Invoke(e.Node);
            tree.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Delete) DeleteSelected(); };
            tree.ContextMenuStrip = new ContextMenuStrip();
            tree.ContextMenuStrip.Items.Add("Delete", null, (sender, e) => DeleteSelected());
            Controls.Add(tree);
        }

        public void DockTo(Control parent)
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            parent.Controls.Add(this);
            Show();
            // Mono の ShowDialog は中に置いた子フォームも無効にするので、表示後に有効に戻す
            parent.FindForm().Shown += (sender, e) => Enabled = true;
        }

        // フラグはスタンドインでは使わない
        public void RefreshList(bool flag1, bool flag2)
        {
            var catalog = CatalogManager.getSelf().catalog;
            tree.SelectedNode = null; // Mono は選択中のノードを消すと隣のノードを選択するので、先に選択を外す
            tree.Nodes.Clear();
            foreach (var guid in catalog.getGameSettings().commonEvents)
            {
                var rom = catalog.getItemFromGuid(guid);
                tree.Nodes.Add(new TreeNode(rom.Name) { Tag = new EventInfo { Rom = rom, Name = rom.Name } });
            }
        }

        public TreeNode GetNodeFromEventGuid(Guid guid) =>
            tree.Nodes.Cast<TreeNode>().FirstOrDefault(node => ((RomItem)((EventInfo)node.Tag).Rom).guId == guid);

        void DeleteSelected()
        {
            var rom = (SBControl.SBTreeView.getNodeTag(tree.SelectedNode) as EventInfo)?.Rom as RomItem;
            if (rom == null)
                return;
            var catalog = CatalogManager.getSelf().catalog;
            catalog.deleteItem(rom);
            catalog.getGameSettings().commonEvents.Remove(rom.guId);
            owner.setToModified();
            DeleteHandler?.Invoke();
        }
    }
}

namespace Yukar.Tool.Popup
{
    public class TemplateEventEditor : EditorForm
    {
        readonly Event rom;
        readonly TextBox nameBox;

        public event Action ConvertHandler;

        // 3 番目の引数はスタンドインでは使わない
        public TemplateEventEditor(TemplateInfo template, Event rom, bool flag)
        {
            this.rom = rom;
            CaptionImageText = "Template: " + template.name;
            ShowOKButton = ShowCancelButton = ShowCloseButton = true;
            nameBox = new TextBox { Text = rom.Name, Dock = DockStyle.Top };
            var convert = new Button { Text = "Convert", Dock = DockStyle.Top };
            convert.Click += (sender, e) => { rom.templateType = Guid.Empty; ConvertHandler?.Invoke(); };
            Controls.Add(convert);
            convert.BringToFront();
            Controls.Add(nameBox);
            nameBox.BringToFront();
            OnOK += TemplateEventEditor_OnOK;
        }

        public void TemplateEventEditor_OnOK(object sender, EventArgs e) => rom.Name = nameBox.Text;
    }
}
