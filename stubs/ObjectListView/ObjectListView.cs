// Stand-in for the ObjectListView control (BrightIdeasSoftware), which no registry here serves: only
// the members this project sets and calls, over WinForms' ListView in virtual mode. Each row shows a
// model object, per column the value of the model's property named by the column's AspectName.
// Settings it does not act on are plain properties.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView
    {
        private readonly List<object> objects = new List<object>();

        public enum ColumnSelectBehaviour
        {
            ModelDialog
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();

        public bool HeaderWordWrap { get; set; }

        public bool IncludeColumnHeadersInCopy { get; set; }

        public int RowHeight { get; set; }

        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }

        public bool ShowImagesOnSubItems { get; set; }

        public bool UseSubItemCheckBoxes { get; set; }

        public bool UseExplorerTheme { get; set; }

        public bool UseFiltering { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void AddObjects(ICollection modelObjects)
        {
            foreach (object model in modelObjects)
            {
                this.objects.Add(model);
            }

            this.VirtualListSize = this.objects.Count;
        }

        public void AddObject(object modelObject)
        {
            this.AddObjects(new[] { modelObject });
        }

        public void RefreshObject(object modelObject)
        {
            int index = this.objects.IndexOf(modelObject);
            if (index >= 0)
            {
                this.RedrawItems(index, index, false);
            }
        }

        public int GetItemCount()
        {
            return this.objects.Count;
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            object model = this.objects[e.ItemIndex];
            e.Item = new ListViewItem();
            for (int i = 0; i < this.AllColumns.Count; i++)
            {
                // Only one public property name is looked up here; ObjectListView's AspectName
                // also follows dotted paths such as "Owner.Name". Here a name with no matching
                // property makes GetProperty return null, so the GetValue call throws.
                object value = model.GetType().GetProperty(this.AllColumns[i].AspectName).GetValue(model);
                string text = value == null ? "" : value.ToString();
                if (i == 0)
                {
                    e.Item.Text = text;
                }
                else
                {
                    e.Item.SubItems.Add(text);
                }
            }

            base.OnRetrieveVirtualItem(e);
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }

        public Rectangle? CellPadding { get; set; }

        public bool FillsFreeSpace { get; set; }
    }
}
