/*
 * Runs the main window of the device setup tool: a tree of device entries on the left, a splitter,
 * and an edit panel on the right that shows the selected entry. The menu bar, the toolbar and the
 * tree's right-click menu all call the same private actions, which are copy, paste, delete, add,
 * modify, save, restore, import and export. These actions work through the shared EntryManager and
 * through the UposEntryTree wrapper around the TreeView, and SetupPOSProps stores window bounds,
 * the split position, view options and service settings. Instance only builds the form, so
 * CreateComponents must run after it to wrap the tree and load the entries. m_bIsSaved holds the
 * unsaved-change state and is tied to the Save control through EnableSave. Save and exit first
 * reconcile the global service settings between the entries, the preferences and a registry value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;
using com.privato.pos.SetupPOS.@dynamic;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.tree;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.port;
using opos.process;

namespace com.privato.pos.SetupPOS
{
	/// <summary>
	/// This is the main frame window of the SetupPOS.
	/// </summary>
    class MainFrame : Form
    {
        /// <summary>
        /// Windows Forms draws a menu item whose text is a single hyphen as a separator bar, so
        /// every separator item in InitializeComponent gets this text.
        /// </summary>
        private const string SEPARATOR = "-";
        /// <summary>
        /// Fallback width used when the stored form width cannot be read. FormLocation also starts
        /// its X coordinate from this value before it reads the stored position.
        /// </summary>
        private const int SETUPPOS_MIN_WIDTH = 640;
        /// <summary>
        /// Fallback height used when the stored form height cannot be read. FormLocation also
        /// starts its Y coordinate from this value before it reads the stored position.
        /// </summary>
        private const int SETUPPOS_MIN_HEIGHT = 480;
        /// <summary>
        /// Tree width in pixels, used by SplitterLocation when the stored "Position.Tree" value
        /// cannot be read.
        /// </summary>
        private const int SPLITTER_DEFAULT_POS = 30;

        /// <summary>
        /// Shows the hint for the menu item under the pointer. The Select handlers set it, and
        /// OnMenuComplete clears it when the menu closes.
        /// </summary>
        private System.Windows.Forms.StatusBar m_objStatusBarLabel;
        private MenuItem m_objMenuItemFile;
        private MenuItem m_objMenuItemEdit;
        private MenuItem m_objMenuItemView;
        private MenuItem m_objMenuItemTools;
        private MenuItem m_objMenuItemHelp;
        private MenuItem m_objMenuItemAbout;
        private MenuItem m_objMenuItemSave;
        private MenuItem m_objMenuItemExit;
        private MenuItem m_objMenuItemCopy;
        /// <summary>
        /// Its check mark follows the Toolbar property, whose setter keeps the check, the toolbar's
        /// visibility and the stored "View.ToolBar" flag in step.
        /// </summary>
        private MenuItem m_objMenuItemToolbar;
        /// <summary>
        /// Its check mark follows the Statusbar property, whose setter keeps the check, the status
        /// bar's visibility and the stored "View.StatusBar" flag in step.
        /// </summary>
        private MenuItem m_objMenuItemStatusbar;
        private MenuItem m_objMenuItemPreferences;
        private MenuItem m_objMenuItemServiceSetting;
        private MenuItem m_objMenuItemPaste;
        private MenuItem m_objMenuItemDelete;
        private MenuItem m_objMenuItemAdd;
        private MenuItem m_objMenuItemModify;
        /// <summary>
        /// Its check mark mirrors the stored "View.AutoExpand" flag. Init sets it from the
        /// preference, and AutoExpandClicked flips it and passes the new value to ExpandTree.
        /// </summary>
        private MenuItem m_objMenuItemAutoExp;
        private ToolBar m_objToolBar;
        private ToolBarButton m_objToolItemSave;
        private ToolBarButton m_objToolItemCopy;
        private ToolBarButton m_objToolItemPaste;
        private ToolBarButton m_objToolItemDelete;
        private ToolBarButton m_objToolItemAdd;
        private ToolBarButton m_objToolItemModify;
        /// <summary>
        /// A drop-down button whose menu holds the three toolbar sort items. It has no click action
        /// of its own in ToolBarButtonClick.
        /// </summary>
        private ToolBarButton m_objToolItemView;

        /// <summary>
        /// The toolbar copy of a View menu sort item. Show checks and unchecks each toolbar item
        /// together with its menu twin, so both places always show the same view.
        /// </summary>
        private MenuItem m_objToolbarLDNView;
        private MenuItem m_objToolbarMIVOLIXView;
        private MenuItem m_objToolbarConnView;
        private ToolBarButton m_objToolItemServiceSetting;
        private ToolBarButton m_objToolItemPreferences;
        private MenuItem m_objMenuMIVOLIXView;
        private MenuItem m_objMenuConnView;
        private MenuItem m_objMenuLDNView;
        /// <summary>
        /// The visible tree. Leaf nodes carry an entry's logical name as their text, and
        /// EntryManager.GetEntry looks entries up by that text throughout this class.
        /// </summary>
        private TreeView m_objTree;
        /// <summary>
        /// Hosts the controls of the current edit panel. ClearEditComposite empties it, and
        /// EditEntryPanel.Display or NonLeafEntrySelected fills it again.
        /// </summary>
        private Panel m_objEditComposite;
        private MenuItem m_objMenuItemRestore;
        private MenuItem m_objMenuItemImport;
        private MenuItem m_objMenuItemExport;
        /// <summary>
        /// Docked left beside the tree. Its SplitPosition is stored as "Position.Tree" by
        /// SplitterLocation, and its MinSize and MinExtra keep both panes above their minimum
        /// widths.
        /// </summary>
        private Splitter m_objSplitter;
        /// <summary>
        /// The right-click menu items share their Click and Select handlers with the Edit menu
        /// items of the same name, and the Enable methods switch all three copies together.
        /// </summary>
        private MenuItem m_objRightMenuCopy;
        private MenuItem m_objRightMenuPaste;
        private MenuItem m_objRightMenuDelete;
        private MenuItem m_objRightMenuAdd;
        private MenuItem m_objRightMenuModify;

        /// <summary>
        /// The shared preference store. Every view option, window bound, split position and service
        /// setting in this class is read from it and written to it.
        /// </summary>
        private SetupPOSProps m_objSetupPOSProps = SetupPOSProps.Instance;
        private Localize m_objLocalize = Localize.Instance;
        private ImageHelper m_objImageHelper = ImageHelper.Instance;
        /// <summary>
        /// True while there are no unsaved changes. Only EnableSave and the No answer in
        /// ExitSetupPOS change it, and Restore and ExitSetupPOS read it to decide whether to
        /// prompt.
        /// </summary>
        private bool m_bIsSaved = true;

        /// <summary>
        /// Holds the single form created lazily by Instance.
        /// </summary>
        private static MainFrame m_objSingelton = null;
        /// <summary>
        /// The entry shown in the edit panel. Display compares a new request against it to skip
        /// rebuilding the panel, and Restore, Import and Show clear it so that stale entries are
        /// not treated as already shown.
        /// </summary>
        private Entry m_objLastSelectedEntry;
        /// <summary>
        /// The copy buffer set by CopyEntry. PasteEntry clones it each time and never clears it, so
        /// one copy can be pasted more than once, and EnablePaste refuses to turn on while it is
        /// null.
        /// </summary>
        private Entry m_objEntrySelected;
        /// <summary>
        /// The panel now shown in the composite, or null when none is. ResetEditPanel unloads it
        /// before a new one is built.
        /// </summary>
        private EditEntryPanel m_objEditEntryPanel;
        /// <summary>
        /// Holds the shared EntryManager from CreateComponents on. Before that it is null, and so
        /// is the EntryManager property.
        /// </summary>
        private EntryManager m_objEntryManager;
        private UposEntryTree m_objUposEntryTree;

        /// <summary> Constructor</summary>
        private MainFrame()
        {
            // InitializeComponent must run first, because CustomInitialize sets icons, sizes and
            // handlers on the controls it creates.
            InitializeComponent();
            CustomInitialize();
        }

        /// <summary>
        /// Must run after the constructor, once the form exists. If the tree fails to load, that is
        /// only a warning, and the frame still comes up empty.
        /// </summary>
        internal void CreateComponents()
        {
            // The docked controls are laid out first, so that the edit panel and the splitter have
            // their real sizes when the panel is fitted and the split is set.
            PerformLayout();
            // The wrapper must exist before UpdateTree runs, because UpdateTree and most actions
            // in this class go through it.
            m_objUposEntryTree = new UposEntryTree(m_objTree);
            m_objEntryManager = EntryManager.Instance;
            try
            {
                UpdateTree();
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
            try
            {
                // Init sets the check marks from the preferences, enables the item buttons only
                // when the tree has nodes, and leaves Save disabled, so a freshly loaded
                // configuration counts as saved.
                Init();
                // Paste starts disabled because nothing has been copied yet.
                EnablePaste(false);
                SetText();
                // Passing null makes Display take the entry from the selected leaf. With no leaf
                // selected it shows nothing.
                Display(null, false);
                // If reading "TreeMinWidth" throws, the rest of this block, including the split
                // position, is skipped and the error is logged as fatal.
                m_objSplitter.MinSize = m_objSetupPOSProps.GetInt("TreeMinWidth"); ;
                // Assigning the position clamps it to the form, and the clamped value is written
                // back just below.
                m_objSplitter.SplitPosition = SplitterLocation;
                /** 
                        *  Set the splitter location in the properties object
                        *  in case it was outside of the main frame boundary.
                        */
                SplitterLocation = m_objSplitter.SplitPosition;
            }
            catch (SetupPOSException e)
            {
                Log.Fatal(e);
            }
        }

        private void Init()
        {
            // Auto-expand stays on when the preference cannot be read.
            bool bAutoExpand = true;
            try
            {
                bAutoExpand = m_objSetupPOSProps.GetBoolean("View.AutoExpand");
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
            m_objMenuItemAutoExp.Checked = bAutoExpand;

            // "DevCat" is the fallback. Any stored value other than "Connection" or "Alphabetic",
            // this one included, lands in the default branch below.
            string strViewOption = "DevCat";
            try
            {
                strViewOption = m_objSetupPOSProps.GetString("View.Option");
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
            // Only the chosen pair of sort items is checked here. Show is the method that also
            // unchecks the other two pairs.
            switch (strViewOption)
            {
                case "Connection":
                    {
                        m_objMenuConnView.Checked = true;
                        m_objToolbarConnView.Checked = true;
                        break;
                    }
                case "Alphabetic":
                    {
                        m_objMenuLDNView.Checked = true;
                        m_objToolbarLDNView.Checked = true;
                        break;
                    }
                default:
                    {
                        m_objMenuMIVOLIXView.Checked = true;
                        m_objToolbarMIVOLIXView.Checked = true;
                        break;
                    }
            }
            // GetNodeCount(false) counts only the top-level nodes, so any folder or leaf at the
            // root enables the buttons.
            if (m_objTree.GetNodeCount(false) <= 0)
            {
                EnableButtons(false);
            }
            else
            {
                EnableButtons(true);
            }
            // Save is always disabled at the end, and this clears the dirty flag. Restore relies
            // on this after it reloads the entries.
            EnableSave(false);
        }

        /// <summary> This method enables all buttons for the upos conifg</summary>
        /// <param name="bEnabled"> bool value to pass in</param>
        internal void EnableButtons(bool bEnabled)
        {
            // Paste is not included, because it depends on the copy buffer and not on the tree's
            // contents.
            EnableCopy(bEnabled);
            EnableDelete(bEnabled);
            EnableModify(bEnabled);
        }

        /// <summary>
        /// The dirty flag is tied to the Save control: an enabled Save means unsaved changes. Any
        /// code that marks a change must go through this method.
        /// </summary>
        internal void EnableSave(bool bEnabled)
        {
            /*
              * When the menu item is disabled, isSaved is true.
              * When the menu item is enabled, isSaved is false.
              */
            m_bIsSaved = !bEnabled;
            // The menu item and the toolbar button always change together, so either one shows the
            // dirty state.
            m_objMenuItemSave.Enabled = bEnabled;
            m_objToolItemSave.Enabled = bEnabled;
        }

        /// <summary> This method enables the copy menu and toolbar and right menu item</summary>
        /// <param name="bEnabled"> bool value to pass in</param>
        internal void EnableCopy(bool bEnabled)
        {
            // Disabling always applies. Enabling is skipped when a node is selected and either the
            // tree has no top-level nodes or the selected entry was found and is not a supported
            // device. The local named supported holds true in that second case. For example, a
            // selected leaf whose entry has IsSupportedDevice false leaves Copy as it was.
            if (m_objTree.SelectedNode != null)
            {
                // The node text is the logical name, so a folder node usually finds no entry, and
                // selectedEntry stays null.
                Entry selectedEntry = this.EntryManager.GetEntry(m_objTree.SelectedNode.Text);
                bool supported = (selectedEntry != null) 
					&& !selectedEntry.IsSupportedDevice; 
                
                if (bEnabled)
                {
                    if (m_objTree.Nodes.Count == 0 ||  supported)
                    {
                        return;
                    }
                }
            }
            m_objMenuItemCopy.Enabled = bEnabled;
            m_objToolItemCopy.Enabled = bEnabled;
            m_objRightMenuCopy.Enabled = bEnabled;
        }

        /// <summary>
        /// Paste cannot be enabled until something has been copied, because PasteEntry needs
        /// m_objEntrySelected.
        /// </summary>
        internal void EnablePaste(bool bEnabled)
        {
            // Disabling always applies. Enabling is ignored while nothing has been copied, so the
            // paste controls can never point at an empty buffer.
            if (m_objEntrySelected == null)
            {
                if (bEnabled)
                {
                    return;
                }
            }
            m_objMenuItemPaste.Enabled = bEnabled;
            m_objToolItemPaste.Enabled = bEnabled;
            m_objRightMenuPaste.Enabled = bEnabled;
        }

        internal void EnableDelete(bool bEnabled)
        {
            // Nodes.Count counts top-level nodes only. A request to enable on an empty tree is
            // ignored, while a request to disable always applies.
            if (m_objTree.Nodes.Count == 0)
            {
                if (bEnabled)
                {
                    return;
                }
            }
            m_objMenuItemDelete.Enabled = bEnabled;
            m_objToolItemDelete.Enabled = bEnabled;
            m_objRightMenuDelete.Enabled = bEnabled;
        }

        internal void EnableModify(bool bEnabled)
        {
            // Same rule as EnableDelete: enabling needs at least one top-level node, and disabling
            // always applies.
            if (m_objTree.Nodes.Count == 0)
            {
                if (bEnabled)
                {
                    return;
                }
            }
            m_objMenuItemModify.Enabled = bEnabled;
            m_objToolItemModify.Enabled = bEnabled;
            m_objRightMenuModify.Enabled = bEnabled;
        }

        /// <summary>
        /// The first read constructs the form, which runs InitializeComponent and CustomInitialize.
        /// CreateComponents is not part of this and must be called separately before entries are
        /// shown.
        /// </summary>
        internal static MainFrame Instance
        {
            get
            {
                if (m_objSingelton == null)
                {
                    m_objSingelton = new MainFrame();
                }
                return m_objSingelton;
            }
        }

        /// <summary>
        /// Rebuilds every text for the new language. It reloads the panel so that its labels change
        /// too, and it keeps edit mode on if it was on.
        /// </summary>
        internal virtual void ChangeLocale()
        {
            // The localization is refreshed first, so every GetString call below returns text in
            // the new language.
            m_objLocalize.Refresh();
            SetText();
            // The hint still on the status bar was in the old language, so it is cleared.
            m_objStatusBarLabel.Text = "";
            // With no selection there is no panel to rebuild, and the tree is left as it is.
            if (m_objTree.SelectedNode != null)
            {
                try
                {
                    // A reload forces a new panel even for the same entry, so its labels are read
                    // again in the new language.
                    Display(null, true);
                    UpdateTree();
                    // To set editable or readonly of edit panel.
                    if (m_objMenuItemModify.Checked)
                    {
                        SetReadOnly(false);
                    }
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// Every menu text, toolbar tooltip and right-click menu text is read from the
        /// localization. One try wraps the whole block, so if a key fails, the texts after it keep
        /// their old values.
        /// </summary>
        private void SetText()
        {
            try
            {
                // The window title; Restore and ExitSetupPOS also use this key for their message
                // box titles.
                this.Text = m_objLocalize.GetString("title");
                m_objMenuItemFile.Text = m_objLocalize.GetString("FileMenu");
                m_objMenuItemSave.Text = m_objLocalize.GetString("SaveMenuItem");
                m_objMenuItemRestore.Text = m_objLocalize.GetString("RestoreMenuItem");
                m_objMenuItemImport.Text = m_objLocalize.GetString("ImportMenuItem");
                m_objMenuItemExport.Text = m_objLocalize.GetString("ExportMenuItem");
                m_objMenuItemExit.Text = m_objLocalize.GetString("ExitMenuItem");
                m_objMenuItemEdit.Text = m_objLocalize.GetString("EditMenu");
                m_objMenuItemCopy.Text = m_objLocalize.GetString("CopyMenuItem");
                m_objMenuItemPaste.Text = m_objLocalize.GetString("PasteMenuItem");
                m_objMenuItemDelete.Text = m_objLocalize.GetString("DeleteMenuItem");
                m_objMenuItemAdd.Text = m_objLocalize.GetString("AddMenuItem");
                m_objMenuItemModify.Text = m_objLocalize.GetString("ModifyMenuItem");
                m_objMenuItemView.Text = m_objLocalize.GetString("ViewMenu");
                m_objMenuItemToolbar.Text = m_objLocalize.GetString("ToolbarMenuItem");
                m_objMenuItemStatusbar.Text = m_objLocalize.GetString("StatusBarMenuItem");
                m_objMenuMIVOLIXView.Text = m_objLocalize.GetString("SortByMIVOLIX");
                m_objMenuLDNView.Text = m_objLocalize.GetString("SortByLDN");
                m_objMenuConnView.Text = m_objLocalize.GetString("SortByConnection");
                m_objMenuItemAutoExp.Text = m_objLocalize.GetString("ExpandTreeMenuItem");
                m_objMenuItemTools.Text = m_objLocalize.GetString("ToolsMenu");
                m_objMenuItemServiceSetting.Text = m_objLocalize.GetString("ServiceSettingsMenuItem");
                m_objMenuItemPreferences.Text = m_objLocalize.GetString("PreferencesMenuItem");
                m_objMenuItemHelp.Text = m_objLocalize.GetString("HelpMenu");
                m_objMenuItemAbout.Text = m_objLocalize.GetString("AboutMenuItem");
                m_objToolItemSave.ToolTipText = m_objLocalize.GetString("SaveToolTip");
                m_objToolItemCopy.ToolTipText = m_objLocalize.GetString("CopyToolTip");
                m_objToolItemPaste.ToolTipText = m_objLocalize.GetString("PasteToolTip");
                m_objToolItemDelete.ToolTipText = m_objLocalize.GetString("DeleteToolTip");
                m_objToolItemAdd.ToolTipText = m_objLocalize.GetString("AddToolTip");
                m_objToolItemModify.ToolTipText = m_objLocalize.GetString("ModifyToolTip");
                m_objToolItemView.ToolTipText = m_objLocalize.GetString("SortToolTip");
                m_objToolbarLDNView.Text = m_objLocalize.GetString("SortByLDN");
                m_objToolbarMIVOLIXView.Text = m_objLocalize.GetString("SortByMIVOLIX");
                m_objToolbarConnView.Text = m_objLocalize.GetString("SortByConnection");
                m_objToolItemServiceSetting.ToolTipText = m_objLocalize.GetString("ServiceSettingsToolTip");
                m_objToolItemPreferences.ToolTipText = m_objLocalize.GetString("PreferencesToolTip");
                m_objRightMenuCopy.Text = m_objLocalize.GetString("CopyRightMenuItem");
                m_objRightMenuPaste.Text = m_objLocalize.GetString("PasteRightMenuItem");
                m_objRightMenuDelete.Text = m_objLocalize.GetString("DeleteRightMenuItem");
                m_objRightMenuAdd.Text = m_objLocalize.GetString("AddRightMenuItem");
                m_objRightMenuModify.Text = m_objLocalize.GetString("ModifyRightMenuItem");
                // The toolbar button captions are set last, and only when the
                // "Config.ToolItemText" preference is on; otherwise ShowToolItemText clears them.
                ShowToolItemText(m_objSetupPOSProps.GetBoolean("Config.ToolItemText"));
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        /// <summary>
        /// Shows an entry in the edit panel. If the entry is null, the entry comes from the
        /// selected tree leaf. Without bReload, showing the same entry again does nothing, so the
        /// panel is not rebuilt on every selection event.
        /// </summary>
        internal virtual void Display(Entry objDevice, bool bReload)
        {
            if (objDevice != null)
            {
                // An entry passed in directly skips the tree lookup, and passing the same entry
                // again without bReload does nothing.
                if (objDevice == m_objLastSelectedEntry && !bReload)
                {
                    return;
                }
                m_objLastSelectedEntry = objDevice;
            }
            else
            {
                // Stays null if neither lookup below finds an entry for the node's text, and then
                // the panel is built for a null entry.
                Entry objEntry = null;

                TreeNode objTreeNode = m_objTree.SelectedNode;
                // Folder nodes and an empty selection show nothing. On a reload, the first leaf is
                // selected instead, and that selection fires this method again.
                if (objTreeNode == null || objTreeNode.GetNodeCount(false) > 0)
                {
                    if (bReload)
                    {
                        m_objUposEntryTree.SelectFirstLeaf();
                    }
                    return;
                }
                // A leaf's text is its logical name, which is the key for the entry lookups below.
                string strLDName = objTreeNode.Text;
                // Device check for duplicate logical names
                m_objEntryManager.device_check = objTreeNode.Parent.Text;
                bool duplicateEntry = m_objEntryManager.Check_DuplicateEntry(objTreeNode.Text);
                m_objEntryManager.device_Duplicate = duplicateEntry;
                // When several entries share a logical name, the last shown entry is passed along
                // so that the lookup can pick the right one. If that lookup fails, the code falls
                // back to a lookup by name alone.
                if (duplicateEntry)
                {
                    // m_objLastSelectedEntry still holds the previous entry at this point, because
                    // it is only replaced further down.
                    objEntry = m_objEntryManager.GetEntry(strLDName, null, m_objLastSelectedEntry);
                }
                else
                {
                    objEntry = m_objEntryManager.GetEntry(strLDName);
                }
                if (objEntry == null)
                {
                    objEntry = m_objEntryManager.GetEntry(strLDName);
                }
                // Without a reload, a lookup that found the entry already shown stops here, so
                // repeated selection events do not rebuild the panel.
                if (!bReload)
                {
                    if (m_objLastSelectedEntry != null && m_objLastSelectedEntry == objEntry)
                    {
                        return;
                    }
                }
                // From here on, the panel below is built for this entry.
                m_objLastSelectedEntry = objEntry;
            }
            // The old controls are disposed and the old panel is unloaded before a new panel is
            // built, so two panels never share the composite.
            ClearEditComposite();
            ResetEditPanel();
            m_objEditEntryPanel = new EditEntryPanel();
            // The new panel fills the composite with the controls for the chosen entry.
            m_objEditEntryPanel.Display(m_objEditComposite, m_objLastSelectedEntry);
            // A fresh selection always opens read-only. A reload keeps the Modify state so that a
            // locale change does not drop the user out of edit mode.
            if (!bReload)
            {
                SetModifiable(false);
            }
            else
            {
                if (m_objMenuItemModify.Checked)
                {
                    if (m_objEditEntryPanel.ReadOnly)
                    {
                        SetReadOnly(false);
                    }
                }
            }
        }

        private void ClearEditComposite()
        {
            // Disposing a control removes it from its parent's Controls collection, which shifts
            // the later indexes. Walking from the end keeps each index valid, where a forward loop
            // would skip every other control.
            for (int i = m_objEditComposite.Controls.Count - 1; i >= 0; i--)
            {
                m_objEditComposite.Controls[i].Dispose();
            }
        }

        /// <summary>
        /// Shrinks the tree by the shortfall so that the edit panel gets its minimum width. For
        /// example, with MinWidth 400 and a width of 350, the split moves 50 to the left.
        /// </summary>
        internal void ResizeToFit()
        {
            // Without a panel there is no minimum width to keep.
            if (m_objEditEntryPanel == null)
            {
                return;
            }
            // Setting MinExtra also stops later splitter drags from squeezing the edit side below
            // the panel's minimum.
            m_objSplitter.MinExtra = m_objEditEntryPanel.MinWidth;
            int editCompositeWidth = m_objEditComposite.Size.Width;
            if (editCompositeWidth < m_objSplitter.MinExtra)
            {
                if (Size.Width >= 0)
                {
                    m_objSplitter.SplitPosition = m_objSplitter.SplitPosition
                         - (m_objSplitter.MinExtra - editCompositeWidth);
                    // The panel is laid out again because moving the split changed its width.
                    m_objEditEntryPanel.Layout();
                }
            }

        }

        internal void ResetEditPanel()
        {
            // A failed Unload is only logged; the reference is cleared either way, so the next
            // Display always builds a fresh panel.
            if (m_objEditEntryPanel != null)
            {
                try
                {
                    m_objEditEntryPanel.Unload();
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
            m_objEditEntryPanel = null;
        }

        internal virtual void EntryModified()
        {
            // Any change to the entries goes through here; it enables Save and marks the state as
            // unsaved.
            EnableSave(true);
        }

        internal virtual void SetReadOnly(bool bReadOnly)
        {
            // Without a panel the request is ignored, so the read-only state only exists on a
            // shown panel.
            if (m_objEditEntryPanel != null)
            {
                m_objEditEntryPanel.ReadOnly = bReadOnly;
            }
        }
        private void CustomInitialize()
        {
            // The window icon is loaded through the shared image helper.
            Icon = m_objImageHelper.GetIcon("pos.ico");
            // The handlers are attached before Size and Location are set, so the two assignments
            // below already fire FormSizeChanged and FormLocationChanged, which write the bounds
            // back to the preferences.
            AddHandlers();
            // FormSize returns the stored size, or the fallback constants when it cannot be read.
            Size = FormSize;
            // FormLocation returns the stored position or a centred one, and it may also maximize
            // the window.
            Location = FormLocation;
            // The getter reads the stored "View.ToolBar" flag, and the setter applies it to the
            // toolbar and the menu check and stores it again. The same pattern on the next line
            // does this for the status bar.
            Toolbar = Toolbar;
            Statusbar = Statusbar;
            // The image list must exist before SetToolbarIcons assigns indexes into it.
            CreateToolbarImageList();
            SetToolbarIcons();
            CreateTreeImageList();
        }

        /// <summary>
        /// Only leaves can be deleted. When the last node goes, the panel is unloaded and all item
        /// actions are disabled.
        /// </summary>
        private void DeleteEntry()
        {
            // Folders cannot be deleted; with a folder selected, nothing happens.
            if (m_objUposEntryTree.LeafSelected)
            {
                try
                {
                    // Delete returns false when nothing was removed, and then Save and the buttons
                    // are left unchanged.
                    if (m_objUposEntryTree.Delete())
                    {
                        EnableSave(true);
                        // Top-level nodes remain, so Delete stays available for the next leaf.
                        if (m_objTree.GetNodeCount(false) > 0)
                        {
                            EnableDelete(true);
                        }
                        else
                        {
                            // Removing the last node leaves no entry to show, so the panel is
                            // unloaded and its controls disposed, as ResetEditPanel plus
                            // ClearEditComposite would do.
                            if (m_objEditEntryPanel != null)
                            {
                                try
                                {
                                    m_objEditEntryPanel.Unload();
                                }
                                catch (SetupPOSException e)
                                {
                                    Log.Error(e);
                                }
                            }
                            m_objEditEntryPanel = null;
                            ClearEditComposite();
                            // Copy, Delete and Modify are turned off together, because no node
                            // remains for them to act on.
                            EnableCopy(false);
                            EnableDelete(false);
                            EnableModify(false);
                        }
                    }
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        protected override void Dispose(bool bDisposing)
        {
            // Forwards to the base form. The Disposed event, handled by FormDisposed, then
            // releases the shared helpers.
            base.Dispose(bDisposing);
        }

        protected override void OnMenuComplete(System.EventArgs objEventArgs)
        {
            // Clears the hint that the Select handlers left while the menu was open.
            StatusBarText = "";
            base.OnMenuComplete(objEventArgs);
        }


        /// <summary>
        /// Builds every menu, toolbar button, the tree, the splitter and the edit composite. The
        /// controls are added Fill composite first and status bar last. Windows Forms docks
        /// controls in reverse order of addition, so the status bar and toolbar take the edges
        /// first, then the tree and splitter dock left, and the composite fills the rest. It also
        /// hooks the tree's KeyDown, the right-click menu's Popup, the splitter's SplitterMoving
        /// and the form's Closing events, and reads the minimum form size from the preferences.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.MainMenu mainMenu = new System.Windows.Forms.MainMenu();
            m_objMenuItemFile = new System.Windows.Forms.MenuItem();
            m_objMenuItemSave = new System.Windows.Forms.MenuItem();
            m_objMenuItemRestore = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem menuSeparator = new System.Windows.Forms.MenuItem();
            m_objMenuItemImport = new System.Windows.Forms.MenuItem();
            m_objMenuItemExport = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem menuItemSeparator = new System.Windows.Forms.MenuItem();
            m_objMenuItemExit = new System.Windows.Forms.MenuItem();
            m_objMenuItemEdit = new System.Windows.Forms.MenuItem();
            m_objMenuItemCopy = new System.Windows.Forms.MenuItem();
            m_objMenuItemPaste = new System.Windows.Forms.MenuItem();
            m_objMenuItemDelete = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem itemSeparator = new System.Windows.Forms.MenuItem();
            m_objMenuItemAdd = new System.Windows.Forms.MenuItem();
            m_objMenuItemModify = new System.Windows.Forms.MenuItem();
            m_objMenuItemView = new System.Windows.Forms.MenuItem();
            m_objMenuItemToolbar = new System.Windows.Forms.MenuItem();
            m_objMenuItemStatusbar = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem itemSeparrator = new System.Windows.Forms.MenuItem();
            m_objMenuLDNView = new System.Windows.Forms.MenuItem();
            m_objMenuMIVOLIXView = new System.Windows.Forms.MenuItem();
            m_objMenuConnView = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem itemSeparator1 = new System.Windows.Forms.MenuItem();
            m_objMenuItemAutoExp = new System.Windows.Forms.MenuItem();
            m_objMenuItemTools = new System.Windows.Forms.MenuItem();
            m_objMenuItemServiceSetting = new System.Windows.Forms.MenuItem();
            m_objMenuItemPreferences = new System.Windows.Forms.MenuItem();
            m_objMenuItemHelp = new System.Windows.Forms.MenuItem();
            m_objMenuItemAbout = new System.Windows.Forms.MenuItem();
            m_objStatusBarLabel = new System.Windows.Forms.StatusBar();
            m_objToolBar = new System.Windows.Forms.ToolBar();
            m_objToolItemSave = new System.Windows.Forms.ToolBarButton();
            System.Windows.Forms.ToolBarButton itemBreak = new System.Windows.Forms.ToolBarButton();
            m_objToolItemCopy = new System.Windows.Forms.ToolBarButton();
            m_objToolItemPaste = new System.Windows.Forms.ToolBarButton();
            m_objToolItemDelete = new System.Windows.Forms.ToolBarButton();
            m_objToolItemAdd = new System.Windows.Forms.ToolBarButton();
            m_objToolItemModify = new System.Windows.Forms.ToolBarButton();
            m_objToolItemView = new System.Windows.Forms.ToolBarButton();
            System.Windows.Forms.ContextMenu toolbarThemeMenu = new System.Windows.Forms.ContextMenu();
            m_objToolbarLDNView = new System.Windows.Forms.MenuItem();
            m_objToolbarMIVOLIXView = new System.Windows.Forms.MenuItem();
            m_objToolbarConnView = new System.Windows.Forms.MenuItem();
            m_objToolItemServiceSetting = new System.Windows.Forms.ToolBarButton();
            m_objToolItemPreferences = new System.Windows.Forms.ToolBarButton();
            m_objTree = new System.Windows.Forms.TreeView();
            System.Windows.Forms.ContextMenu rightMenu = new System.Windows.Forms.ContextMenu();
            m_objRightMenuCopy = new System.Windows.Forms.MenuItem();
            m_objRightMenuPaste = new System.Windows.Forms.MenuItem();
            m_objRightMenuDelete = new System.Windows.Forms.MenuItem();
            System.Windows.Forms.MenuItem menuItem1 = new System.Windows.Forms.MenuItem();
            m_objRightMenuAdd = new System.Windows.Forms.MenuItem();
            m_objRightMenuModify = new System.Windows.Forms.MenuItem();
            m_objSplitter = new System.Windows.Forms.Splitter();
            m_objEditComposite = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemFile,
                m_objMenuItemEdit,
                m_objMenuItemView,
                m_objMenuItemTools,
                m_objMenuItemHelp});
            // 
            // m_objMenuItemFile
            // 
            m_objMenuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemSave,
                m_objMenuItemRestore,
                menuSeparator,
                m_objMenuItemImport,
                m_objMenuItemExport,
                menuItemSeparator,
                m_objMenuItemExit});
            // 
            // m_objMenuItemSave
            // 
            m_objMenuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            m_objMenuItemSave.ShowShortcut = true;
            // 
            // menuSeparator
            // 
            menuSeparator.Text = SEPARATOR;
            // 
            // menuItemSeparator
            // 
            menuItemSeparator.Text = SEPARATOR;
            // 
            // m_objMenuItemEdit
            // 
            m_objMenuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemCopy,
                m_objMenuItemPaste,
                m_objMenuItemDelete,
                itemSeparator,
                m_objMenuItemAdd,
                m_objMenuItemModify});
            // 
            // itemSeparator
            // 
            itemSeparator.Text = SEPARATOR;
            // 
            // m_objMenuItemAdd
            // 
            m_objMenuItemAdd.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            m_objMenuItemAdd.ShowShortcut = true;
            // 
            // m_objMenuItemModify
            // 
            m_objMenuItemModify.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            m_objMenuItemModify.ShowShortcut = true;
            // 
            // m_objMenuItemAutoExp
            // 
            m_objMenuItemAutoExp.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            m_objMenuItemAutoExp.ShowShortcut = true;
            // 
            // m_objMenuItemView
            // 
            m_objMenuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemToolbar,
                m_objMenuItemStatusbar,
                itemSeparrator,
                m_objMenuLDNView,
                m_objMenuMIVOLIXView,
                m_objMenuConnView,
                itemSeparator1,
                m_objMenuItemAutoExp});
            // 
            // itemSeparrator
            // 
            itemSeparrator.Text = SEPARATOR;
            // 
            // m_objMenuLDNView
            // 
            m_objMenuLDNView.RadioCheck = true;
            // 
            // m_objMenuMIVOLIXView
            // 
            m_objMenuMIVOLIXView.RadioCheck = true;
            // 
            // m_objMenuConnView
            // 
            m_objMenuConnView.RadioCheck = true;
            // 
            // itemSeparator1
            // 
            itemSeparator1.Text = SEPARATOR;
            // 
            // m_objMenuItemTools
            // 
            m_objMenuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemServiceSetting,
                m_objMenuItemPreferences});
            // 
            // m_objMenuItemHelp
            // 
            m_objMenuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objMenuItemAbout});
            // 
            // m_objToolBar
            // 
            m_objToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            m_objToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                m_objToolItemSave,
                itemBreak,
                m_objToolItemCopy,
                m_objToolItemPaste,
                m_objToolItemDelete,
                itemBreak,
                m_objToolItemAdd,
                m_objToolItemModify,
                itemBreak,
                m_objToolItemView,
                m_objToolItemServiceSetting,
                m_objToolItemPreferences});
            m_objToolBar.Cursor = System.Windows.Forms.Cursors.Default;
            m_objToolBar.Divider = false;
            itemBreak.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            m_objToolItemModify.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            m_objToolItemView.DropDownMenu = toolbarThemeMenu;
            m_objToolItemView.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            // 
            // toolbarThemeMenu
            // 
            toolbarThemeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objToolbarLDNView,
                m_objToolbarMIVOLIXView,
                m_objToolbarConnView});
            // 
            // m_objToolbarLDNView
            // 
            m_objToolbarLDNView.RadioCheck = true;
            // 
            // m_objToolbarMIVOLIXView
            // 
            m_objToolbarMIVOLIXView.RadioCheck = true;
            // 
            // m_objToolbarConnView
            // 
            m_objToolbarConnView.RadioCheck = true;
            // 
            // m_objTree
            // 
            m_objTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            m_objTree.Dock = System.Windows.Forms.DockStyle.Left;
            m_objTree.HideSelection = false;
            m_objTree.KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);
            // 
            // menuItem1
            // 
            menuItem1.Text = SEPARATOR;
            // 
            // rightMenu
            // 
            rightMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                m_objRightMenuCopy,
                m_objRightMenuPaste,
                m_objRightMenuDelete,
                menuItem1,
                m_objRightMenuAdd,
                m_objRightMenuModify});
            rightMenu.Popup += new System.EventHandler(RightMenu_Popup);
            // 
            // m_objSplitter
            // 
            m_objSplitter.Dock = System.Windows.Forms.DockStyle.Left;
            m_objSplitter.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(SplitterMoving);
            // 
            // m_objEditComposite
            // 
            m_objEditComposite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            m_objEditComposite.AutoScroll = false;
            m_objEditComposite.Dock = System.Windows.Forms.DockStyle.Fill;
            m_objEditComposite.Resize += new System.EventHandler(EditPanel_Resized);
            // 
            // SetupPOS
            // 
            this.Resize += new System.EventHandler(MainFrame_Resized);
            this.AutoScroll = false;
            this.ContextMenu = rightMenu;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Controls.Add(m_objEditComposite);
            this.Controls.Add(m_objSplitter);
            this.Controls.Add(m_objTree);
            this.Controls.Add(m_objToolBar);
            this.Controls.Add(m_objStatusBarLabel);
            Menu = mainMenu;
            this.MinimumSize = new System.Drawing.Size(m_objSetupPOSProps.GetInt("Size.Width.Min"),
						m_objSetupPOSProps.GetInt("Size.Height.Min"));
            Closing += new System.ComponentModel.CancelEventHandler(SetupPOSClosing);
            this.ResumeLayout(false);     
        }

        /// <summary>
        /// Builds a new image list each time it is called, so UpdateIcons can call it again after
        /// the icon preferences change. Any failure is only logged, and the toolbar may then keep a
        /// partly filled list.
        /// </summary>
        private void CreateToolbarImageList()
        {
            try
            {
                // The new list replaces the toolbar's old one at once, before any image is added.
                ImageList imageList = new ImageList();
                m_objToolBar.ImageList = imageList;
                ImageList.ImageCollection imageCollection = imageList.Images;
                imageCollection.Clear();
                bool bIsSmall = true;
                try
                {
                    // Small icons stay on when the "Config.SmallIcons" preference cannot be read.
                    bIsSmall = m_objSetupPOSProps.GetBoolean("Config.SmallIcons");
                }
                catch (SetupPOSException e)
                {
                    Log.Warn(e);
                }

                // ImageSize is set before any image is added, so each image is stored at the
                // chosen size, 16 or 32 pixels square.
                if (bIsSmall)
                {
                    imageList.ImageSize = new Size(16, 16);
                }
                else
                {
                    imageList.ImageSize = new Size(32, 32);
                }
                // The nine images go in at indexes 0 to 8 in this order, which is the order
                // SetToolbarIcons relies on.
                Image image = m_objImageHelper.GetImage("save.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("copy.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("paste.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("delete.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("add.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("modify.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("sort.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("service_settings.png");
                imageCollection.Add(image);
                image = m_objImageHelper.GetImage("preferences.png");
                imageCollection.Add(image);
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
            }
        }

        /// <summary>
        /// These indexes must follow the order in which CreateToolbarImageList adds its images.
        /// </summary>
        private void SetToolbarIcons()
        {
            // Save uses image 0; each later button uses the next index, up to 8 for Preferences.
            m_objToolItemSave.ImageIndex = 0;
            m_objToolItemCopy.ImageIndex = 1;
            m_objToolItemPaste.ImageIndex = 2;
            m_objToolItemDelete.ImageIndex = 3;
            m_objToolItemAdd.ImageIndex = 4;
            m_objToolItemModify.ImageIndex = 5;
            m_objToolItemView.ImageIndex = 6;
            m_objToolItemServiceSetting.ImageIndex = 7;
            m_objToolItemPreferences.ImageIndex = 8;
        }

        /// <summary>
        /// The order of these images fixes the ImageIndex that the tree code uses, so new icons
        /// must be added at the end.
        /// </summary>
        private void CreateTreeImageList()
        {
            // Built once from CustomInitialize. UpdateIcons does not rebuild this list, only the
            // toolbar's.
            ImageList imageList = new ImageList();
            // White pixels in the tree images are drawn transparent.
            imageList.TransparentColor = Color.White;
            m_objTree.ImageList = imageList;
            ImageList.ImageCollection ImageCollection = imageList.Images;
            ImageCollection.Clear();
            imageList.ImageSize = new Size(16, 16);
            // The row height matches the 16-pixel icons so that rows and images line up.
            m_objTree.ItemHeight = 16;
            
            // pos.png takes index 0 and ldn.png index 1; each later image takes the next index in
            // turn.
            Image image = m_objImageHelper.GetImage("pos.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("ldn.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("None.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("PosPrinter.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("LineDisplay.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Micr.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("CheckScanner.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("CashDrawer.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Scanner.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("port.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Serial.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Parallel.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("USB.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("WiredNetwork.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("WirelessNetwork.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Keyboard.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("BumpBar.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("CashChanger.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("POSKeyboard.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("CoinDispenser.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("FiscalPrinter.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("HardTotals.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Keylock.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Msr.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("PinPad.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("RemoteOrderDisplay.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Scale.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("SignatureCapture.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("ToneIndicator.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("Cat.png");
            ImageCollection.Add(image);
            image = m_objImageHelper.GetImage("ElectronicJournal.png");
            ImageCollection.Add(image);
        }


        /// <summary>
        /// Write-only. A null value is logged and ignored, so callers clear the bar by passing an
        /// empty string.
        /// </summary>
        internal virtual string StatusBarText
        {
            set
            {
                if (value == null)
                {
                    Log.Warn("StatusBarText == null");
                    return;
                }
                m_objStatusBarLabel.Text = value;
            }
        }

        /// <summary> This method assigns the m_objTree object 
        /// to a treeView object
        /// </summary>
        internal virtual TreeView Tree
        {
            // Only the field is replaced. m_objUposEntryTree keeps wrapping the TreeView it was
            // given in CreateComponents.
            set
            {
                m_objTree = value;
            }
        }


        /// <summary> This returns the appropriate parameter for the status bar</summary>
        protected internal virtual bool Statusbar
        {
            get
            {
                // The status bar stays visible when the preference cannot be read.
                bool bStatusbar = true;
                try
                {
                    bStatusbar = m_objSetupPOSProps.GetBoolean("View.StatusBar");
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
                return bStatusbar;
            }
            set
            {
                try
                {
                    // The preference is written first. If writing throws, the visibility and the
                    // menu check are left unchanged.
                    m_objSetupPOSProps.SetBoolean("View.StatusBar", value);
                    m_objStatusBarLabel.Visible = value;
                    m_objMenuItemStatusbar.Checked = value;
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// The stored tree width. CreateComponents, MainFrame_Resized and SplitterMoving read it
        /// and write it through this property.
        /// </summary>
        private int SplitterLocation
        {
            get
            {
                int nSplitPosition = SPLITTER_DEFAULT_POS;
                try
                {
                    // A failed read leaves the default of 30 and logs the error.
                    nSplitPosition = m_objSetupPOSProps.GetInt("Position.Tree");
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
                return nSplitPosition;
            }
            set
            {
                try
                {
                    // A failed write is logged, and the stored value stays as it was.
                    m_objSetupPOSProps.SetInt("Position.Tree", value);
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        private System.Drawing.Size FormSize
        {
            get
            {
                // If the width is read but the height read throws, the stored width is kept with
                // the fallback height. For example, a stored width of 800 with a missing height
                // gives 800 x 480.
                int nWidth = SETUPPOS_MIN_WIDTH;
                int nHeight = SETUPPOS_MIN_HEIGHT;
                try
                {
                    nWidth = m_objSetupPOSProps.GetInt("Size.Width");
                    nHeight = m_objSetupPOSProps.GetInt("Size.Height");
                }
                catch (SetupPOSException e)
                {
                    Log.Debug(e);
                }
                return new System.Drawing.Size(nWidth, nHeight);
            }
        }

        private System.Drawing.Point FormLocation
        {
            get
            {
                // If a read throws, the values read so far are kept and the rest stay at these
                // starting values. For example, with nothing readable the point is (640, 480), and
                // with only x = 100 readable it is (100, 480).
                int nPropertyLocationX = SETUPPOS_MIN_WIDTH;
                int nPropertyLocationY = SETUPPOS_MIN_HEIGHT;
                bool bMaximize = false;

                // The size is read here only for centring in the else branch below.
                System.Drawing.Size fsize = FormSize;
                try
                {
                    nPropertyLocationX = m_objSetupPOSProps.GetInt("Position.x");
                    nPropertyLocationY = m_objSetupPOSProps.GetInt("Position.y");
                    bMaximize = m_objSetupPOSProps.GetBoolean("WindowState.Maximized");
                }
                catch (SetupPOSException e)
                {
                    Log.Debug(e);
                }
                // A stored position of -1 means none was saved, and the window is centred on the
                // primary monitor. For example, an 800-wide form on a 1920 monitor gets x = 960 -
                // 400 = 560.
                if (nPropertyLocationX != -1 && nPropertyLocationY != -1)
                {
                    if (bMaximize)
                    {
                        // This getter has a side effect: it maximizes the window when a position
                        // was stored as maximized.
                        WindowState = FormWindowState.Maximized;
                    }
                    return new System.Drawing.Point(nPropertyLocationX, nPropertyLocationY);
                }
                else
                {
                    int nDesktopWidth, nDesktopHeight;
                    System.Drawing.Size dsize = SystemInformation.PrimaryMonitorSize;
                    nDesktopWidth = dsize.Width;
                    nDesktopHeight = SystemInformation.PrimaryMonitorSize.Height;
                    return new System.Drawing.Point(nDesktopWidth / 2 - fsize.Width / 2,
                                    nDesktopHeight / 2 - fsize.Height / 2);
                }
            }
            set
            {
                try
                {
                    // Only the normal state stores a position, so reopening a maximized window
                    // restores the last normal bounds.
                    if (WindowState != FormWindowState.Maximized
                          && WindowState != FormWindowState.Minimized)
                    {
                        // Position is stored only in the normal state, which keeps the bounds of
                        // the last normal window.
                        m_objSetupPOSProps.SetInt("Position.x", value.X);
                        m_objSetupPOSProps.SetInt("Position.y", value.Y);
                        m_objSetupPOSProps.SetBoolean("WindowState.Maximized", false);
                    }
                    else if (WindowState == FormWindowState.Maximized)
                    {
                        m_objSetupPOSProps.SetBoolean("WindowState.Maximized", true);
                    }
                }
                catch (SetupPOSException e)
                {
                    Log.Warn(e);
                }
            }
        }

        private bool Toolbar
        {
            get
            {
                // The toolbar stays visible when the preference cannot be read.
                bool bToolbar = true;
                try
                {
                    bToolbar = m_objSetupPOSProps.GetBoolean("View.ToolBar");
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
                return bToolbar;
            }
            set
            {
                m_objToolBar.Visible = value;
                try
                {
                    m_objSetupPOSProps.SetBoolean("View.ToolBar", value);
                    // Visibility is set before the try as well, so the toolbar follows the request
                    // even if storing the preference fails.
                    m_objToolBar.Visible = value;
                    m_objMenuItemToolbar.Checked = value;
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        internal virtual EntryManager EntryManager
        {
            get
            {
                // Null until CreateComponents has run.
                return m_objEntryManager;
            }
        }

        internal virtual UposEntryTree UposEntryTree
        {
            get
            {
                // Null until CreateComponents has run.
                return m_objUposEntryTree;
            }
        }

        private void Show(string strViewOption)
        {
            try
            {
                // Each known option stores itself and checks exactly one pair of sort items. An
                // unknown string matches no case and only rebuilds the tree.
                switch (strViewOption)
                {
                    case "Alphabetic":
                        {
                            m_objSetupPOSProps.SetString("View.Option", "Alphabetic");
                            m_objToolbarLDNView.Checked = true;
                            m_objMenuLDNView.Checked = true;
                            m_objToolbarMIVOLIXView.Checked = false;
                            m_objMenuMIVOLIXView.Checked = false;
                            m_objToolbarConnView.Checked = false;
                            m_objMenuConnView.Checked = false;
                            break;
                        }
                    case "DevCat":
                        {
                            m_objSetupPOSProps.SetString("View.Option", "DevCat");
                            m_objToolbarLDNView.Checked = false;
                            m_objMenuLDNView.Checked = false;
                            m_objToolbarMIVOLIXView.Checked = true;
                            m_objMenuMIVOLIXView.Checked = true;
                            m_objToolbarConnView.Checked = false;
                            m_objMenuConnView.Checked = false;
                            break;
                        }
                    case "Connection":
                        {
                            m_objSetupPOSProps.SetString("View.Option", "Connection");
                            m_objToolbarLDNView.Checked = false;
                            m_objMenuLDNView.Checked = false;
                            m_objToolbarMIVOLIXView.Checked = false;
                            m_objMenuMIVOLIXView.Checked = false;
                            m_objToolbarConnView.Checked = true;
                            m_objMenuConnView.Checked = true;
                            break;
                        }
                }
                // The tree is rebuilt after the option is stored and the checks are updated.
                UpdateTree();
                // An empty view clears the edit panel and the last selection, so that nothing
                // stale stays on screen.
                if (m_objTree.Nodes.Count == 0)
                {
                    ResetEditPanel();
                    ClearEditComposite();
                    m_objLastSelectedEntry = null;
                }

            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        internal virtual void UpdateIcons()
        {
            try
            {
                // Layout is suspended while the toolbar's images are replaced, so the toolbar is
                // measured once at the end.
                SuspendLayout();
                // The helper reloads its images before the toolbar list is rebuilt from them.
                m_objImageHelper.Refresh();
                CreateToolbarImageList();
                SetToolbarIcons();
                ResumeLayout();
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        internal virtual void ShowToolItemText(bool bVisible)
        {
            // Layout is suspended while all nine captions change, so the toolbar is resized once
            // at the end.
            SuspendLayout();
            if (bVisible)
            {
                try
                {
                    // A 1x1 size and then a 0x0 size force the toolbar to remeasure its buttons
                    // after the text changes.
                    m_objToolBar.ButtonSize = new System.Drawing.Size(1, 1);
                    m_objToolItemSave.Text = m_objLocalize.GetString("SaveToolItem");
                    m_objToolItemCopy.Text = m_objLocalize.GetString("CopyToolItem");
                    m_objToolItemPaste.Text = m_objLocalize.GetString("PasteToolItem");
                    m_objToolItemDelete.Text = m_objLocalize.GetString("DeleteToolItem");
                    m_objToolItemAdd.Text = m_objLocalize.GetString("AddToolItem");
                    m_objToolItemModify.Text = m_objLocalize.GetString("ModifyToolItem");
                    m_objToolItemView.Text = m_objLocalize.GetString("ViewToolItem");
                    m_objToolItemServiceSetting.Text = m_objLocalize.GetString("ServiceSettingsToolItem");
                    m_objToolItemPreferences.Text = m_objLocalize.GetString("PreferencesToolItem");

                    m_objToolBar.ButtonSize = new System.Drawing.Size(0, 0);
                }
                catch (SetupPOSException e)
                {
                    Log.Warn(e);
                }
            }
            else
            {

                // Null captions leave the buttons showing icons only.
                m_objToolItemSave.Text = null;
                m_objToolItemCopy.Text = null;
                m_objToolItemPaste.Text = null;
                m_objToolItemDelete.Text = null;
                m_objToolItemAdd.Text = null;
                m_objToolItemModify.Text = null;
                m_objToolItemView.Text = null;
                m_objToolItemServiceSetting.Text = null;
                m_objToolItemPreferences.Text = null;
                // Reassigning the current size forces a relayout once the button text is removed.
                m_objToolBar.ButtonSize = new System.Drawing.Size(m_objToolBar.ButtonSize.Width, m_objToolBar.ButtonSize.Height);
            }
            ResumeLayout();
        }

        internal Entry LastSelectedEntry
        {
            get
            {
                // Other classes can read and set the entry that Display compares against, so they
                // control whether the next Display call rebuilds the panel.
                return m_objLastSelectedEntry;
            }
            set
            {
                m_objLastSelectedEntry = value;
            }
        }

        /// <summary>
        /// An empty tree turns off edit mode and the item buttons, so that no action can target a
        /// missing entry.
        /// </summary>
        internal virtual void UpdateTree()
        {
            try
            {
                // The wrapper rebuilds the visible tree from the entries.
                m_objUposEntryTree.UpdateTree();
                if (m_objTree.GetNodeCount(false) <= 0)
                {
                    // With no top-level nodes left, edit mode and the item buttons are turned off.
                    SetModifiable(false);
                    EnableButtons(false);
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        private void PasteEntry()
        {
            // Nothing has been copied yet, so there is nothing to paste.
            if (m_objEntrySelected == null)
            {
                Log.Warn("m_objEntrySelected == null");
                return;
            }

            // The clone has its logical name cleared so that the dialog forces a new, unique name.
            // If the dialog is cancelled, nothing is inserted.
            Entry objNewEntry = m_objEntrySelected.Clone();
            //clears device name for new device
            objNewEntry["LogicalName.Name"] = null;
            try
            {
                // The dialog returns true only when the user accepts a name for the clone.
                if (new ChangeLDNDialog().Display(objNewEntry))
                {
                    // The tree returns false when it did not insert the entry, and then Save and
                    // the buttons are left unchanged.
                    if (m_objUposEntryTree.PasteEntry(objNewEntry))
                    {
                        EnableSave(true);
                        // The tree now holds at least one leaf, so Copy and Delete are enabled.
                        EnableCopy(true);
                        EnableDelete(true);
                    }
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Restoring discards unsaved edits only after confirmation. The selection, tree path and
        /// panel are cleared before the tree is rebuilt, so that no stale entry is shown. Init runs
        /// even when the restore fails.
        /// </summary>
        private void Restore()
        {
            try
            {
                // The prompt appears only when there are unsaved changes; a saved state restores
                // without asking.
                if (!m_bIsSaved)
                {
                    string title = m_objLocalize.GetString("title");
                    string message = m_objLocalize.GetString("Restore_Verify");
                    DialogResult result = MessageBox.Show(message, title,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }
                try
                {
                    // The manager reloads its entries, and the selection state below is then
                    // cleared to match.
                    m_objEntryManager.Restore();
                    m_objLastSelectedEntry = null;
                    m_objUposEntryTree.CurrentTreePath = null;
                    ResetEditPanel();
                    m_objUposEntryTree.UpdateTree();
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
                // Init runs here, so the check marks are reset and Save is disabled, which marks
                // the restored state as saved.
                Init();
                StatusBarText = "";
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        private void Export()
        {
            try
            {
                // Saved so it can be put back after the dialog.
                string strOldDirectory = Directory.GetCurrentDirectory();
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Setting CheckFileExists to false lets the user type a new file name.
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.Title = m_objLocalize.GetString("ExportDialogTitle");
                // Only files ending in .xml are listed.
                saveFileDialog.Filter = "XML files (*.xml) | *.xml";
                
                DialogResult dialogResult = saveFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    // The file dialog can change the process working directory, so it is put back
                    // before any relative path is used.
                    Directory.SetCurrentDirectory(strOldDirectory);

                    string filename = saveFileDialog.FileName;
                    if (filename != null)
                    {
                        // The manager writes the entries to the chosen file.
                        this.EntryManager.Export(filename);
                    }
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Reconciles each service setting between the entries and the stored preferences. When the
        /// entries agree on a value, the preferences take it. When they disagree, the preference
        /// value is pushed back to every entry. The preferences are saved at the end, even if a
        /// section fails.
        /// </summary>
        internal void ValidateServiceSettings()
        {
            // Reused by every section below; each section reads its own value into it first.
            string correctValue;
            #region Statistics
            try
            {
                // Null means the entries disagree or there are no entries. Otherwise it is the
                // value all entries share.
                correctValue = GetCorrectValue("SupportStatistics");
                if (correctValue == null)
                {
                    // With no agreed value, the stored preference is pushed to every entry. For
                    // example, entries holding "1" and "0" with a stored 1 all become "1".
                    m_objEntryManager.SetGlobalProperty("SupportStatistics",
                        m_objSetupPOSProps.GetInt("SupportStatistics").ToString());
                }
                else
                {
                    try
                    {
                        // A shared value that is not a number makes int.Parse throw, and the catch
                        // then overwrites the entries with the stored preference.
                        m_objSetupPOSProps.SetInt("SupportStatistics", int.Parse(correctValue));
                    }
                    catch
                    {
                        m_objEntryManager.SetGlobalProperty("SupportStatistics",
                            m_objSetupPOSProps.GetInt("SupportStatistics").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message);
            }
            #endregion Statistics
            #region Trace
            // value and key are shared by both branches of the tracing section. value is stored as
            // the preference at its end.
            bool value;
            RegistryKey key=null;

            try
            {
                // Read from the entries first, then compared with the literals true and false
                // below.
                correctValue = GetCorrectValue("Upos.tracing");
                // The tracing setting is only written to the registry when every entry agrees on a
                // literal true or false, compared without regard to case. Any other case reads the
                // registry back and makes the entries agree with it.
                if (correctValue != null && ("true".ToLower() == correctValue.ToLower() ||
                        "false".ToLower() == correctValue.ToLower()))
                {
                    // Any casing of "true" gives true, for example "TRUE" or "True"; "false" in
                    // any casing gives false.
                    value = "true".ToLower() == correctValue.ToLower();        
                        
                    try
                    {
                        // The key path depends on whether the operating system is 64-bit. The key
                        // is opened writable because its value may be changed below.
                        if(ProcessBitness.Is64BitOperatingSystem())
                            // Registry path for 64 bit
                            key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\POSfor.NET\ControlAssemblies", true);
                        else
                            key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\POSfor.NET\ControlAssemblies", true);

                        // The value is read as a string and then EndsWith is called on it, so a
                        // missing key or value throws here; the catch below only logs a warning,
                        // and the registry is left as it was.
                        string val = (string)key.GetValue("Thermal1SOs");

                        // Tracing is stored as a "\trace" suffix on this registry value, so
                        // turning it on appends the suffix once and turning it off strips it. For
                        // example, "X" becomes "X\trace", and "X\trace" becomes "X" again.
                        if (value == true && !val.EndsWith("\\trace"))
                        {
                            key.SetValue("Thermal1SOs", val + @"\trace");
                        }
                        else if (value == false && val.EndsWith("\\trace"))
                        {
                            key.SetValue("Thermal1SOs", val.Substring(0, val.LastIndexOf("\\trace")));
                        }
                    }
                    catch (Exception de) 
                    {
                        Log.Warn(de.Message);
                    }
                    finally
                    {
                        // The key is closed on every path, including when the read or write threw.
                        if (key != null) key.Close();
                    }
                }
                else
                {
                    RegistryKey keyr=null;
                    try
                    {
                        if (ProcessBitness.Is64BitOperatingSystem())
                            // Registry path for 64 bit
                            keyr = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\POSfor.NET\ControlAssemblies");
                        else
                            keyr = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\POSfor.NET\ControlAssemblies");
                        // Mixed or unparseable entry values are settled from the registry suffix.
                        // If the key or value is missing, the stored preference is used instead.
                        value = ((string)keyr.GetValue("Thermal1SOs")).EndsWith("\\trace");
                    }
                    catch
                    {
                        value = m_objSetupPOSProps.GetBoolean("Upos.tracing");
                    }
                    finally
                    {
                        if (keyr != null) keyr.Close();
                    }
                    // Whatever value was settled on is written to every entry as the lowercase
                    // text "true" or "false", so the entries agree afterwards.
                    m_objEntryManager.SetGlobalProperty("Upos.tracing", (value == true) ? "true" : "false");
                }
                // Both branches end here, so the preference always matches the tracing value
                // chosen above, unless something before this threw.
                m_objSetupPOSProps.SetBoolean("Upos.tracing", value);
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message);
            }

            try
            {
                // The trace file is a plain string and needs no parse; an agreed value goes to the
                // preferences, and a disagreement pushes the preference to every entry.
                correctValue = GetCorrectValue("Upos.trace.file");
                if (correctValue == null)
                {
                    m_objEntryManager.SetGlobalProperty("Upos.trace.file", m_objSetupPOSProps.GetString("Upos.trace.file"));
                }
                else
                {
                    m_objSetupPOSProps.SetString("Upos.trace.file", correctValue);
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message);
            }

            try
            {
                // Same rule as the statistics section: an agreed numeric value goes to the
                // preferences, and a missing or non-numeric one is replaced by the stored
                // preference on every entry.
                correctValue = GetCorrectValue("Upos.trace.max.size");
                if (correctValue == null)
                {
                    m_objEntryManager.SetGlobalProperty("Upos.trace.max.size",
                        m_objSetupPOSProps.GetInt("Upos.trace.max.size").ToString());
                }
                else
                {
                    try
                    {
                        m_objSetupPOSProps.SetInt("Upos.trace.max.size", int.Parse(correctValue));
                    }
                    catch
                    {
                        m_objEntryManager.SetGlobalProperty("Upos.trace.max.size",
                            m_objSetupPOSProps.GetInt("Upos.trace.max.size").ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message);
            }
            #endregion Trace

            // Each section catches its own exceptions, so the preferences are saved even when one
            // section failed.
            m_objSetupPOSProps.Save();
        }

        /// <summary>
        /// Copies the reconciled service settings into a new entry so that it matches the global
        /// values.
        /// </summary>
        private void AddServiceSettingProperties(Entry objEntry)
        {
            // The preferences are reconciled and saved first, so the values copied below match the
            // global settings.
            ValidateServiceSettings();

            // The four service settings are written into the new entry as strings, the same forms
            // that SetGlobalProperty uses.
            objEntry["SupportStatistics"] =
                m_objSetupPOSProps.GetInt("SupportStatistics").ToString();

            objEntry["Upos.tracing"] =
                (m_objSetupPOSProps.GetBoolean("Upos.tracing") == true) ? "true" : "false";

            objEntry["Upos.trace.file"] =
                m_objSetupPOSProps.GetString("Upos.trace.file");

            objEntry["Upos.trace.max.size"] =
                m_objSetupPOSProps.GetInt("Upos.trace.max.size").ToString();
        }

        /// <summary>
        /// Besides the check itself, this rewrites service object names on every entry it scans, so
        /// calling it changes the entries.
        /// </summary>
        private bool NeedEPurasUpdate(Entry[] entries)
        {
            // Set once any entry has RP1EPurasSupport equal to "TRUE". The comparison is
            // case-sensitive, so "true" does not count.
            bool bEPuraPortUpdate = false;

            try
            {
                // A null or empty array returns false without scanning.
                if (entries != null && entries.Length > 0)
                {
                    // The loop never stops early, so ChangeHydraServiceObjectName runs on every
                    // entry even after the flag is set.
                    foreach (Entry entry in entries)
                    {
                        if ((entry["RP1EPurasSupport"] != null) && entry["RP1EPurasSupport"].Equals("TRUE"))
                        {
                            bEPuraPortUpdate = true;
                        }
                        // For compatibility with SetupPOS,ver 1.5:1.11:
                        ChangeHydraServiceObjectName(entry);

                    }
                }
            }
            catch (Exception)
            {
                Log.Error("NeedEPurasUpdate() function call failed");
            }
            return bEPuraPortUpdate;
        }

        /// <summary>
        /// Returns false only when a port update was needed and failed. The serial port settings of
        /// the open panel are flushed into its entry first, so that the update sees the latest
        /// edits.
        /// </summary>
        private bool ProcessEPurasUpdate()
        {
            bool bReturnStatus = true;

            // GetEntries is called here and again below, and the second call sees the names that
            // NeedEPurasUpdate just rewrote.
            if (NeedEPurasUpdate(m_objEntryManager.GetEntries()))
            {
                if (m_objEditEntryPanel != null)
                {
                    // To set port setting information to Entry Object
                    m_objEditEntryPanel.UpdateSerialPortSetting();
                }

                UposPortConfig objPortConfig = new UposPortConfig();
                // A failed port update shows a warning box and returns false, so Save skips
                // writing the entries.
                if (objPortConfig.EPurasPortUpdate(m_objEntryManager.GetEntries()) == false)
                {
                    bReturnStatus = false;
                    string title = m_objLocalize.GetString("title");
                    string message = m_objLocalize.GetString("EPuraUpdateFailed");
                    MessageBox.Show(message, title,
                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    Log.Error("EPurasPortUpdate failed");
                }
            }
            return bReturnStatus;
        }

        /// <summary>
        /// Service settings are reconciled and the port update is run before the entries are
        /// written. If the port update fails, nothing is written and the Save button stays enabled
        /// so the user can retry.
        /// </summary>
        private void Save()
        {
            bool bReturnStatus = true;

            try
            {
                // The service settings are reconciled first, so the entries written below carry
                // the agreed values.
                ValidateServiceSettings();
                bReturnStatus = ProcessEPurasUpdate();
                if (bReturnStatus == true)
                {
                    // The manager writes the entries; this runs only when the port update did not
                    // fail.
                    m_objEntryManager.Update();
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
                bReturnStatus = false;
            }
            // An exception inside the try clears bReturnStatus, so the Save button stays enabled
            // when the write may not have happened.
            if (bReturnStatus == true)
            {
                // Only a successful save disables Save and clears the dirty flag.
                EnableSave(false);
                StatusBarText = "";
            }
        }

        private void Import()
        {
            try
            {
                // Saved so it can be put back after the dialog.
                string strOldDirectory = Directory.GetCurrentDirectory();
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = m_objLocalize.GetString("ImportDialogTitle");
                openFileDialog.Filter = "XML files (*.xml) | *.xml";
                // Only one file can be chosen.
                openFileDialog.Multiselect = false;

                DialogResult dialogResult = openFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    Directory.SetCurrentDirectory(strOldDirectory);

                    string filename = openFileDialog.FileName;
                    if (filename != null)
                    {
                        // Peek reports problems without importing. Any problem asks for
                        // confirmation, and only Yes goes ahead.
                        SetupPOSException[] exceptions = m_objEntryManager.Peek(filename);

                        if (exceptions.Length > 0)
                        {
                            string title = m_objLocalize.GetString("title");
                            string message = m_objLocalize.GetString("Import_Verify");
                            DialogResult result = MessageBox.Show(message, title,
                                                MessageBoxButtons.YesNoCancel,
                                                MessageBoxIcon.Question);
                            // No, Cancel and closing the box all return without importing; only
                            // Yes goes on.
                            if (result != DialogResult.Yes)
                            {
                                if (result == DialogResult.No)
                                {
                                    return;
                                }
                                return;
                            }
                        }
                        // The last selection is cleared so that Display does not treat an entry
                        // from the old set as already shown.
                        m_objLastSelectedEntry=null;
                        // The manager loads the file; the tree is then rebuilt, and Save is
                        // enabled because the loaded entries have not been written yet.
                        m_objEntryManager.Import(filename);
                        UpdateTree();
                        EnableSave(true);
                    }
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Returns false only if the user cancels the save prompt. Otherwise it unloads the panel,
        /// releases the tree, saves the preferences and stops the log. If the Save inside fails,
        /// the app still exits.
        /// </summary>
        protected internal virtual bool ExitSetupPOS()
        {
            // The prompt appears only when there are unsaved changes.
            if (!m_bIsSaved)
            {
                try
                {
                    string title = m_objLocalize.GetString("title");
                    string message = m_objLocalize.GetString("DoYouWantToSaveYourChanges");
                    DialogResult result = MessageBox.Show(message, title,
                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // If Save fails, the dirty flag stays set, but the exit steps below still
                        // run.
                        Save();
                    }
                    else if (result == DialogResult.No)
                    {
                        // No discards the changes, so the state is marked saved without writing.
                        m_bIsSaved = true;
                    }
                    else
                    {
                        // Cancel, or closing the box, stops the exit, and SetupPOSClosing then
                        // cancels the form close.
                        return false;
                    }
                }
                catch (SetupPOSException e)
                {
                    Log.Warn(e);
                }
            }

            if (m_objEditEntryPanel != null)
            {
                try
                {
                    m_objEditEntryPanel.Unload();
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
            if (m_objUposEntryTree != null)
            {
                // The tree wrapper may be null if CreateComponents never ran.
                m_objUposEntryTree.ReleaseResources();
            }
            // Stores the window bounds, view options and service settings collected during the
            // session.
            m_objSetupPOSProps.Save();

            // SetupPOSClosing calls this during closing, so this guard keeps the form from being
            // disposed twice.
            if (!Disposing)
            {
                base.Dispose();
            }
            Log.Trace("SetupPOS session ended.");

            // The log is stopped last, after the session-end trace line.
            Log.Stop();
            return true;
        }

        private void AddEntry()
        {
            try
            {
                // An empty entry that the dialog fills in; it is discarded when the dialog is
                // cancelled.
                Entry objEntry = new Entry();
                if (new AddEntryDialog().Display(objEntry))
                {
                    // The service settings are added before the name rule runs, so the entry
                    // matches the global values when the rule reads it.
                    AddServiceSettingProperties(objEntry);
                    ChangeHydraServiceObjectName(objEntry);
                    
                    // The entry goes to the manager first and then into the visible tree, and the
                    // state is marked unsaved.
                    this.EntryManager.AddEntry(objEntry);
                    UposEntryTree.Insert(objEntry);
                    EntryModified();
                }
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Returns the single value shared by all entries for this global property. It returns null
        /// when the entries disagree, and also when there are no entries at all. For example,
        /// ["1","1"] gives "1" and ["1","0"] gives null.
        /// </summary>
        internal string GetCorrectValue(string strProperty)
        {
            // The property's values as an array; an empty array leaves strOld null.
            string[] values = this.EntryManager.GetGlobalProperty(strProperty);
            string strOld = null;

            if (values.Length > 0)
            {
                strOld = values[0];
                // The first value is compared with itself too, which always matches; any later
                // value that differs ends the loop with null.
                foreach (string strValue in values)
                {
                    // The != here compares strings by value, because the operator is overloaded
                    // for string.
                    if (strOld != strValue)
                    {
                        return null;
                    }
                }
            }
            return strOld;
        }



        private void CopyEntry()
        {
            // Folders cannot be copied; with a folder selected, nothing happens.
            if (m_objUposEntryTree.LeafSelected)
            {
                
                Entry selectedEntry = this.EntryManager.GetEntry(m_objTree.SelectedNode.Text);
                // An entry that is no longer found makes this throw a NullReferenceException,
                // which the catch below does not handle.
                if (!selectedEntry.IsSupportedDevice)
                {
                    return;
                }
                
                try
                {
                    // The wrapper returns the entry to keep as the copy buffer, which PasteEntry
                    // clones later.
                    m_objEntrySelected = m_objUposEntryTree.Copy();
                    // Paste can be enabled now, because the buffer is set.
                    EnablePaste(true);
                }
                catch (SetupPOSException e)
                {
                    Log.Error(e);
                }
            }
        }

        private void ExpandTree(bool bExpand)
        {
            try
            {
                // The flag is stored first; if storing it throws, the tree is not expanded or
                // collapsed.
                m_objSetupPOSProps.SetBoolean("View.AutoExpand", bExpand);
                m_objUposEntryTree.SetAutoExpand(bExpand, m_objTree.Nodes);
            }
            catch (SetupPOSException e)
            {
                Log.Error(e);
            }
        }

        private void FormLocationChanged(System.Object objSender, System.EventArgs objEventArgs)
        {
            // The setter stores the point only in the normal window state.
            FormLocation = new System.Drawing.Point(Location.X, Location.Y);
        }

        private void FormSizeChanged(System.Object objSender, System.EventArgs objEventArgs)
        {
            // Size is stored only in the normal state, so maximizing or minimizing keeps the last
            // normal size.
            if (WindowState != FormWindowState.Maximized
                  && WindowState != FormWindowState.Minimized)
            {
                try
                {
                    m_objSetupPOSProps.SetInt("Size.Width", Size.Width);
                    m_objSetupPOSProps.SetInt("Size.Height", Size.Height);
                }
                catch (SetupPOSException e)
                {
                    Log.Warn(e);
                }
            }
        }

        private void FormDisposed(System.Object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                // Releases the shared helpers when the form is disposed; the null-conditional
                // calls skip any that are null.
                m_objImageHelper?.Release();
                m_objSetupPOSProps?.Release();
                m_objLocalize?.Release();
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void SetupPOSClosing(System.Object objSender, System.ComponentModel.CancelEventArgs objEventArgs)
        {
            // ExitSetupPOS returns false when the user cancels the save prompt, and the close is
            // then cancelled.
            objEventArgs.Cancel = !ExitSetupPOS();
        }

        private void EditPanel_Resized(System.Object objSender, System.EventArgs objEventArgs)
        {
            // The panel is laid out again to fit the composite's new size; with no panel there is
            // nothing to lay out.
            if (m_objEditEntryPanel != null)
            {
                m_objEditEntryPanel.Layout();
            }
        }

        private void SplitterMoving(System.Object objSender, 
					System.Windows.Forms.SplitterEventArgs objEventArgs)
        {
            // Stores the splitter's SplitPosition as it is when the event fires, so the tree width
            // survives a restart.
            SplitterLocation = m_objSplitter.SplitPosition;
        }

        /// <summary>
        /// The stored split is restored, then moved so that neither pane falls below its minimum.
        /// For example, with MinExtra 300 and an edit width of 250, the split moves 50 to the left.
        /// </summary>
        private void MainFrame_Resized(System.Object objSender, System.EventArgs objEventArgs)
        {
            // Maximized and minimized windows keep the stored split unchanged.
            if (WindowState != FormWindowState.Maximized
                     && WindowState != FormWindowState.Minimized)
            {
                try
                {
                    // The stored split is applied first, and the checks below then measure the
                    // panes at that split.
                    m_objSplitter.SplitPosition = SplitterLocation;

                    int nFormWidth = Size.Width;
                    int nEditCompositeWidth = m_objEditComposite.Size.Width;
                    // For example, a form 800 wide with an edit pane of 500 and a splitter of 3
                    // gives a tree width of 297.
                    int nTreeWidth = nFormWidth - (nEditCompositeWidth + m_objSplitter.Width);
                    if (nEditCompositeWidth < m_objSplitter.MinExtra)
                    {
                        if (nFormWidth >= 0)
                        {
                            m_objSplitter.SplitPosition = m_objSplitter.SplitPosition
                                    - (m_objSplitter.MinExtra - nEditCompositeWidth);
                        }
                    }
                    else if (nTreeWidth < m_objSplitter.MinSize)
                    {
                        if (nFormWidth >= 0)
                        {
                            m_objSplitter.SplitPosition = m_objSplitter.SplitPosition
                                    + (m_objSplitter.MinSize - nTreeWidth);
                        }
                    }
                    // Only real split positions are stored. A value of -1 is not.
                    if (m_objSplitter.SplitPosition != -1)
                    {
                        SplitterLocation = m_objSplitter.SplitPosition;
                    }
                }
                catch (SetupPOSException e)
                {
                    Log.Debug(e);
                }
            }
        }

        private void ToolBarButtonClick(object objSender, ToolBarButtonClickEventArgs objEventArgs)
        {
            // Each button calls the same private action as the matching menu item.
            if (objEventArgs.Button.Equals(m_objToolItemSave))
            {
                Save();
            }
            else if (objEventArgs.Button.Equals(m_objToolItemCopy))
            {
                CopyEntry();
            }
            else if (objEventArgs.Button.Equals(m_objToolItemPaste))
            {
                PasteEntry();
            }
            else if (objEventArgs.Button.Equals(m_objToolItemDelete))
            {
                DeleteEntry();
            }
            else if (objEventArgs.Button.Equals(m_objToolItemAdd))
            {
                AddEntry();
            }
            else if (objEventArgs.Button.Equals(m_objToolItemModify))
            {
                // The toolbar's event arguments are passed on, but ModifyClicked does not use
                // them.
                ModifyClicked(objSender, objEventArgs);
            }
            else if (objEventArgs.Button.Equals(m_objToolItemServiceSetting))
            {
                // The dialog is modal and owned by this form.
                new ServiceSettingDialog().ShowDialog(this);
            }
            else if (objEventArgs.Button.Equals(m_objToolItemPreferences))
            {
                new PreferenceDialog().ShowDialog(this);
            }
        }

        private void AddHandlers()
        {
            // These three handlers store the form bounds as they change and release the shared
            // helpers on dispose.
            this.LocationChanged += new System.EventHandler(FormLocationChanged);
            this.SizeChanged += new System.EventHandler(FormSizeChanged);
            this.Disposed += new System.EventHandler(FormDisposed);

            m_objToolBar.ButtonClick += new ToolBarButtonClickEventHandler(ToolBarButtonClick);
            // With drop-down arrows off, the View button has no separate arrow, and a click on it
            // opens its menu.
            m_objToolBar.DropDownArrows = false;
            // Click handlers: each menu item runs the matching private action.
            m_objMenuItemSave.Click += new System.EventHandler(SaveClicked);
            m_objMenuItemRestore.Click += new System.EventHandler(RestoreClicked);
            m_objMenuItemImport.Click += new System.EventHandler(ImportClicked);
            m_objMenuItemExport.Click += new System.EventHandler(ExportClicked);
            m_objMenuItemExit.Click += new System.EventHandler(ExitClicked);
            m_objMenuItemCopy.Click += new System.EventHandler(CopyClicked);
            m_objMenuItemPaste.Click += new System.EventHandler(PasteClicked);
            m_objMenuItemDelete.Click += new System.EventHandler(DeleteClicked);
            m_objMenuItemAdd.Click += new System.EventHandler(AddClicked);
            m_objMenuItemModify.Click += new System.EventHandler(ModifyClicked);
            m_objMenuItemToolbar.Click += new System.EventHandler(ToolbarClicked);
            m_objMenuItemStatusbar.Click += new System.EventHandler(StatusbarClicked);
            m_objToolbarLDNView.Click += new System.EventHandler(SortLDNClicked);
            m_objToolbarMIVOLIXView.Click += new System.EventHandler(SortByMivolixClicked);
            m_objToolbarConnView.Click += new System.EventHandler(SortByConnClicked);
            m_objMenuLDNView.Click += new System.EventHandler(SortLDNClicked);
            m_objMenuMIVOLIXView.Click += new System.EventHandler(SortByMivolixClicked);
            m_objMenuConnView.Click += new System.EventHandler(SortByConnClicked);
            m_objMenuItemAutoExp.Click += new System.EventHandler(AutoExpandClicked);
            m_objMenuItemServiceSetting.Click += new System.EventHandler(ServiceSettingClicked);
            m_objMenuItemPreferences.Click += new System.EventHandler(PreferencesClicked);
            m_objMenuItemAbout.Click += new System.EventHandler(AboutClicked);

            // Select handlers: highlighting a menu item shows its localized hint in the status
            // bar.
            m_objMenuItemFile.Select += new System.EventHandler(FileSelected);
            m_objMenuItemSave.Select += new System.EventHandler(SaveSelected);
            m_objMenuItemRestore.Select += new System.EventHandler(RestoreSelected);
            m_objMenuItemImport.Select += new System.EventHandler(ImportSelected);
            m_objMenuItemExport.Select += new System.EventHandler(ExportSelected);
            m_objMenuItemExit.Select += new System.EventHandler(ExitSelected);
            m_objMenuItemEdit.Select += new System.EventHandler(EditSelected);
            m_objMenuItemCopy.Select += new System.EventHandler(CopySelected);
            m_objMenuItemPaste.Select += new System.EventHandler(PasteSelected);
            m_objMenuItemDelete.Select += new System.EventHandler(DeleteSelected);
            m_objMenuItemAdd.Select += new System.EventHandler(AddSelected);
            m_objMenuItemModify.Select += new System.EventHandler(ModifySelected);
            m_objMenuItemView.Select += new System.EventHandler(ViewSelected);
            m_objMenuItemToolbar.Select += new System.EventHandler(ToolbarSelected);
            m_objMenuItemStatusbar.Select += new System.EventHandler(StatusbarSelected);
            m_objToolbarLDNView.Select += new System.EventHandler(SortLDNSelected);
            m_objToolbarMIVOLIXView.Select += new System.EventHandler(SortByMivolixSelected);
            m_objToolbarConnView.Select += new System.EventHandler(SortByConnSelected);
            m_objMenuLDNView.Select += new System.EventHandler(SortLDNSelected);
            m_objMenuMIVOLIXView.Select += new System.EventHandler(SortByMivolixSelected);
            m_objMenuConnView.Select += new System.EventHandler(SortByConnSelected);
            m_objMenuItemAutoExp.Select += new System.EventHandler(AutoExpandSelected);
            m_objMenuItemTools.Select += new System.EventHandler(ToolsSelected);
            m_objMenuItemServiceSetting.Select += new System.EventHandler(ServiceSettingSelected);
            m_objMenuItemPreferences.Select += new System.EventHandler(PreferencesSelected);
            m_objMenuItemHelp.Select += new System.EventHandler(HelpSelected);
            m_objMenuItemAbout.Select += new System.EventHandler(AboutSelected);

            // The right-click items use the same Click and Select handlers as the Edit menu items.
            m_objRightMenuCopy.Click += new System.EventHandler(CopyClicked);
            m_objRightMenuPaste.Click += new System.EventHandler(PasteClicked);
            m_objRightMenuDelete.Click += new System.EventHandler(DeleteClicked);
            m_objRightMenuAdd.Click += new System.EventHandler(AddClicked);
            m_objRightMenuModify.Click += new System.EventHandler(ModifyClicked);

            m_objRightMenuCopy.Select += new System.EventHandler(CopySelected);
            m_objRightMenuPaste.Select += new System.EventHandler(PasteSelected);
            m_objRightMenuDelete.Select += new System.EventHandler(DeleteSelected);
            m_objRightMenuAdd.Select += new System.EventHandler(AddSelected);
            m_objRightMenuModify.Select += new System.EventHandler(ModifySelected);
        }

        private void SaveClicked(object objSender, System.EventArgs objEventArgs)
        {
            Save();
        }

        private void RestoreClicked(object objSender, System.EventArgs objEventArgs)
        {
            Restore();
        }

        private void ImportClicked(object objSender, System.EventArgs objEventArgs)
        {
            Import();
        }

        private void ExportClicked(object objSender, System.EventArgs objEventArgs)
        {
            Export();
        }

        private void ExitClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The application exits only when the exit steps finished; a cancelled save prompt
            // keeps it open.
            if (ExitSetupPOS())
            {
                System.Windows.Forms.Application.Exit();
            }
        }

        private void CopyClicked(object objSender, System.EventArgs objEventArgs)
        {
            // EnablePaste below has no effect if CopyEntry set no buffer.
            CopyEntry();
            // Enable paste
            EnablePaste(true);
        }

        private void PasteClicked(object objSender, System.EventArgs objEventArgs)
        {
            // With nothing copied, PasteEntry logs a warning and returns.
            PasteEntry();
        }

        private void DeleteClicked(object objSender, System.EventArgs objEventArgs)
        {
            DeleteEntry();
        }

        private void AddClicked(object objSender, System.EventArgs objEventArgs)
        {
            AddEntry();
        }

        /// <summary>
        /// Toggles edit mode. Turning it on for an ElectronicJournal entry offers to delete the
        /// existing .ejl and .ejm files for that service object and logical name. The dialog
        /// defaults to Cancel, because the deletion cannot be undone.
        /// </summary>
        private void ModifyClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The current check mark decides the direction: a checked item turns edit mode off and
            // makes the panel read-only, and an unchecked one does the reverse.
            if (m_objMenuItemModify.Checked)
            {
                SetModifiable(false);
                SetReadOnly(true);
            }
            else
            {
                SetModifiable(true);
                SetReadOnly(false);

            }
            // CurrentTreePath is assumed to be set. Turning edit mode off reapplies the service
            // object name rule to the entry that was just edited.
            Entry objEntry = this.EntryManager.GetEntry(m_objUposEntryTree.CurrentTreePath.LeafName);
            // After the toggle above, a checked item means edit mode was just turned on.
            if (m_objMenuItemModify.Checked)
            {
                try
                {
                    // The type must match "ElectronicJournal" exactly, including case.
                    string strType = objEntry["ServiceObject.Type"];
                    if (strType.Equals("ElectronicJournal"))
                    {
                        string strServiceObjectName = objEntry["ServiceObject.Name"];
                        string strLDN = objEntry["LogicalName.Name"];
                        string strEJDirectory = objEntry["EJDirectory"];
                        DirectoryInfo directory = new DirectoryInfo(strEJDirectory);
                        // A missing journal directory skips the file check silently. A null
                        // EJDirectory throws into the catch.
                        if (!directory.Exists)
                            return;
                        // For example, a service object "SO" and logical name "EJ1" give the
                        // prefix "SO_EJ1", which matches "SO_EJ1.ejl" and "SO_EJ10.ejl" alike.
                        string filename = strServiceObjectName + "_" + strLDN;
                        bool isEJFileExist = false;
                        // The file name is a prefix match on ServiceObjectName_LDN, so any file
                        // whose name starts with that prefix is included.
                        foreach (FileInfo fileInfo in directory.GetFiles(filename + "*.ejl"))
                        {
                            isEJFileExist = true;
                            break;
                        }
                        if (!isEJFileExist)
                        {
                            foreach (FileInfo fileInfo in directory.GetFiles(filename + "*.ejm"))
                            {
                                isEJFileExist = true;
                                break;
                            }
                        }

                        if (isEJFileExist)
                        {
                            string message = m_objLocalize.GetString("DoYouWantToDeleteEJFiles");
                            string title = m_objLocalize.GetString("title");
                            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
                            // Button2 makes Cancel the default choice, so pressing Enter keeps the
                            // files.
                            DialogResult result = MessageBox.Show(message, title, buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (result == DialogResult.OK)
                            {
                                // Every matching .ejl file is deleted and then every matching .ejm
                                // file.
                                foreach (FileInfo fileInfo in
                                        directory.GetFiles(filename + "*.ejl"))
                                {
                                    fileInfo.Delete();
                                }
                                foreach (FileInfo fileInfo in
                                        directory.GetFiles(filename + "*.ejm"))
                                {
                                    fileInfo.Delete();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }

            else
            {
                // When edit mode is turned off, the name rule is applied to the entry that was
                // just edited.
                ChangeHydraServiceObjectName(objEntry);
            }
        }

        /// <summary>
        /// Keeps the Modify menu check, the right-click check and the toolbar toggle in step. The
        /// panel's read-only state is set separately through SetReadOnly.
        /// </summary>
        internal void SetModifiable(bool bModifiable)
        {
            m_objMenuItemModify.Checked = bModifiable;
            m_objRightMenuModify.Checked = bModifiable;
            m_objToolItemModify.Pushed = bModifiable;
        }

        private void ToolbarClicked(object objSender, System.EventArgs objEventArgs)
        {
            // Flips the stored flag; the setter updates the toolbar, the check mark and the
            // preference.
            Toolbar = !Toolbar;
        }

        private void StatusbarClicked(object objSender, System.EventArgs objEventArgs)
        {
            // Flips the stored flag; the setter updates the status bar, the check mark and the
            // preference.
            Statusbar = !Statusbar;
        }

        private void SortLDNClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The menu hint is cleared after the view changes.
            Show("Alphabetic");
            StatusBarText = "";
        }

        private void SortByMivolixClicked(object objSender, System.EventArgs objEventArgs)
        {
            Show("DevCat");
            StatusBarText = "";
        }

        private void SortByConnClicked(object objSender, System.EventArgs objEventArgs)
        {
            Show("Connection");
            StatusBarText = "";
        }

        private void AutoExpandClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The check is flipped first, and its new value is then stored and applied to the
            // tree.
            m_objMenuItemAutoExp.Checked = !m_objMenuItemAutoExp.Checked;
            ExpandTree(m_objMenuItemAutoExp.Checked);
        }

        private void ServiceSettingClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The service settings dialog is modal and owned by this form.
            new ServiceSettingDialog().ShowDialog(this);
        }

        private void PreferencesClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The preferences dialog is modal and owned by this form.
            new PreferenceDialog().ShowDialog(this);
        }

        private void AboutClicked(object objSender, System.EventArgs objEventArgs)
        {
            // The about dialog is modal and owned by this form.
            new AboutDialog().ShowDialog(this);
        }

        private void FileSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                // If the hint key is missing, the warning is logged and the status bar keeps its
                // text. Every Select handler below follows this pattern with its own key.
                StatusBarText = m_objLocalize.GetString("FileMenuStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void EditSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("EditMenuStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ViewSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ViewMenuStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ToolsSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ToolsMenuStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void HelpSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("HelpMenuStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void SaveSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("SaveStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void RestoreSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("RestoreStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ImportSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ImportStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ExportSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ExportStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ExitSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ExitStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void CopySelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("CopyStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void PasteSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("PasteStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void DeleteSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("DeleteStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void AddSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("AddStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ModifySelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ModifyStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ToolbarSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ToolbarStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void StatusbarSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("StatusBarStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void SortLDNSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("SortByLDNStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void SortByMivolixSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("SortByMIVOLIXStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void SortByConnSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("SortByConnectionStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void AutoExpandSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ExpandTreeStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void ServiceSettingSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("ServiceSettingsStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void PreferencesSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("PreferencesStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        private void AboutSelected(object objSender, System.EventArgs objEventArgs)
        {
            try
            {
                StatusBarText = m_objLocalize.GetString("AboutStatusBar");
            }
            catch (SetupPOSException e)
            {
                Log.Warn(e);
            }
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V are matched by key name. Delete without Ctrl removes the selected
        /// leaf.
        /// </summary>
        private void OnKeyDown(object objSender, System.Windows.Forms.KeyEventArgs objKeyEventArgs)
        {
            // Only Ctrl+C and Ctrl+V are handled with Control held; other Ctrl keys do nothing.
            if (objKeyEventArgs.Control)
            {
                // KeyCode.ToString gives the enum member name, so the C and V keys read as "C" and
                // "V".
                switch (objKeyEventArgs.KeyCode.ToString())
                {
                    case "C":
                        {
                            CopyEntry();
                            break;
                        }

                    case "V":
                        {
                            PasteEntry();
                            break;
                        }
                }
            }
            else if (objKeyEventArgs.KeyCode.Equals(
							System.Windows.Forms.Keys.Delete))
                DeleteEntry();
        }

        internal void SetGlobalProperty(string strProperty, string strValue)
        {
            // Forwards to the manager, which sets the property on the entries.
            this.EntryManager.SetGlobalProperty(strProperty, strValue);
        }

        internal IDManager EditIDManager
        {
            get
            {
                // Null when no entry panel is shown.
                if (m_objEditEntryPanel == null)
                {
                    return null;
                }
                else
                {
                    return m_objEditEntryPanel.IDManager;
                }
            }
        }

        private void RightMenu_Popup(System.Object objSender, System.EventArgs objEventArgs)
        {
            //check to see if the RightMenu should appear
            System.Drawing.Rectangle treeRect=m_objTree.Bounds;
            // The cursor is converted to form client coordinates, the same space as the tree's
            // Bounds, because the tree is a direct child of the form.
            if(treeRect.Contains(this.PointToClient(
                new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, 
                System.Windows.Forms.Cursor.Position.Y)))==false){
                // Right-clicking outside the tree hides every item so that the menu shows empty.
                // The items are made visible again on the next popup inside the tree.
                foreach(System.Windows.Forms.MenuItem item in this.ContextMenu.MenuItems)
                {
                    item.Visible=false;    
                }
                return;
            }
            else{
                    //make all RightMenu items visible
                    foreach(System.Windows.Forms.MenuItem item in this.ContextMenu.MenuItems)
                    {
                        // Inside the tree every item is shown again, which undoes a previous popup
                        // outside the tree.
                        item.Visible=true;    
                    }
            }
            
            //perform a hitTest to get the Node at the mouselocation
            System.Drawing.Point ClientPoint=m_objTree.PointToClient(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, 
                System.Windows.Forms.Cursor.Position.Y));

            // GetNodeAt takes a point in tree client coordinates, hence the second conversion just
            // above.
            System.Windows.Forms.TreeNode objNode=m_objTree.GetNodeAt(ClientPoint);
            if(objNode==null)
            {
                //there was nothing where the right-click happened, so just return
                return;
            }
            //we have a node, so select it
            m_objTree.SelectedNode=objNode;

            //figure out which Node type is selected
            if((objNode.Nodes!=null)&&(objNode.Nodes.Count>0))
            {
                //Folder is selected, so disable Copy and Delete
                EnableCopy(false);
                // For folders only Copy and Delete are disabled; Paste keeps its current state.
                EnableDelete(false);
            }
            else
            {
                //Device(Leaf) is Selected.
                Entry selectedEntry = this.EntryManager.GetEntry(objNode.Text);
                // This looks up the entry by node text and then dereferences it, so a node with no
                // matching entry throws here.
                if (!selectedEntry.IsSupportedDevice)
                {
                    // An unsupported device cannot be copied, which matches the check in
                    // CopyEntry.
                    EnableCopy(false);
                }
                else
                {
                EnableCopy(true);
                }
                // Paste turns on only if something has been copied; EnablePaste ignores the
                // request otherwise.
                EnablePaste(true);
                EnableDelete(true);
            }
        }
        /// <summary>
        /// For folder nodes, replaces the edit panel with a hint and leaves edit mode.
        /// </summary>
        internal void NonLeafEntrySelected()
        {
            // Only the composite's controls are disposed. m_objEditEntryPanel keeps its reference,
            // and the label below takes the panel's place on screen.
            ClearEditComposite();
            System.Windows.Forms.Label m_objLabel=new System.Windows.Forms.Label();
            m_objLabel.Text=m_objLocalize.GetString("ChooseDeviceMessage");
            m_objLabel.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
            m_objLabel.Dock=System.Windows.Forms.DockStyle.Fill;
            m_objEditComposite.Controls.Add(m_objLabel);
            //display a label in the displaypanel indicating what to do
            SetModifiable(false);
        }

        // For compatibility with SetupPOS,ver 1.5:1.11:
        private void ChangeHydraServiceObjectName(Entry objEntry)
        {
            // Applies only when RP1EPurasSupport is "TRUE", the type is LineDisplay or CashDrawer,
            // and CoreVersion is not "1.11.0000". In that case the physical printer name goes in
            // brackets after the service object name. Any failure is logged, and the entry keeps
            // the changes made before it.
            try
            {
                if (objEntry != null)
                {
                    if ((objEntry["RP1EPurasSupport"] != null) && objEntry["RP1EPurasSupport"].Equals("TRUE"))
                    {
                        if ((objEntry["ServiceObject.Type"] != null) && ((objEntry["ServiceObject.Name"] != null)))
                        {
                            if (objEntry["ServiceObject.Type"].Equals("LineDisplay") ||
                                objEntry["ServiceObject.Type"].Equals("CashDrawer"))
                            {
                                // Except CR4.0 with LinedDisplay,CD4.0 with CashDrawer
                                if (!(objEntry["CoreVersion"] == "1.11.0000"))
                                {
                                    // An empty physical printer name leaves the service object
                                    // name unchanged.
                                    string strPhysicalPrinterName = objEntry["PhysicalPrinterName"];
                                    // PhysicalPrinterName is not checked for null, so a missing
                                    // value throws here and is only logged by the catch.
                                    if (strPhysicalPrinterName.Length > 0)
                                    {
                                        string strCurrentServiceObject = objEntry["ServiceObject.Name"];
                                        // With more than one hyphen, everything from the last
                                        // hyphen on is dropped. For example, "AB-CD-01" becomes
                                        // "AB-CD", while "AB-01" has one hyphen and stays as it
                                        // is.
                                        if (strPhysicalPrinterName.IndexOf("-") !=
                                            strPhysicalPrinterName.LastIndexOf("-"))
                                        {
                                            // Remove O.S. number and hyphen.
                                            strPhysicalPrinterName =
                                                strPhysicalPrinterName.Substring(0, strPhysicalPrinterName.LastIndexOf("-"));
                                        }
                                        // Without brackets the name gets one appended, for example
                                        // "SO" becomes "SO[AB-CD]". With brackets, everything from
                                        // the first "[" is replaced, so "SO[OLD]" becomes
                                        // "SO[AB-CD]", and running the rule again gives the same
                                        // result.
                                        if ((strCurrentServiceObject.IndexOf("[") == -1) &&
                                            (strCurrentServiceObject.IndexOf("]") == -1))
                                        {
                                            // There is no brackets.
                                            objEntry["ServiceObject.Name"] =
                                                strCurrentServiceObject + "[" + strPhysicalPrinterName + "]";
                                        }
                                        else
                                        {
                                            // There are brackets.
                                            objEntry["ServiceObject.Name"] =
                                                strCurrentServiceObject.Substring(0, strCurrentServiceObject.IndexOf("[")) 
                                                + "[" + strPhysicalPrinterName + "]";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                Log.Error("ChangeHydraServiceObjectName() function call failed");
            }


        }
    }
}
