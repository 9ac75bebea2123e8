using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// The selected datas of a DataBox, in the order they were selected. Only datas in the box can
    /// be selected; a data removed from the box leaves the selection. Each change that alters the
    /// selection raises one SelectionChange.
    /// </summary>
    public class SelectionModel<TData> where TData : class, IData
    {
        private readonly DataBox<TData> dataBox;
        private readonly List<TData> selection = new List<TData>();

        public event EventListener<SelectionChangeEvent<TData>> SelectionChange;

        public SelectionModel(DataBox<TData> dataBox)
        {
            this.dataBox = dataBox;
        }

        public DataBox<TData> DataBox
        {
            get { return dataBox; }
        }

        public int Count
        {
            get { return selection.Count; }
        }

        /// <summary>The selected datas, in selection order (a read-only view).</summary>
        public IList<TData> Selection
        {
            get { return selection.AsReadOnly(); }
        }

        /// <summary>The data selected last, or null.</summary>
        public TData LastData
        {
            get { return selection.Count == 0 ? null : selection[selection.Count - 1]; }
        }

        public bool Contains(TData data)
        {
            return data != null && selection.Contains(data);
        }

        /// <summary>A copy of the selected datas, in selection order.</summary>
        public IList<TData> ToSelection()
        {
            return new List<TData>(selection);
        }

        public void AppendSelection(TData data)
        {
            AppendSelection(new TData[] { data });
        }

        /// <summary>Adds the datas of the box that are not yet selected.</summary>
        public void AppendSelection(IList<TData> datas)
        {
            IList<TData> changed = new List<TData>();
            foreach (TData data in datas)
            {
                if (dataBox.Contains(data) && !selection.Contains(data))
                {
                    selection.Add(data);
                    changed.Add(data);
                }
            }
            Dispatch("append", changed);
        }

        public void RemoveSelection(TData data)
        {
            RemoveSelection(new TData[] { data });
        }

        public void RemoveSelection(IList<TData> datas)
        {
            IList<TData> changed = new List<TData>();
            foreach (TData data in datas)
            {
                if (selection.Remove(data))
                {
                    changed.Add(data);
                }
            }
            Dispatch("remove", changed);
        }

        public void SetSelection(TData data)
        {
            SetSelection(new TData[] { data });
        }

        /// <summary>
        /// Makes the datas (those in the box) the whole selection. The event carries the new
        /// selection; it is not raised when the selection stays the same.
        /// </summary>
        public void SetSelection(IList<TData> datas)
        {
            List<TData> newSelection = new List<TData>();
            foreach (TData data in datas)
            {
                if (dataBox.Contains(data) && !newSelection.Contains(data))
                {
                    newSelection.Add(data);
                }
            }
            if (newSelection.Count == selection.Count && newSelection.TrueForAll(data => selection.Contains(data)))
            {
                return;
            }
            selection.Clear();
            selection.AddRange(newSelection);
            SelectionChange?.Invoke(new SelectionChangeEvent<TData>(this, "set", newSelection));
        }

        public void ClearSelection()
        {
            if (selection.Count == 0)
            {
                return;
            }
            IList<TData> oldSelection = ToSelection();
            selection.Clear();
            Dispatch("clear", oldSelection);
        }

        /// <summary>
        /// The selected datas none of whose ancestors is selected, in selection order: moving these
        /// moves the rest with them.
        /// </summary>
        public IList<TData> GetToppestSelectedElement()
        {
            return selection.FindAll(data =>
            {
                for (IData parent = data.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is TData && selection.Contains((TData)parent))
                    {
                        return false;
                    }
                }
                return true;
            });
        }

        private void Dispatch(string kind, IList<TData> changed)
        {
            if (changed.Count > 0 && SelectionChange != null)
            {
                SelectionChange(new SelectionChangeEvent<TData>(this, kind, changed));
            }
        }
    }
}
