/*
 * Drives the common event editor plugin through its real modal dialog, then checks the list, the
 * panels and the catalog it leaves behind. Each test puts a fresh Catalog into the CatalogManager
 * singleton and adds events with AddEvent. It then calls Run, which hooks Application.Idle so that
 * a test script runs inside the dialog's message loop once the CommonEventEditor form is visible.
 * The script reaches controls through the Dialog helper, which walks the control tree. Exceptions
 * from the script or from UI event handlers are captured and rethrown after ShowDialog returns.
 * Tests run one at a time because the catalog, templates, Global.MapEdit and the captured error
 * are all static.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CommonEventEditorPlugin;
using Xunit;
using Yukar.Common;
using Yukar.Common.Rom;
using Yukar.Tool;
using Yukar.Tool.Popup;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CommonEventEditorTests
{
    /// <summary>
    /// Holds the latest exception captured during a dialog. Run clears it before showing the dialog
    /// and rethrows it afterwards, and ExceptionDispatchInfo keeps the original stack trace.
    /// </summary>
    static ExceptionDispatchInfo error;
    /// <summary>
    /// xUnit makes a new instance per test, so this initializer gives each test a catalog holding
    /// only GameSettings. The field keeps that catalog for assertions after the dialog has closed.
    /// </summary>
    readonly Catalog catalog = CatalogManager.getSelf().catalog = new Catalog();

    /// <summary>
    /// Registered once per process. WinForms routes unhandled exceptions from event handlers on the
    /// message loop to ThreadException, so they reach the test through Run instead of halting the
    /// loop.
    /// </summary>
    static CommonEventEditorTests() => Application.ThreadException += (sender, e) => error = ExceptionDispatchInfo.Capture(e.Exception);

    public CommonEventEditorTests()
    {
        // A new MapEditForm starts with an empty eventNames, so J9 sees only the refresh that its
        // own OK caused.
        Global.MapEdit = new Yukar.Tool.MapEditForm.MapEditForm();
        // The template table is static; clearing it keeps templates added by earlier tests out of
        // this one.
        EventUtil.templates.Clear();
    }

    /// <summary>
    /// Each call with a template registers a new TemplateInfo and guid, even for a repeated name,
    /// unlike the example host, which matches templates by name.
    /// </summary>
    Event AddEvent(string name, string template = null)
    {
        var ev = new Event { Name = name };
        if (template != null)
        {
            var info = new TemplateInfo { guid = Guid.NewGuid(), name = template };
            EventUtil.templates.Add(info.guid, info);
            ev.templateType = info.guid;
        }
        catalog.addItem(ev);
        catalog.getGameSettings().commonEvents.Add(ev.guId);
        return ev;
    }

    /// <summary>
    /// Returns names in catalog order, which is insertion order, so tests can check positions such
    /// as [0] and [1].
    /// </summary>
    List<string> CatalogNames() => catalog.getFilteredItemList<Event>().Select(x => x.Name).ToList();

    /// <summary>
    /// Depth-first: each child comes before its own descendants, and the root itself is left out.
    /// This also reaches forms docked inside the dialog as child controls.
    /// </summary>
    static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

    // PluginDef.ShowDialog を呼び、ダイアログが表示されたら script を実行する。閉じていなければ閉じる。
    static DialogResult Run(Action<Dialog> script)
    {
        error = null;
        // Declared before it is assigned so the lambda can unsubscribe itself.
        EventHandler idle = null;
        idle = (sender, e) =>
        {
            // Idle fires repeatedly. Until the dialog is visible nothing matches, and the handler
            // waits for the next idle.
            var form = Application.OpenForms.OfType<CommonEventEditor>().FirstOrDefault(f => f.Visible);
            if (form == null)
                return;
            // Unsubscribing first makes the script run only once, although its own UI actions
            // raise more idle events.
            Application.Idle -= idle;
            try
            {
                script(new Dialog { Form = form });
            }
            catch (Exception ex)
            {
                error = ExceptionDispatchInfo.Capture(ex);
            }
            // If the script did not end the dialog, Close ends it so ShowDialog returns instead of
            // leaving the test hanging.
            if (form.DialogResult == DialogResult.None)
                form.Close();
        };
        Application.Idle += idle;
        // Blocks in the modal message loop, where the idle handler runs the script.
        var result = new PluginDef().ShowDialog(null);
        error?.Throw();
        return result;
    }

    class Dialog
    {
        public Form Form;
        /// <summary>
        /// Properties are evaluated on each access because the dialog swaps panels. Single also
        /// fails the test if a control is found twice.
        /// </summary>
        public TreeView Tree => All(Form).OfType<TreeView>().Single();
        public SplitContainer Split => All(Form).OfType<SplitContainer>().Single();
        /// <summary>
        /// Null while no panel is shown. SingleOrDefault throws if Panel2 holds two controls, so
        /// this also checks that the previous panel was removed.
        /// </summary>
        public Control Panel => Split.Panel2.Controls.Cast<Control>().SingleOrDefault();
        public TextBox NameBox => All(Panel).OfType<TextBox>().Single();
        public List<string> Nodes => Tree.Nodes.Cast<TreeNode>().Select(x => x.Text).ToList();
        /// <summary>
        /// Matching on FindForm() skips the OK, Cancel and Close buttons of a TemplateEventEditor
        /// nested inside Panel2.
        /// </summary>
        public Button Button(string text) => All(Form).OfType<Button>().Single(x => x.Text == text && x.FindForm() == Form);

        public Control Open(string name)
        {
            // Setting SelectedNode raises AfterSelect, which the list form passes to
            // SelectHandler. First throws if no node has that text, so after a rename the new name
            // must be used.
            Tree.SelectedNode = Tree.Nodes.Cast<TreeNode>().First(x => x.Text == name);
            return Panel;
        }

        // 名前欄に入力してフォーカスを一覧に移す
        public void Rename(string name)
        {
            // Moving focus to the tree raises LostFocus on the name box, which makes
            // EventEditPanel write the text to the Rom and raise EventNameChanged. Setting Text
            // without leaving the box only raises TextChanged.
            NameBox.Focus();
            NameBox.Text = name;
            Tree.Focus();
        }
    }

    [Fact]
    public void J1_HostListsThePlugin()
    {
        var plugin = new PluginDef();
        Assert.Equal("Common Event Editor", plugin.GetName());
        Assert.Equal("", plugin.GetDescription());
        Assert.Equal(Yukar.Common.Plugin.PluginDef.PluginType.LOCALIZE, plugin.GetPluginType());
        Assert.Equal(new Size(24, 24), plugin.GetIcon().Size);
    }

    [Fact]
    public void J2_OpensTheEditorWithTheCommonEventList()
    {
        AddEvent("Open Door");
        AddEvent("Heal Party");
        Run(dialog =>
        {
            Assert.Equal("Common Event Editor", dialog.Form.Text);
            Assert.Equal("Common Event Editor", ((EditorForm)dialog.Form).CaptionImageText);
            Assert.True(dialog.Form.Modal);
            Assert.All(new[] { "OK", "Cancel", "Apply", "Close" }, text => Assert.True(dialog.Button(text).Visible));
            Assert.False(dialog.Button("Apply").Enabled);
            // The list form is docked into the split container's left panel, so its form's Parent
            // is Panel1.
            Assert.Same(dialog.Split.Panel1, dialog.Tree.FindForm().Parent);
            Assert.Equal(new[] { "Open Door", "Heal Party" }, dialog.Nodes);
            Assert.Null(dialog.Panel);
        });
    }

    [Fact]
    public void J3_SelectOrDoubleClickShowsTheEventsEditPanel()
    {
        AddEvent("Open Door");
        AddEvent("Heal Party");
        Run(dialog =>
        {
            var panel = Assert.IsType<EventEditPanel>(dialog.Open("Open Door"));
            Assert.Equal(EventEditPanel.EventType.COMMONEVENT, panel.Type);
            Assert.True(panel.CanNameEdit);
            Assert.Equal("Open Door", dialog.NameBox.Text);

            var node = dialog.Tree.Nodes[1];
            // OnNodeMouseDoubleClick is protected, so it is invoked by reflection to raise
            // NodeMouseDoubleClick without real mouse input.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(dialog.Tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
            Assert.Equal("Heal Party", dialog.NameBox.Text);
            Assert.Null(panel.Parent);
        });
    }

    [Fact]
    public void J4_TemplateEventOpensInTemplateEditorAndConvertsToPlainEvent()
    {
        var chest = AddEvent("Chest", "Treasure Chest");
        for (var i = 1; i <= 9; i++)
            AddEvent("Event " + i);
        Run(dialog =>
        {
            var editor = Assert.IsType<TemplateEventEditor>(dialog.Open("Chest"));
            var buttons = All(editor).OfType<Button>().Where(x => x.Visible).Select(x => x.Text);
            // The TemplateEventEditor constructor shows OK, Cancel and Close, but once the editor
            // sits inside the dialog the test expects none of them to be visible.
            Assert.Empty(buttons.Intersect(new[] { "OK", "Cancel", "Close" }));

            // Convert sets templateType to Guid.Empty and raises ConvertHandler. The editor is
            // then expected to be disposed and replaced by an EventEditPanel.
            All(editor).OfType<Button>().Single(x => x.Text == "Convert").PerformClick();
            Assert.True(editor.IsDisposed);
            Assert.Equal(Guid.Empty, chest.templateType);
            Assert.IsType<EventEditPanel>(dialog.Panel);

            // 変換したイベントの後に 9 個開いても例外にならない
            for (var i = 1; i <= 9; i++)
                Assert.IsType<EventEditPanel>(dialog.Open("Event " + i));
        });
    }

    [Fact]
    public void J5_PanelsAreReusedAndTheLeastRecentlyUsedOfNineIsFinalized()
    {
        for (var i = 1; i <= 9; i++)
            AddEvent("Event " + i);
        Run(dialog =>
        {
            var first = dialog.Open("Event 1");
            dialog.NameBox.Text = "Event 1 edited";
            var second = dialog.Open("Event 2");
            Assert.Same(first, dialog.Open("Event 1"));
            Assert.Equal("Event 1 edited", dialog.NameBox.Text);

            // Opening 1, 2, 1 and then 3 to 8 leaves eight distinct panels, with Event 2's the
            // least recently used.
            for (var i = 3; i <= 8; i++)
                dialog.Open("Event " + i);
            Assert.False(second.IsDisposed);
            // The ninth panel, for Event 9, is expected to finalize Event 2's panel. Event 1's
            // panel survives because it was reopened.
            dialog.Open("Event 9");
            Assert.True(second.IsDisposed);
            Assert.False(first.IsDisposed);
            Assert.Equal("Event 2", CatalogNames()[1]);

            dialog.Open("Event 2");
            dialog.Open("Event 3");
            Assert.True(first.IsDisposed);
            // Finalizing Event 1's panel is expected to write its unsaved "Event 1 edited", which
            // was typed without leaving the box, into the catalog.
            Assert.Equal("Event 1 edited", CatalogNames()[0]);
        });
    }

    [Fact]
    public void J6_RenameUpdatesTheListAndEnablesApply()
    {
        AddEvent("Open Door");
        Run(dialog =>
        {
            dialog.Open("Open Door");
            dialog.Rename("Open Gate");
            Assert.Equal(new[] { "Open Gate" }, dialog.Nodes);
            Assert.True(dialog.Button("Apply").Enabled);
        });
    }

    [Fact]
    public void J7_ApplyMakesTheRestorePointThatCancelReturnsTo()
    {
        AddEvent("Open Door");
        AddEvent("Chest", "Treasure Chest");
        var result = Run(dialog =>
        {
            dialog.Open("Open Door");
            dialog.Rename("Open Gate");
            // テンプレートエディタの入力は名前欄を離れても Rom に反映されない
            dialog.Open("Chest");
            dialog.NameBox.Text = "Gold Chest";
            // Apply is expected to take both the focus-left rename and the text typed into the
            // template editor, make them the restore point, and disable itself.
            dialog.Button("Apply").PerformClick();
            Assert.False(dialog.Button("Apply").Enabled);
            dialog.Open("Open Gate");
            dialog.Rename("Open Window");
            dialog.Button("Cancel").PerformClick();
        });
        // Cancel is expected to undo only the later rename to "Open Window", which returns the
        // names to the Apply state.
        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal(new[] { "Open Gate", "Gold Chest" }, CatalogNames());
    }

    [Fact]
    public void J8_ClosingUndoesRenamesAndDeletes()
    {
        AddEvent("Open Door");
        AddEvent("Heal Party");
        Run(dialog =>
        {
            dialog.Open("Open Door");
            dialog.Rename("Open Gate");
            dialog.Open("Heal Party");
            // Items[0] is the list's Delete entry, which removes the selected event from both the
            // catalog and commonEvents.
            dialog.Tree.ContextMenuStrip.Items[0].PerformClick();
            dialog.Button("Close").PerformClick();
        });
        // After Close, the rename and the delete are both expected to be undone, with the names
        // back in their first order and commonEvents holding two guids again.
        Assert.Equal(new[] { "Open Door", "Heal Party" }, CatalogNames());
        Assert.Equal(2, catalog.getGameSettings().commonEvents.Count);
    }

    [Fact]
    public void J9_OkKeepsEditsAndRefreshesTheMapEditorsEventList()
    {
        AddEvent("Open Door");
        var result = Run(dialog =>
        {
            dialog.Open("Open Door");
            // The text is set without leaving the box, yet OK is expected to keep it and to
            // refresh the map editor's event list.
            dialog.NameBox.Text = "Open Gate";
            dialog.Button("OK").PerformClick();
        });
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(new[] { "Open Gate" }, CatalogNames());
        Assert.Equal(new[] { "Open Gate" }, Global.MapEdit.eventNames);
    }

    [Fact]
    public void J10_DeleteClosesTheEventsPanelAndRefreshesTheList()
    {
        AddEvent("Open Door");
        AddEvent("Heal Party");
        AddEvent("Chest");
        Run(dialog =>
        {
            var panel = dialog.Open("Heal Party");
            dialog.Tree.ContextMenuStrip.Items[0].PerformClick();
            // Deleting the event whose panel is open is expected to dispose that panel and leave
            // Panel2 empty.
            Assert.True(panel.IsDisposed);
            Assert.Null(dialog.Panel);
            Assert.Equal(new[] { "Open Door", "Chest" }, dialog.Nodes);
            Assert.Equal(new[] { "Open Door", "Chest" }, CatalogNames());
        });
    }
}
