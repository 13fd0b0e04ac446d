/*
 * Edits events picked from an event tree, showing one editing panel at a time in the right half of
 * a split container. Picking a node looks up its event by guid, then reuses a cached panel or
 * builds a template editor or an event edit panel, caching at most eight and evicting the least
 * recently shown. A snapshot of events, scripts and game settings is taken at construction and
 * after each Apply. Closing with Cancel reloads that snapshot into the catalog, and any other
 * close refreshes the map editor's event list.
 */
using Yukar.Common.Rom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Yukar.Common;
using Yukar.Tool;

using SBDataGridView = SBControl.SBDataGridView.SBDataGridView;
using SBDataGridViewExtender = SBControl.SBDataGridView.SBDataGridViewExtender;
using SBPropertyGrid = SBControl.SBPropertyGrid;
using Yukar.Tool.Controls;
using System.IO;
using Yukar.Tool.MapEditForm;
using Yukar.Tool.Popup;

namespace CommonEventEditorPlugin
{
    public partial class CommonEventEditor : EditorForm, IEditPanelOwner
    {
        #region フィールド
        /// <summary>
        /// Maps an event guid to its editing panel; cachedGuids holds the same keys ordered from
        /// least to most recently shown, so index 0 is the next to evict.
        /// </summary>
        Dictionary<Guid, Control> panelCache = new Dictionary<Guid, Control>(MAX_PANELS);
        List<Guid> cachedGuids = new List<Guid>();
        const int MAX_PANELS = 8;

        Control currentPanel = null;

        Guid currentGuid = Guid.Empty;

        FormUtil util = new FormUtil();
        /// <summary>
        /// Serialized catalog state that Cancel reloads; it is replaced on every Apply.
        /// </summary>
        MemoryStream backup;
        List<RomItem> backupItems;
        CommonEventList cevList;
        #endregion

        #region コンストラクタ
        public CommonEventEditor(PluginDef def)
        {
            // プロジェクトツリーに必要なリソース類
            InitializeComponent();
            util.initialize(this);

            // プロジェクトツリーの作成
            cevList = new CommonEventList();
            AddOwnedForm(cevList);
            cevList.DockTo(this.splitContainer2.Panel1);
            cevList.RefreshList(true, true);

            cevList.DoubleClickHandler += NodeClick;
            cevList.SelectHandler += NodeClick;
            // Finalizes the shown panel and clears the selection before the tree reloads.
            cevList.DeleteHandler += () =>
            {
                FinalizeImpl(currentPanel);
                currentPanel = null;
                currentGuid = Guid.Empty;
                cevList.RefreshList(true, true);
            };
            cevList.owner = this;


            // Apply stays disabled until a panel reports a change through setToModified.
            EnableApplyButton = false;

            // Taken before any edit, so Cancel without Apply returns to the state at opening.
            CreateBackup();
        }

        private void CreateBackup()
        {
            // Apply calls this again, so the previous stream is disposed before it is replaced.
            if (backup != null)
            {
                backup.Dispose();
            }
            backup = new MemoryStream();

            var catalog = CatalogManager.getSelf().catalog;
            // Only events, scripts and the game settings item go into the snapshot, so only these
            // are restored on Cancel.
            backupItems = catalog.getFilteredItemList<Event>().Concat(catalog.getFilteredItemList<Script>()).Concat(new RomItem[] { catalog.getGameSettings() }).ToList();
            catalog.save(backupItems, backup);
        }
        #endregion

        void NodeClick(TreeNode node)
        {
            // A node whose tag is not an EventInfo, or has no rom, leaves the current panel as it
            // is.
            var romItem = (SBControl.SBTreeView.getNodeTag(node) as EventInfo)?.Rom;
            if (romItem == null)
            {
                return;
            }

            currentGuid = ((RomItem)romItem).guId;
            SetRomImpl();
        }

