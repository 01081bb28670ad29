/*
 * Two observers keep the details window in step with the changes cursor held by a changes subject.
 * Clicking a tool-strip arrow or selecting a tree node moves the cursor and calls Notify. Update
 * reflects the cursor back: the tool strip enables its arrows, and the tree selects the current
 * change's node.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DorvaRen.Client.LabelComparator.Core
{
    /// <summary>
    /// Wires the previous/next change buttons of the details window's tool strip: a click moves
    /// the changes cursor and tells the subject; the buttons are enabled by the cursor's place and
    /// while the form is not loading.
    /// </summary>
    public class ToolStripObserver : IObserver
    {
        private readonly ToolStripItem _previous;
        private readonly ToolStripItem _next;

        public ToolStripObserver(ToolStrip toolStrip)
        {
            // Both items must exist under these names; a missing one leaves a null field, and
            // hooking its Click throws.
            _previous = toolStrip.Items["tsbPreviousChange"];
            _next = toolStrip.Items["tsbNextChange"];
            _previous.Click += delegate { Move(false); };
            _next.Click += delegate { Move(true); };
            // No subjects are set yet, so this first call disables both buttons.
            Update(true);
        }

        public IFormSubject FormSubject { get; set; }

        public IChangesSubject ChangesSubject { get; set; }

        private UpToDateBidirectionalIterator<LabelObjectChange> Changes
        {
            get { return ChangesSubject == null ? null : ChangesSubject.Changes; }
        }

        private void Move(bool forward)
        {
            if (Changes == null) return;
            // At either end the click does nothing and no notification is sent.
            if (forward ? Changes.HasNext : Changes.HasPrevious)
            {
                if (forward) Changes.MoveNext();
                else Changes.MovePrevious();
                ChangesSubject.Notify();
            }
        }

        public void Update(bool update)
        {
            // With no form subject, the strip counts as idle.
            bool idle = FormSubject == null || !FormSubject.IsLoading;
            // Update(false) disables both buttons whatever the cursor's place.
            _previous.Enabled = update && idle && Changes != null && Changes.HasPrevious;
            _next.Enabled = update && idle && Changes != null && Changes.HasNext;
        }
    }

    /// <summary>
    /// Shows the changes as a tree (category, type, item; the label's own items at the top level)
    /// with the icons of the tree's image list; selecting an item moves the changes cursor to it.
    /// </summary>
    public class TreeViewObserver : IObserver
    {
        private readonly IChangesSubject _subject;
        private readonly TreeView _treeView;
        private readonly Dictionary<LabelObjectChange, TreeNode> _nodes = new Dictionary<LabelObjectChange, TreeNode>();
        /// <summary>
        /// True while Update selects a node, so the AfterSelect it raises does not move the cursor
        /// and notify again.
        /// </summary>
        private bool _selecting;

        public TreeViewObserver(IChangesSubject subject, TreeView treeView, ToolStrip toolStrip)
        {
            _subject = subject;
            _treeView = treeView;
            _treeView.HideSelection = false;
            // Built once from the changes present now; later changes to the subject's list do not
            // rebuild the tree.
            Build();
            _treeView.AfterSelect += TreeView_AfterSelect;
        }

        public TreeView Treeview
        {
            get { return _treeView; }
        }

        private void Build()
        {
            _treeView.BeginUpdate();
            _treeView.Nodes.Clear();
            if (_subject.Changes != null)
                foreach (LabelObjectChange change in _subject.Changes.Items)
                {
                    LabelObject item = change.FirstObject.NativeObject != null ? change.FirstObject : change.SecondObject;
                    TreeNodeCollection parent = _treeView.Nodes;
                    // Items without a type node, such as page setup, go straight to the top level.
                    if (item.ParentNode != null && item.ParentNode.ParentNode != null)
                    {
                        INode category = item.ParentNode.ParentNode;
                        parent = Child(parent, category.DisplayName, category is ObjectsCategory ? "Objects" : "DataSources").Nodes;
                        parent = Child(parent, item.ParentNode.DisplayName, ((TypeNode)item.ParentNode).Kind).Nodes;
                    }
                    // Item nodes are always added, never looked up, so two changes with the same
                    // display name give two nodes.
                    TreeNode node = parent.Add(item.DisplayName, item.DisplayName, IconKey(item.Kind), IconKey(item.Kind));
                    node.Tag = change;
                    node.ForeColor = change.ChangeType == ChangeType.Created ? Color.Green
                                   : change.ChangeType == ChangeType.Deleted ? Color.Red : Color.Blue;
                    _nodes[change] = node;
                }
            _treeView.ExpandAll();
            _treeView.EndUpdate();
        }

        private TreeNode Child(TreeNodeCollection nodes, string text, string kind)
        {
            // Category and type nodes are keyed by their text, so later items of the same category
            // or type reuse the node made first.
            TreeNode node = nodes[text] ?? nodes.Add(text, text, IconKey(kind), IconKey(kind));
            return node;
        }

        /// <summary>The image list's key for a kind; "blank" when it has none.</summary>
        private string IconKey(string kind)
        {
            return _treeView.ImageList != null && _treeView.ImageList.Images.ContainsKey(kind) ? kind : "blank";
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var change = e.Node.Tag as LabelObjectChange;
            // Category and type nodes carry no change and are ignored.
            if (_selecting || change == null || _subject.Changes == null) return;
            // Notifies only when MoveTo accepts the change.
            if (_subject.Changes.MoveTo(change))
                _subject.Notify();
        }

        public void Update(bool update)
        {
            TreeNode node;
            // Returning when the node is already selected avoids raising AfterSelect when the
            // cursor has not moved.
            if (_subject.Changes == null || _subject.Changes.Current == null
                || !_nodes.TryGetValue(_subject.Changes.Current, out node) || _treeView.SelectedNode == node)
                return;
            _selecting = true;
            try
            {
                _treeView.SelectedNode = node;
            }
            finally
            {
                _selecting = false;
            }
        }
    }
}
