// Stand-in for the label-design host (LabelManager2): the variables of a label document (the
// data sources: free, counter, date, formula, form, database, table lookup).
using System;
using System.Collections;
using System.Collections.Generic;

namespace LabelManager2
{
    /// <summary>
    /// Kind of a variable. The host's type library spells the same kinds in several ways; all of
    /// them are here as aliases.
    /// </summary>
    public enum enumDataSource
    {
        _dsVarTypeUndefined = -1,
        lppxDataSourceFree = 0,
        lppxDataSourceCounter = 1,
        lppxDataSourceDate = 2,
        lppxDataSourceFormula = 3,
        lppxDataSourceForm = 4,
        lppxDataSourceDatabase = 5,
        lppxDataSourceTableLookup = 6,

        _dsVarTypeFree = lppxDataSourceFree,
        _dsVarTypeCounter = lppxDataSourceCounter,
        _dsVarTypeDate = lppxDataSourceDate,
        _dsVarTypeFormula = lppxDataSourceFormula,
        _dsVarTypeImportForm = lppxDataSourceForm,
        _dsVarTypeDatabase = lppxDataSourceDatabase,
        _dsVarTypeLinkTable = lppxDataSourceTableLookup,

        enumVariableFree = lppxDataSourceFree,
        enumVariableCounter = lppxDataSourceCounter,
        enumVariableDate = lppxDataSourceDate,
        enumVariableFormula = lppxDataSourceFormula,
        enumVariableForm = lppxDataSourceForm,
        enumVariableODBC = lppxDataSourceDatabase,
        enumVariableTableLookup = lppxDataSourceTableLookup,

        enumDataSourceConstant = lppxDataSourceFree,
        enumDataSourceFormula = lppxDataSourceFormula,
        enumDS_FORMULA = lppxDataSourceFormula,
        dsCounter = lppxDataSourceCounter,
        dsForm = lppxDataSourceForm,
        lpDate = lppxDataSourceDate,
        edsKeyboard = lppxDataSourceForm,
        edsDatabase = lppxDataSourceDatabase,

        // Read selectors of Document.ReadVariables: the prompted (form) variables, or the others.
        lppxOtherVariable = 100,
        lppxPromptVariable = 101,
    }

    /// <summary>
    /// The variables of a document, in file order; Item takes a 1-based index or a name.
    /// </summary>
    public partial class Variables : IEnumerable
    {
        private readonly Document _document;
        internal readonly List<Variable> List = new List<Variable>();

        internal Variables(Document document)
        {
            _document = document;
        }

        public int Count { get { return List.Count; } }

        /// <summary>A variable by 1-based index or by name; throws when there is none.</summary>
        public Variable Item(object index)
        {
            Variable v = _Item(index);
            if (v == null) throw new ArgumentException("No such variable: " + index);
            return v;
        }

        /// <summary>A variable by 1-based index or by name; null when there is none.</summary>
        public Variable _Item(object index)
        {
            string name = index as string;
            if (name != null) return List.Find(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
            int i = Convert.ToInt32(index) - 1;
            return i >= 0 && i < List.Count ? List[i] : null;
        }

        /// <summary>Adds a variable of the given kind.</summary>
        public Variable Add(enumDataSource dataSource, string name)
        {
            Variable v = Variable.Create(dataSource);
            v.Name = name;
            v.Owner = _document;
            List.Add(v);
            _document.IsModified = true;
            return v;
        }

        public void Remove(object index)
        {
            if (List.Remove(Item(index))) _document.IsModified = true;
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    /// <summary>
    /// A variable of a label document: name, kind and value, plus the settings of its kind.
    /// </summary>
    public partial class Variable : LabelItem
    {
        private static readonly string[] KindNames = { "Free", "Counter", "Date", "Formula", "Form", "Database", "TableLookup" };

        public string Name { get; set; }

        public enumDataSource DataSource { get; internal set; }

        /// <summary>Kind as written in the label file (Free, Counter, Date, ...).</summary>
        public string Kind
        {
            get { return DataSource == enumDataSource._dsVarTypeUndefined ? "Undefined" : KindNames[(int)DataSource]; }
        }

        public virtual string Value { get { return GetText("Value"); } set { SetText("Value", value); } }

        internal static enumDataSource ParseKind(string kind)
        {
            int i = Array.IndexOf(KindNames, kind);
            if (i < 0) throw new FormatException("Unknown variable kind: " + kind);
            return (enumDataSource)i;
        }

        internal static Variable Create(enumDataSource dataSource)
        {
            Variable v;
            switch (dataSource)
            {
                case enumDataSource.lppxDataSourceFree:
                case enumDataSource.lppxDataSourceForm:
                    v = new Free();
                    break;
                case enumDataSource.lppxDataSourceCounter: v = new Counter(); break;
                case enumDataSource.lppxDataSourceDate: v = new DateTime(); break;
                case enumDataSource.lppxDataSourceFormula: v = new Formula(); break;
                case enumDataSource.lppxDataSourceDatabase:
                case enumDataSource.lppxDataSourceTableLookup: v = new Database(); break;
                default: v = new Variable(); break;
            }
            v.DataSource = dataSource;
            return v;
        }
    }

    /// <summary>A free variable (also the kind of the form variables, keyed in by the user).</summary>
    public partial class Free : Counter
    {
    }

    /// <summary>A counter variable.</summary>
    public partial class Counter : Variable
    {
    }

    /// <summary>A date variable.</summary>
    public partial class DateTime : Variable
    {
    }

    /// <summary>A formula variable.</summary>
    public partial class Formula : Variable
    {
        public string Expression { get { return GetText("Expression"); } set { SetText("Expression", value); } }
    }
}
