using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
    /// <summary>
    /// Payload stored in each insert bar item's Tag. It carries the class type to insert on click
    /// and the help topic key for context help. Tag is not set by the code below and stays null.
    /// </summary>
    internal class BarItemMasterTag
    {
        /// <summary>
        /// The Tag of current bar item master tag.
        /// </summary>
        private Object m_Tag;
        /// <summary>
        /// Gets or sets the Tag of current bar item master tag.
        /// </summary>
        public Object Tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary>
        /// String value of CSH Help topic of current bar item.
        /// </summary>
        private string m_HelpKey;
        /// <summary>
        /// Gets or sets the string value of CSH Help topic of current bar item.
        /// </summary>
        public string HelpKey
        {
            get { return m_HelpKey; }
            set { m_HelpKey = value; }
        }

        /// <summary>
        /// System.Type value of current bar item.
        /// </summary>
        private Type m_Type;
        /// <summary>
        /// Gets or sets the System.Type value of current bar item.
        /// </summary>
        public Type ClassType
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// Constructor of BarItemMasterTag class.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="helpKey"></param>
        public BarItemMasterTag(Object tag, string helpKey)
        {
            m_Tag = tag;
            m_HelpKey = helpKey;
        }

        /// <summary>
        /// Used by the create methods so that the click handler can read the node type back through
        /// ClassType.
        /// </summary>
        public BarItemMasterTag(Object tag, string helpKey, Type type)
        {
            m_Tag = tag;
            m_HelpKey = helpKey;
            m_Type = type;
        }
    }

    /// <summary>
    /// BaseBarPASConfig class is the base of the insert toolbars of the configuration view.
    /// </summary>
    public abstract class BaseBarPASConfig : BaseBar
    {
        /// <summary>
        /// Current selected Syncfusion.Windows.Forms.Tools.XPMenus.BarItem.
        /// </summary>
        protected Syncfusion.Windows.Forms.Tools.XPMenus.BarItem m_selectedBarItem = null;

        protected Presentation.ClassDescriptor[] m_PresentationClassStruct;
        public abstract Syncfusion.Windows.Forms.Tools.XPMenus.Bar XPBar
        {
            get;
        }
        /// <summary>
        /// Constructor of BaseBarPASConfig class.
        /// </summary>
        public BaseBarPASConfig()
            : base()
        {
        }

        /// <summary>
        /// Creates bar items for the toolbars according to the root type.
        /// </summary>
        /// <param name="p_BarItems">The bar items to be created.</param>
        /// <param name="p_rootType">The root type.</param>
        /// <param name="p_SelectedPLObject">The selected PLObject.</param>
        protected void CreateAllBarItems(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems, Type p_rootType, Presentation.IObjectBase p_SelectedPLObject)
        {
            if (p_rootType == null)
            {
                return;
            }

            Presentation.IObjectBase pLOLoadedDataBase = (Presentation.IObjectBase)((Manager)m_Manager).LoadedDatabase;
            if (pLOLoadedDataBase == null)
            {
                return;
            }

            m_PresentationClassStruct = pLOLoadedDataBase.ClassStructure(p_rootType);
            if (m_PresentationClassStruct == null || m_PresentationClassStruct.Length == 0)
            {
                //If no class is available for this toolbar, Hide the Dummy bar-item
                //and return.
                var dummyBarItem = p_BarItems.FindItem("InsertToolbar_Dummy");
                // The placeholder item is removed only when the container's parent is a toolbar (a
                // Bar), not a submenu. This applies even though no real entries follow.
                if (((Syncfusion.Collections.VisuallyInheritableList)p_BarItems).Parent is Syncfusion.Windows.Forms.Tools.XPMenus.Bar && dummyBarItem != null)
                {
                    ((System.Collections.ArrayList)p_BarItems).Remove(dummyBarItem);
                }
                return;
            }

            Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItem = null;

            //Get ID extension according to the type of parent bar.
            string p_strIDExtension = ((object)((Syncfusion.Collections.VisuallyInheritableList)p_BarItems).Parent).GetType().Name;

            //To hold the possible child types of the selectedPLObject
            System.Collections.ArrayList possibleChildTypes = new System.Collections.ArrayList();
            if (p_SelectedPLObject != null)
            {
                // With no selection, the list stays empty, so every plain item created below is
                // disabled and every class with subtypes gets a disabled parent with no children.
                possibleChildTypes.AddRange(p_SelectedPLObject.PossibleChildTypes);
            }

            //First create bar items from class structure 
            foreach (Presentation.ClassDescriptor pres_class in m_PresentationClassStruct)
            {
                Type[] derivedClasses = pres_class.DerivedClasses;
                // A class with subtypes is shown by how many of its subtypes the selected object
                // may contain. It gets an enabled submenu for two or more, a single flat item for
                // exactly one, and a disabled, empty parent for none.
                if (derivedClasses.Length > 0)
                {
                    System.Collections.ArrayList derived = new System.Collections.ArrayList();
                    derived.AddRange(derivedClasses);

                    //To hold the derived classes of the selected object
                    int numberOfDerivedClasses = 0;
                    Type matchingType = null;
                    foreach (Type type in possibleChildTypes)
                    {
                        if (derived.Contains(type))
                        {
                            numberOfDerivedClasses++;
                            matchingType = type;
                        }
                    }

                    if (numberOfDerivedClasses > 1)
                    {
                        parentBarItem = this.CreateParentBarItem(pLOLoadedDataBase, pres_class, p_strIDExtension, true);
                        p_BarItems.Add(parentBarItem);
                        m_mainFrameBarManager.Items.Add(parentBarItem);
                        // Only subtypes that are allowed children are added, so the submenu never
                        // lists an entry that cannot be inserted. Their order follows
                        // DerivedClasses, not PossibleChildTypes.
                        foreach (Type type in derived)
                        {
                            if (possibleChildTypes.Contains(type))
                            {
                                CreateABarItem(parentBarItem.Items, type, pLOLoadedDataBase, p_strIDExtension);
                            }
                        }
                    }
                    else if (numberOfDerivedClasses == 1)
                    {
                        Type t = matchingType;
                        // matchingType was taken from a member of derived, so this check holds
                        // whenever this branch is reached.
                        if (derived.Contains(t))
                        {
                            // The lone subtype is placed directly on the bar instead of in a
                            // one-entry submenu. CreateABarItem leaves it enabled.
                            CreateABarItem(p_BarItems, t, pLOLoadedDataBase, p_strIDExtension);
                        }
                    }
                    else
                    {
                        parentBarItem = this.CreateParentBarItem(pLOLoadedDataBase, pres_class, p_strIDExtension, false);
                        p_BarItems.Add(parentBarItem);
                        m_mainFrameBarManager.Items.Add(parentBarItem);
                    }
                }
                else
                {
                    Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItem = CreateABarItem(p_BarItems, pres_class.Type, pLOLoadedDataBase, p_strIDExtension);
                    if (barItem != null)
                    {
                        // Classes without subtypes are always listed but are clickable only when
                        // the selected object accepts them as children.
                        barItem.Enabled = possibleChildTypes.Contains(pres_class.Type);
                    }
                }
            }

            // The placeholder is removed again after filling. RemoveAllBarItems puts it back on
            // toolbars.
            var p_dummyBarItem = p_BarItems.FindItem("InsertToolbar_Dummy");
            if (((Syncfusion.Collections.VisuallyInheritableList)p_BarItems).Parent is Syncfusion.Windows.Forms.Tools.XPMenus.Bar && p_dummyBarItem != null)
            {
                ((System.Collections.ArrayList)p_BarItems).Remove(p_dummyBarItem);
            }
        }

        /// <summary>
        /// Creates a parent bar -item.
        /// </summary>
        /// <param name="pLOLoadedDataBase">The current loaded data base</param>
        /// <param name="p_ClassDesc">Current class described by the presentationlayer ClassDescriptor struct.</param>
        /// <param name="p_strIDExtension">The string to extend the ID of the bar-item.</param>
        /// <param name="p_enabled">A boolean value to indicate whether current bar item's Enabled value.</param>
        /// <returns>A Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem class.</returns>
        protected Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem CreateParentBarItem(Presentation.IObjectBase pLOLoadedDataBase, Presentation.ClassDescriptor p_ClassDesc, string p_strIDExtension, bool p_enabled)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem myBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            myBarItem.CategoryIndex = 0;
            // Same ID scheme as CreateABarItem: "<container type name>.<class name>".
            myBarItem.ID = String.Format("{0}.{1}", p_strIDExtension, p_ClassDesc.Type.Name);
            myBarItem.Text = pLOLoadedDataBase.GetTypeNameOf(p_ClassDesc.Type);
            String strTooltip = String.Format("{0}{1}{2}", BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Insert_Part1"),
                pLOLoadedDataBase.GetTypeNameOf(p_ClassDesc.Type), BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Insert_Part2"));
            myBarItem.Tooltip = strTooltip;
            // A parent has no help key and no Click handler. It only opens its submenu and shows
            // its tooltip.
            myBarItem.Tag = new BarItemMasterTag(null, String.Empty, p_ClassDesc.Type);
            myBarItem.Enabled = p_enabled;
            myBarItem.PaintStyle = Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle.ImageAndText;
            myBarItem.Selected += new EventHandler(this.BarItem_Selected);
            myBarItem.Unselected += new EventHandler(this.BarItem_Unselected);

            // The database icon is preferred. The built-in "unknown" icon is the fallback, and if
            // both are null the item is drawn without an image.
            Icon icon = pLOLoadedDataBase.GetIconOf(p_ClassDesc.Type, 16, 16);
            if (icon == null)
            {
                icon = ResourceManager.GetIcon("BaseBarPASConfig_Unknown.ICO", 16, 16);
            }
            if (icon != null)
            {
                m_ImageList.Images.Add(icon);
                // The icon was just appended, so its index is the last one in the shared image
                // list.
                myBarItem.ImageIndex = m_ImageList.Images.Count - 1;
                myBarItem.ImageList = m_ImageList;
            }

            return myBarItem;
        }

        /// <summary>
        /// Creates a bar item.
        /// </summary>
        /// <param name="p_BarItems">The bar items to hold the created bar item. </param>
        /// <param name="p_type">Type of the bar item to be created.</param>
        /// <param name="p_pLOLoadedDataBase">LoadedDataBase of the bar item.</param>
        /// <param name="p_strIDExtension">The string to extend the ID of the bar item.</param>
        /// <returns>A Syncfusion.Windows.Forms.Tools.XPMenus.BarItem class,
        /// or null if the parameter p_BarItems, p_type, p_pLOLoadedDataBase or p_strIDExtension is null.</returns>
        protected Syncfusion.Windows.Forms.Tools.XPMenus.BarItem CreateABarItem(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems, Type p_type, Presentation.IObjectBase p_pLOLoadedDataBase, string p_strIDExtension)
        {
            // Returns null without touching any collection when any argument is null. Callers must
            // check the result before use, as CreateAllBarItems does.
            if (p_BarItems == null || p_type == null || p_pLOLoadedDataBase == null || p_strIDExtension == null)
            {
                return null;
            }

            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem myBarItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            myBarItem.CategoryIndex = 0;
            myBarItem.ID = String.Format("{0}.{1}", p_strIDExtension, p_type.Name);
            myBarItem.Text = p_pLOLoadedDataBase.GetTypeNameOf(p_type);

            // The help key comes from the database for this type. BarItem4Insert_Click later reads
            // ClassType from this tag.
            myBarItem.Tag = new BarItemMasterTag(null, p_pLOLoadedDataBase.GetHelpOf(p_type), p_type);

            String strTooltip = String.Format("{0}{1}{2}", BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Insert_Part1"),
                p_pLOLoadedDataBase.GetTypeNameOf(p_type), BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Insert_Part2"));
            myBarItem.Tooltip = strTooltip;
            // Always created enabled. CreateAllBarItems overrides this for classes without
            // subtypes.
            myBarItem.Enabled = true;
            myBarItem.PaintStyle = Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle.ImageAndText;
            myBarItem.Click += new EventHandler(this.BarItem4Insert_Click);
            myBarItem.Selected += new EventHandler(this.BarItem_Selected);
            myBarItem.Unselected += new EventHandler(this.BarItem_Unselected);

            Icon icon = p_pLOLoadedDataBase.GetIconOf(p_type, 16, 16);
            if (icon == null)
            {
                icon = ResourceManager.GetIcon("BaseBarPASConfig_Unknown.ICO", 16, 16);
            }
            if (icon != null)
            {
                m_ImageList.Images.Add(icon);
                myBarItem.ImageIndex = m_ImageList.Images.Count - 1;
                myBarItem.ImageList = m_ImageList;
            }

            // Each item is registered both in its container and in the main frame bar manager. The
            // remove methods undo both registrations.
            p_BarItems.Add(myBarItem);
            m_mainFrameBarManager.Items.Add(myBarItem);
            return myBarItem;
        }

        /// <summary>
        /// Removes all bar items in a bar item container.
        /// </summary>
        /// <param name="p_BarItems">The bar items container which is to be removed.</param>
        protected void RemoveAllBarItems(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems)
        {
            // The placeholder is looked up in the manager and put back on toolbars, so that an
            // emptied toolbar still holds an item. The loop below skips it for plain items.
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem dummyBarItem = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarManager)m_Manager.MainFrameBarMgr).Items.FindItem("InsertToolbar_Dummy");
            if (((Syncfusion.Collections.VisuallyInheritableList)p_BarItems).Parent is Syncfusion.Windows.Forms.Tools.XPMenus.Bar && dummyBarItem != null)
            {
                p_BarItems.Add(dummyBarItem);
            }

            //Remove all bar items
            for (int i = ((System.Collections.ArrayList)p_BarItems).Count - 1; i >= 0; i--)
            {
                // Parent items are removed together with their sub-items. Everything else except
                // the placeholder is removed individually.
                if (p_BarItems[i] is Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem)
                {
                    this.RemoveAParentItem(p_BarItems, i);
                }
                else
                {
                    if (((object)p_BarItems[i]) != dummyBarItem)
                    {
                        this.RemoveABarItem(p_BarItems, i);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a single bar item in a bar item container.
        /// </summary>
        /// <param name="p_BarItems">The bar items container.</param>
        /// <param name="p_nIndex">The index of the bar item which is to be removed.</param>
        protected void RemoveABarItem(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems, int p_nIndex)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem myBarItem = null;

            //Get the bar item's reference
            myBarItem = p_BarItems[p_nIndex];

            if (myBarItem.ImageList != null)
            {
                // The icon is removed from the shared image list and the item's reference to the
                // list is cleared before the item is detached.
                myBarItem.ImageList.Images.RemoveAt(myBarItem.ImageIndex);
                myBarItem.ImageList = null;
            }

            //Remove it from the BarItem manager and BarItems
            p_BarItems.Remove(myBarItem);
            // Mirrors the double registration made at creation. Removing the item from only one
            // place would leave it reachable in the other.
            m_mainFrameBarManager.Items.Remove(myBarItem);

            // Disposed only after the item is detached from both collections.
            myBarItem.Dispose();
        }

        /// <summary>
        /// Removes a single parent bar item in a bar item container.
        /// </summary>
        /// <param name="p_BarItems">The bar items container.</param>
        /// <param name="p_nIndex">The index of the bar item which is to be removed.</param>
        protected void RemoveAParentItem(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems, int p_nIndex)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem myBarItem = null;

            //Get the parent bar item's reference
            myBarItem = (Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem)p_BarItems[p_nIndex];

            //remove all sub-items
            for (int i = ((System.Collections.ArrayList)myBarItem.Items).Count - 1; i >= 0; i--)
            {
                // Sub-items are removed first, from the end, while the parent is still attached.
                this.RemoveABarItem(myBarItem.Items, i);
            }

            //remove parent item
            if (myBarItem.ImageList != null)
            {
                myBarItem.ImageList.Images.RemoveAt(myBarItem.ImageIndex);
                myBarItem.ImageList = null;
            }

            //Remove it from the BarItem manager and BarItems
            p_BarItems.Remove(myBarItem);
            m_mainFrameBarManager.Items.Remove(myBarItem);

            myBarItem.Dispose();
        }

        /// <summary>
        /// Disables all bar items (of a bar item container).
        /// </summary>
        /// <param name="p_BarItems">The bar items container which is to be disabled.</param>
        protected void DisableAllBarItems(Syncfusion.Windows.Forms.Tools.XPMenus.BarItems p_BarItems)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem myBarItem = null;
            Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem myParentBarItem = null;
            //Disable all bar items
            for (int i = ((System.Collections.ArrayList)p_BarItems).Count - 1; i >= 0; i--)
            {
                // Exact type comparison, so only objects whose runtime type is ParentBarItem
                // itself take this branch. RemoveAllBarItems uses "is" instead.
                if (p_BarItems[i].GetType() == typeof(Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem))
                {
                    myParentBarItem = (Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem)p_BarItems[i];
                    for (int j = ((System.Collections.ArrayList)myParentBarItem.Items).Count - 1; j >= 0; j--)
                    {
                        myBarItem = myParentBarItem.Items[j];
                        myBarItem.Enabled = false;
                        // Sub-items are also hidden, whereas the parent and plain items are only
                        // disabled.
                        myBarItem.Visible = false;
                    }
                    myParentBarItem.Enabled = false;
                }
                else
                {
                    myBarItem = p_BarItems[i];
                    myBarItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Occurs when data model has changed.
        /// </summary>
        /// <param name="pLObject">Object the status message belongs to.</param>
        /// <param name="msgType">Type of a status message.</param>
        protected override void OnManagerEvent(object pLObject, ManagerMessageType msgType)
        {
        }


        /// <summary>
        /// BarItem4Insert_Click event handler.
        /// To handle Insert commands.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BarItem4Insert_Click(object sender, System.EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem item = (Syncfusion.Windows.Forms.Tools.XPMenus.BarItem)sender;
            BarItemMasterTag master = item.Tag as BarItemMasterTag;

            // Reads the class type stored by CreateABarItem. The tag is expected to be a
            // BarItemMasterTag.
            Type type = master.ClassType;

            //set new node after selection node
            ((Manager)m_Manager).DoCommand(BaseManager.CommandType.InsertTypedNode, type);
        }

        /// <summary>
        /// BarItem_Selected event handler.
        /// Shows the tooltip of the selected bar item in the status bar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BarItem_Selected(object sender, System.EventArgs e)
        {
            Syncfusion.Windows.Forms.Tools.XPMenus.BarItem roBarItem = (Syncfusion.Windows.Forms.Tools.XPMenus.BarItem)sender;
            // Keeps the hovered item for subclasses and shows its tooltip text in the second
            // status pane.
            m_selectedBarItem = roBarItem;
            ((Manager)m_Manager).DoCommand(BaseManager.CommandType.SetPaneTwoText, roBarItem.Tooltip);
        }

        /// <summary>
        ///  BarItem_Unselected event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BarItem_Unselected(object sender, System.EventArgs e)
        {
            // Clears both the remembered item and the status pane text when the item loses
            // selection.
            m_selectedBarItem = null;
            ((Manager)m_Manager).DoCommand(BaseManager.CommandType.SetPaneTwoText, "");
        }
    }
}