        void SetRomImpl()
        {
            var catalog = CatalogManager.getSelf().catalog;
            var eventItem = catalog.getItemFromGuid(currentGuid) as Event;
            // Membership in the game settings' common event list decides which EventType a new
            // edit panel gets.
            var isCommonEvent = catalog.getGameSettings().commonEvents.Contains(currentGuid);

            // パネルはキャッシュにある？
            if (panelCache.ContainsKey(currentGuid))
            {
                // カレントのパネルを使い回す場合は何もしない
                if (currentPanel == panelCache[currentGuid])
                {
                    // Reselecting the event already shown changes nothing, including its place in
                    // the eviction order.
                    return;
                }

                // カレントのパネルがあれば削除する
                if (currentPanel != null)
                {
                    // The scroll position is reset first, so the swapped-in panel starts at the
                    // top left.
                    splitContainer2.Panel2.AutoScrollPosition = new Point(0, 0);//パネル位置リセット
                    splitContainer2.Panel2.Controls.Remove(currentPanel);
                }

                // パネルをパネル２に載せ替え
                currentPanel = panelCache[currentGuid];
                currentPanel.Location = new Point(0, 0);
                splitContainer2.Panel2.Controls.Add(currentPanel);

                // キャッシュのキーを最後に持ってくる
                cachedGuids.Remove(currentGuid);
                // Moving the key to the end marks it most recently used, e.g. [A,B,C] with B
                // reselected becomes [A,C,B].
                cachedGuids.Add(currentGuid);
            }
            else
            {
                // カレントのパネルがあれば削除する
                if (currentPanel != null)
                {
                    splitContainer2.Panel2.Controls.Remove(currentPanel);
                }

                // テンプレートパネルがあるか？
                var templatePanelInfo = EventUtil.getTemplate(eventItem.templateType);
                // A template type with a non-empty guid gets a TemplateEventEditor form, embedded
                // as a borderless child control.
                if (templatePanelInfo != null && templatePanelInfo.guid != Guid.Empty)
                {
                    var editor = new TemplateEventEditor(templatePanelInfo, eventItem, false);
                    AddOwnedForm(editor);

                    currentPanel = editor;
                    editor.TopLevel = false;
                    editor.FormBorderStyle = FormBorderStyle.None;
                    editor.Show();
                    editor.ShowOKButton = editor.ShowCancelButton = editor.ShowCloseButton = false;
                    // When the template editor converts, AppendPanel rebuilds the panel for this
                    // event.
                    editor.ConvertHandler += AppendPanel;
                    editor.Location = new Point(0, 0); //× スプリッタ設定を使った場合に位置がリセットされないので初期化する
                }
                else
                {
                    // 編集パネルを生成する
                    var eep = new EventEditPanel(eventItem, isCommonEvent ? Yukar.Tool.EventEditPanel.EventType.COMMONEVENT : Yukar.Tool.EventEditPanel.EventType.EVENT_EDITOR);
                    eep.CanNameEdit = true;
                    // Keeps the tree node's text and its EventInfo name in step with a rename made
                    // in the panel.
                    eep.EventNameChanged += (sender, e) =>
                    {
                        var node = cevList.GetNodeFromEventGuid(currentGuid);
                        var ei = SBControl.SBTreeView.getNodeTag(node) as EventInfo;
                        if (ei != null)
                        {
                            node.Text = ei.Name = (ei.Rom as RomItem).Name;
                        }
                    };
                    currentPanel = eep;
                    eep.setOwner(this);
                    eep.CurrentTabIndex = 0;
                    currentPanel.Dock = DockStyle.Fill;
                }
                // カレントのパネルをパネル２に載せる
                splitContainer2.Panel2.Controls.Add(currentPanel);

                // カレントのパネルをキャッシュに登録
                panelCache[currentGuid] = currentPanel;
                cachedGuids.Add(currentGuid);
                // With eight cached, a ninth makes the count nine, so the guid at index 0 is
                // finalized and dropped, leaving eight; the new entry sits at the end and is never
                // the one evicted.
                if (panelCache.Count > MAX_PANELS)
                {
                    FinalizeImpl(panelCache[cachedGuids[0]]);
                    panelCache.Remove(cachedGuids[0]);
                    cachedGuids.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Drops the current event's cache entry and finalizes its panel so edits reach the rom,
        /// then SetRomImpl finds no cached panel and builds a new one.
        /// </summary>
        void AppendPanel()
        {
            panelCache.Remove(currentGuid);
            cachedGuids.Remove(currentGuid);
            FinalizeImpl(currentPanel);
            SetRomImpl();
        }

        /// <summary>
        /// Returns early for a disposed control, so a panel finalized twice is written back only
        /// once.
        /// </summary>
        void FinalizeImpl(Control control)
        {
            if (control.IsDisposed)
            {
                return;
            }
            // ダーティフラグがあったらここでRomに反映させる
            (control as EventEditPanel)?.reflectToRom();
            (control as EventEditPanel)?.finalize();
            (control as TemplateEventEditor)?.TemplateEventEditor_OnOK(null, null);
            control.Dispose();
        }
        #region Implementations
        public void refresh()
        {
            
        }

        public void setTabName(EditPanel panel, string name)
        {
        }

        /// <summary>
        /// Panels call this through IEditPanelOwner to enable Apply.
        /// </summary>
        public void setToModified()
        {
            EnableApplyButton = true;
        }
        #endregion

        private void CommonEventEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every cached panel writes its edits back and is disposed before the Cancel check.
            foreach (var panel in panelCache.Values)
            {
                FinalizeImpl(panel);
            }

            if (DialogResult == DialogResult.Cancel)
            {
                //ここで元に戻す
                backup.Seek(0, SeekOrigin.Begin);

                var catalog = CatalogManager.getSelf().catalog;
                // The snapshot overwrites the catalog, and the common event list info is then
                // rebuilt from the restored settings.
                catalog.load(backup, Catalog.OVERWRITE_RULES.all);
                catalog.getGameSettings().initCommonEventListInfo(catalog);

            }
            else
            { 
                // Catalog上の編集データを: 本体へ反映 (メモリ上のフィールドマップを更新)
                Global.MapEdit.refreshEventList(true, true);
            }
        }

        /// <summary>
        /// Writes panel edits back without disposing the panels, then takes a new snapshot so a
        /// later Cancel only rolls back to this point.
        /// </summary>
        private void CommonEventEditor_OnApply(object sender, EventArgs e)
        {
            //ここで保存 (開いているパネルの編集を先にRomに反映させる)
            foreach (var panel in panelCache.Values)
            {
                (panel as EventEditPanel)?.reflectToRom();
                (panel as TemplateEventEditor)?.TemplateEventEditor_OnOK(null, null);
            }
            CreateBackup();
            EnableApplyButton = false;
        }

        private void CommonEventEditor_OnOK(object sender, EventArgs e)
        {

        }

        private void CommonEventEditor_OnCancel(object sender, EventArgs e)
        {
            // FormClosing reads this value to decide whether to restore the snapshot.
            DialogResult = DialogResult.Cancel;
        }
    }
}
