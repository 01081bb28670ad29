using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dravenex.Database.Forms
{
    /// <summary>
    /// Builds a filter on the fields of a table (its DataSource): a field, a comparison and a value
    /// make a condition, joined to the query with AND or OR. The query is a row filter expression,
    /// as Table.Filter takes it, and can also be typed.
    /// </summary>
    public class SelectQueryControl : UserControl
    {
        public delegate void ChangeEventHandler();

        /// <summary>
        /// Raised when a condition changed the query string.
        /// </summary>
        public event ChangeEventHandler QueryStringChanged;

        public Panel panelTab;
        public Panel panelQueryValidation;
        private ComboBox cbField;
        private ComboBox cbOperator;
        private TextBox txtValue;
        private Button buttonAnd;
        private Button buttonOr;
        private Button buttonClear;
        private TextBox txtQuery;
        private Button buttonValidation;

        private object dataSource;

        public SelectQueryControl()
        {
            cbField = new ComboBox();
            cbField.DropDownStyle = ComboBoxStyle.DropDownList;
            cbField.Location = new Point(0, 4);
            cbField.Size = new Size(130, 21);
            cbOperator = new ComboBox();
            cbOperator.DropDownStyle = ComboBoxStyle.DropDownList;
            cbOperator.Items.AddRange(new object[] { "=", "<>", "<", "<=", ">", ">=", "LIKE" });
            cbOperator.SelectedIndex = 0;
            cbOperator.Location = new Point(134, 4);
            cbOperator.Size = new Size(60, 21);
            txtValue = new TextBox();
            txtValue.Location = new Point(198, 4);
            txtValue.Size = new Size(110, 21);
            buttonAnd = NewButton("AND", 0);
            buttonOr = NewButton("OR", 80);
            buttonClear = NewButton("Clear", 160);
            txtQuery = new TextBox();
            txtQuery.Multiline = true;
            txtQuery.ScrollBars = ScrollBars.Vertical;
            txtQuery.Dock = DockStyle.Fill;
            Panel panelConditions = new Panel();
            panelConditions.Dock = DockStyle.Top;
            panelConditions.Height = 56;
            panelConditions.Controls.AddRange(new System.Windows.Forms.Control[] { cbField, cbOperator, txtValue, buttonAnd, buttonOr, buttonClear });

            // The query text fills the tab under the conditions, with their margin. It is docked, not
            // anchored: a box anchored to a tab of another size, or one that Mono gives back its first
            // height when its window is made, ran past the tab or shrank to nothing.
            panelTab = new Panel();
            panelTab.Dock = DockStyle.Fill;
            panelTab.Padding = new Padding(4, 0, 4, 4);
            panelTab.Controls.AddRange(new System.Windows.Forms.Control[] { txtQuery, panelConditions });

            buttonValidation = new Button();
            buttonValidation.Text = "Validate";
            buttonValidation.Location = new Point(4, 4);
            buttonValidation.Click += new EventHandler(buttonValidation_Click);
            panelQueryValidation = new Panel();
            panelQueryValidation.Dock = DockStyle.Bottom;
            panelQueryValidation.Height = 32;
            panelQueryValidation.Controls.Add(buttonValidation);

            Controls.Add(panelTab);
            Controls.Add(panelQueryValidation);
            Size = new Size(320, 220);
        }

        /// <summary>
        /// The Table whose fields the conditions name; its Filter becomes the query string.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                cbField.Items.Clear();
                Table table = dataSource as Table;
                if (table != null)
                {
                    foreach (Field tableField in table.Fields)
                        cbField.Items.Add(tableField.Name);
                    if (cbField.Items.Count > 0)
                        cbField.SelectedIndex = 0;
                    txtQuery.Text = table.Filter;
                }
            }
        }

        public string QueryString
        {
            get { return txtQuery.Text; }
            set { txtQuery.Text = value == null ? "" : value; }
        }

        /// <summary>
        /// Joins the condition being entered, if any, to the query, and tells the listeners.
        /// </summary>
        public void UpdateQueryResult()
        {
            if (txtValue.Text.Length > 0)
                AddCondition("AND");
            if (QueryStringChanged != null)
                QueryStringChanged();
        }

        /// <summary>
        /// [field] op value, the value quoted unless the field is numeric.
        /// </summary>
        private void AddCondition(string link)
        {
            if (cbField.SelectedItem == null)
                return;
            string name = cbField.SelectedItem.ToString();
            string value = txtValue.Text;
            Field field = ((Table)dataSource).Fields[name];
            string type = field.Type.ToUpper();
            double number;
            bool numeric = (type.IndexOf("INT") >= 0 || type.IndexOf("REAL") >= 0 || type.IndexOf("FLOA") >= 0
                || type.IndexOf("DOUB") >= 0 || type.IndexOf("NUM") >= 0 || type.IndexOf("DEC") >= 0)
                && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            string condition = "[" + name.Replace("]", "\\]") + "] " + cbOperator.SelectedItem + " "
                + (numeric ? value : "'" + value.Replace("'", "''") + "'");

            string query = txtQuery.Text.Trim();
            txtQuery.Text = query.Length > 0 ? "(" + query + ") " + link + " " + condition : condition;
            txtValue.Text = "";
        }

        private void buttonCondition_Click(object sender, EventArgs e)
        {
            if (sender == buttonClear)
                txtQuery.Text = "";
            else
                AddCondition(sender == buttonOr ? "OR" : "AND");
            if (QueryStringChanged != null)
                QueryStringChanged();
        }

        private void buttonValidation_Click(object sender, EventArgs e)
        {
            UpdateQueryResult();
        }

        private Button NewButton(string text, int left)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(left, 30);
            button.Size = new Size(76, 24);
            button.Click += new EventHandler(buttonCondition_Click);
            return button;
        }
    }
}
