/*
 * Backs the formula-variable wizard page. The user either types a free expression (the Dummy
 * schema, offered as Advanced) or builds one from a list of operand Items joined by arithmetic or
 * concatenation operators. Every Item edit reaches Item_PropertyChanged, which rebuilds Expression
 * from the list and evaluates it on a scratch formula variable that the constructor adds to the
 * document. The result becomes CurrentValue and the preview. Giving the last operand its first
 * operator appends a new empty operand, so in normal use the last item carries no operator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;


using Dravenex;
using Dravenex.Windows;
using Dravenex.Numbers;
using LabelManager2;
using enumCounterBaseType = LabelManager2.enumCounterBase;


namespace VelreDex
{
	/// <summary>
	/// Counter settings come from VariableDescriptionCounter and apply only while counterActive is
	/// set; for the XLT program code, counting and the builder schemas are hidden.
	/// </summary>
	public class VariableDescriptionFormula : VariableDescriptionCounter, Dravenex.Windows.Data.IDataValidation
	{
		#region Member Variables -----------------------------------------------------------------

		/// <summary>
		/// Starts as Dummy, the first member of enumSchema, so a new description opens in
		/// free-expression mode with no items.
		/// </summary>
		private enumSchema _schema;
		private Item _currentItem = null;
		private ObservableCollection<Item> _items = new ObservableCollection<Item>();
		private string _expression = string.Empty;
		/// <summary>
		/// Operand choices are built once by GetAllItemDataSources and shared by every Item;
		/// nothing resets this field, so the list keeps the variables present at its first build.
		/// </summary>
		private ItemDataSource[] _allItemDataSources = null;
		/// <summary>
		/// Operator choices for the current schema; ResetItems sets this to null so the next
		/// CreateNewItem rebuilds it for the new schema.
		/// </summary>
		private GenericItemData<enumOperator>[] _allOperators = null;
		private GenericItemData<enumSchema>[] _allSchemas = null;

		#endregion


		#region Initialization -----------------------------------------------------------------

		/// <summary>
		/// ResetItems runs here with the Dummy schema, so no items exist and the expression starts
		/// as the Dummy resource text. ThisFormulaName is set before any operand list is built,
		/// which lets GetAllItemDataSources leave the edited formula out of its own operands. The
		/// scratch variable created last is the one CalculateDataFromExpression evaluates.
		/// </summary>
		public VariableDescriptionFormula(Wizard wizard) : base(wizard)
		{
			AllowChangeCurrentValue = false;

			ResetItems();
			Expression = GenerateExpression();

			if (Wizard.ObjectToEdit != null)
			{
				Variable var = (Variable)Wizard.ObjectToEdit;
				ThisFormulaName = var.Name;
			}

			// Create a temp var
			VariableDescription.TempVar = wizard.Document.Variables.Add(enumDataSource.enumDataSourceFormula, VariableDescription.TempVarName);
		}

		#endregion


		#region Properties -----------------------------------------------------------------------

		public string ThisFormulaName {get; set;}

		public override enumDataSource VariableType
		{
			get
			{
				return enumDataSource.enumDataSourceFormula;
			}
		}

		public override string OptionsWizardPageName
		{
			get { return "VariableFormulaWizardPage"; }
		}

		public override string NewVariableNameTemplate
		{
			get
			{
				return Wizards.GetString("VAR_NewNameFormula");
			}
		}

		public override bool AllowExtraCounterWizardPage
		{
			get
			{
				return counterActive;
			}
		}

		/// <summary>
		/// False only for the XLT program code; UseAsCounterVisibility applies the same test.
		/// </summary>
		public bool IsCounterAllowed
		{
			get
			{
				return ! (Wizard.Application.ProgramCode == ProductInfos.PROGRAM_XLT);
			}
		}

		public Visibility UseAsCounterVisibility
		{
			get
			{
				if (Wizard.Application.ProgramCode == ProductInfos.PROGRAM_XLT)
					return Visibility.Collapsed;
				else
					return Visibility.Visible;
			}
		}

		public override bool HasPadWidth
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Switching schema rebuilds the operand list. The builder schemas also regenerate
		/// Expression from their two new items, while Dummy keeps the current text and only
		/// re-raises its notification. This is why VariableToDescription can set Expression before
		/// Schema without losing the loaded text.
		/// </summary>
		public enumSchema Schema
		{
			get { return _schema; }
			set
			{
				if (_schema != value)
				{
					_schema = value;
					ResetItems();
					OnPropertyChanged( "Schema");
					OnPropertyChanged( "CurrentItem");
					if ((Schema == enumSchema.Arithmetics) || (Schema == enumSchema.Concatenation))
					{
						Expression = GenerateExpression();
					}
					if (Schema == enumSchema.Dummy)
					{
						OnPropertyChanged("Expression");
					}
				}
			}
		}

		/// <summary>
		/// A new selection changes the index that the move and delete checks depend on, so those
		/// are re-raised and Expression is rebuilt.
		/// </summary>
		public Item CurrentItem
		{
			get { return _currentItem; }
			set
			{
				if (value != _currentItem)
				{
					_currentItem = value;
					OnPropertyChanged( "CurrentItem" );
					OnPropertyChanged( "CanMoveItemLeft" );
					OnPropertyChanged( "CanMoveItemRight" );
					OnPropertyChanged( "CanDeleteItem" );
					Expression = GenerateExpression();
				}
			}
		}

		public bool IsVariableToEdit
		{
			get { return ( Wizard.VariableToEdit != null ); }
		}

		public string Expression
		{
			get { return _expression; }
			set
			{
				if (value != _expression)
				{
					_expression = value;
					OnPropertyChanged( "Expression" );
				}
			}
		}

		public ObservableCollection<Item> Items
		{
			get { return _items; }
		}

		#endregion


		#region Properties -----------------------------------------------------------------------

		/// <summary>
		/// IndexOf returns -1 for an item no longer in the list, so such a selection cannot move
		/// left.
		/// </summary>
		public bool CanMoveItemLeft
		{
			get
			{
				return
					( _currentItem != null ) &&
					( _items.IndexOf( _currentItem ) > 0 );
			}
		}

		public bool CanMoveItemRight
		{
			get
			{
				return
					( _currentItem != null ) &&
					( _items.IndexOf( _currentItem ) < _items.Count - 1 );
			}
		}

		/// <summary>
		/// At least two operands are always kept, matching the guard in DeleteItem.
		/// </summary>
		public bool CanDeleteItem
		{
			get
			{
				return
					( _currentItem != null ) &&
					( _items.Count > 2 );
			}
		}

		/// <summary>
		/// Built on first read and cached, so the program code is checked only once; Dummy is
		/// always the last entry.
		/// </summary>
		public GenericItemData<enumSchema>[] AllSchemas
		{
			get
			{
				if (_allSchemas == null)
				{
					List<GenericItemData<enumSchema>> schemas = new List<GenericItemData<enumSchema>>();
					if (Wizard.Application.ProgramCode != ProductInfos.PROGRAM_XLT)
					{
						// Hide concatenation and arithmetics for XLT
						schemas.Add(new GenericItemData<enumSchema>(Wizards.GetString("VAR_Formula_Schema_Concatenation"), enumSchema.Concatenation));
						schemas.Add(new GenericItemData<enumSchema>(Wizards.GetString("VAR_Formula_Schema_Arithmetic"), enumSchema.Arithmetics));
					}
					schemas.Add(new GenericItemData<enumSchema>(Wizards.GetString("VAR_Formula_Schema_Advanced"), enumSchema.Dummy));
					_allSchemas = schemas.ToArray();
				}
				return _allSchemas;
			}
		}

		#endregion

		#region Public Methods -------------------------------------------------------------------


		public override void CopyFrom(VariableDescription desc)
		{
			base.CopyFrom (desc);
		}

		/// <summary>
		/// Assigns Expression to the scratch formula and calls Test. On success it returns true
		/// with the computed value; when Test fails or anything throws, it returns false with the
		/// placeholder preview text. bErr therefore stays true on success.
		/// </summary>
		private bool CalculateDataFromExpression(Document doc, out string data)
		{
			bool bErr = true;

			// Use formula object to check expression coherency
			try
			{
				Formula tmpVar = ( Formula )VariableDescription.TempVar;
				tmpVar.Expression = Expression;

				// if test fails, set a place holder name and return false.
				if (tmpVar.Test()== true)
					data = tmpVar.Value;
				else
				{
					data = Wizards.GetString("VAR_PreviewDataFormula");
					bErr = false;
				}
			}

			catch (Exception )
			{
				data = Wizards.GetString("VAR_PreviewDataFormula");
				bErr = false;
			}

			return bErr;
		}

		/// <summary>
		/// CurrentValue is set from the evaluated formula before anything else, so the base counter
		/// preview starts from it. That base preview is used only while counting is active and the
		/// wizard is on a page other than the formula page. Otherwise a successful result is
		/// formatted with FormatPreview, and a failure shows the placeholder unformatted.
		/// </summary>
		public override void UpdatePreviewText(Document doc)
		{
			string data;

			bool bWorks = CalculateDataFromExpression(doc, out data);
			CurrentValue = data;

			if (CounterActive && ! (Wizard.Pages[ Wizard.CurrentPage ] is VariableFormulaWizardPage))
			{
				base.UpdatePreviewText(doc);
				return;
			}

			PreviewText = bWorks ? FormatPreview(data) : data;
		}

		public override void UpdateVariables(Variable[] vars, Document doc)
		{
			base.UpdateVariables(vars, doc);

			// The typed foreach casts each element to Formula and throws InvalidCastException for
			// any other kind of variable.
			foreach (Formula formula in vars)
			{
				UpdateFormula(formula);
			}
		}

		/// <summary>
		/// Operands move but operators stay at their positions, because SwapOperation exchanges the
		/// operators of the two items. Example: A(+), B(*), C(none) with B selected becomes B(+),
		/// A(*), C, giving B + A * C. The swap raises Operator on both items, which rebuilds
		/// Expression through Item_PropertyChanged. CurrentItem already equals item, so its setter
		/// does nothing here.
		/// </summary>
		public void MoveItemLeft()
		{
			if (_currentItem != null)
			{
				int i = _items.IndexOf(_currentItem);
				if (i >= 1)
				{
					Item item = _currentItem;
					_items.RemoveAt(i);
					_items.Insert(i - 1, item);
					Item.SwapOperation(_items[i], _items[i - 1]);
					this.CurrentItem = item;
					this.UpdatePreviewText(Wizard.Document);
					OnPropertyChanged("PreviewText");
				}
			}
		}

		/// <summary>
		/// Mirrors MoveItemLeft. Moving the next-to-last item right hands it the last position's
		/// empty operator, so the last item still has none.
		/// </summary>
		public void MoveItemRight()
		{
			if (_currentItem != null)
			{
				int i = _items.IndexOf(_currentItem);
				if (i >= 0 && i < _items.Count - 1)
				{
					Item item = _currentItem;
					_items.RemoveAt(i);
					_items.Insert(i + 1, item);
					Item.SwapOperation(_items[i], _items[i + 1]);
					this.CurrentItem = item;
					this.UpdatePreviewText(Wizard.Document);
					OnPropertyChanged("PreviewText");
				}
			}
		}

		/// <summary>
		/// The removed item's operator is dropped: deleting B from A(+), B(*), C(none) leaves A +
		/// C. After a middle deletion, the item that slid into the gap becomes current, which
		/// rebuilds Expression. When the last item is removed, the new last item's operator is
		/// reset to default; this schedules an Operator notification and so a rebuild. For example,
		/// deleting C leaves A + B.
		/// </summary>
		public void DeleteItem()
		{
			if (_currentItem != null && _items.Count > 2)
			{
				int i = _items.IndexOf(_currentItem);
				if (i >= 0)
				{
					_items.RemoveAt(i);
					if (i <= (_items.Count - 1))
						CurrentItem = _items[i];
					if (i == (_items.Count))
						_items[_items.Count - 1].Operator = default(enumOperator);
					this.UpdatePreviewText(Wizard.Document);
					OnPropertyChanged("PreviewText");
				}
			}
		}

		/// <summary>
		/// Loads this description's expression, suffix, length and prefix into the given formula,
		/// shows the formula's own dialog, and copies the edited values back only when ShowDialog
		/// returns -1. The formula's original four values are written back afterwards whether or
		/// not the dialog was accepted.
		/// </summary>
		public void AdvancedFormulaEdit(LabelManager2.Formula var)
		{
			if ( var == null ) {return;}

			// Store variable properties
			string OldExpression  = var.Expression;
			string OldSuffix      = var.Suffix;
			int    OldMaxLength   = (int)var.Length;
			string OldPrefix      = var.Prefix;

		  // Set variable properties
		  var.Expression = this.Expression;
			var.Suffix     = this.Suffix;
			var.Length     = this.MaxLength;
			var.Prefix     = this.Prefix;

			int ret = var.ShowDialog(0);
			if (-1 == ret)
			{
        // Get variable properties
        Expression = var.Expression;
        Suffix     = var.Suffix;
        MaxLength  = var.Length;
        Prefix     = var.Prefix;

				UpdatePreviewText(Wizard.Document);
			}

			// Restore variable properties
			var.Expression = OldExpression;
			var.Suffix     = OldSuffix;
			var.Length     = OldMaxLength;
			var.Prefix     = OldPrefix;
		}

		#endregion


		#region Public Classes -------------------------------------------------------------------

		public enum enumSchema
		{
			Dummy,
			Arithmetics,
			Concatenation,
		}

		/// <summary>
		/// Add starts at 1, so default(enumOperator) is 0 and has no named member. The code uses 0
		/// as "no operator", both for the last item and for the empty first entry of each operator
		/// list.
		/// </summary>
		public enum enumOperator
		{
			Add = 1,
			Substract,
			Multiply,
			Divide,
			Concatenate,
		}

		/// <summary>
		/// One entry in an operand's source list: either the constant entry or a document
		/// variable's type, name, value and icon, read when the list was built.
		/// </summary>
		public class ItemDataSource
		{
			private enumDataSource _dataSource;
			private string _name = string.Empty;
			private string _value = string.Empty;
			private ImageSource _icon;

			public ItemDataSource(enumDataSource dataSource, string name, string val, ImageSource icon)
			{
				_dataSource = dataSource;
				_name = name;
				_value = val;
				_icon = icon;
			}

			public enumDataSource DataSource
			{
				get { return _dataSource; }
				set { _dataSource = value; }
			}

			public string Name
			{
				get { return _name; }
				set { _name = value; }
			}

			public string Value
			{
				get { return _value; }
				set { _value = value; }
			}

			public ImageSource Icon
			{
				get { return _icon; }
				set { _icon = value; }
			}

			public bool IsConstant
			{
				get { return _dataSource == enumDataSource.enumDataSourceConstant; }
			}

			public bool IsVariable
			{
				get { return _dataSource != enumDataSource.enumDataSourceConstant; }
			}

		}

		/// <summary>
		/// One operand of a built formula: its source, the constant Value used when that source is
		/// the constant entry, and the operator joining it to the next operand.
		/// </summary>
		public class Item : BindableObject
		{
			private ItemDataSource _dataSource;
			private enumOperator _operator;

			private ItemDataSource[] _allDataSources;
			private GenericItemData<enumOperator>[] _allOperators;

			private string _value = string.Empty;

			/// <summary>
			/// A new item starts on the first source, which GetAllItemDataSources makes the
			/// constant entry. bDefaultOperator chooses between no operator and index 1 of the
			/// list, which is the schema's first real operator.
			/// </summary>
			public Item(ItemDataSource[] allDataSources, GenericItemData<enumOperator>[] allOperators, bool bDefaultOperator)
			{
				_allDataSources = allDataSources;
				_allOperators = allOperators;
				_dataSource = _allDataSources[ 0 ];
				_operator = bDefaultOperator ? default(enumOperator) : _allOperators[ 1 ].Code;
			}

			public event EventHandler OperatorFirstTimeSet;

			/// <summary>
			/// VariableValue, IsConstant and IsVariable are derived from the source, so their
			/// notifications are raised here too.
			/// </summary>
			public ItemDataSource DataSource
			{
				get { return _dataSource; }
				set
				{
					if (value != _dataSource)
					{
						_dataSource = value;
						OnPropertyChanged( "DataSource" );
						OnPropertyChanged( "VariableValue" );
						OnPropertyChanged( "IsConstant" );
						OnPropertyChanged( "IsVariable" );
					}
				}
			}

			public string Value
			{
				get { return _value; }
				set
				{
					if (value != _value)
					{
						_value = value;
						OnPropertyChanged( "Value" );
					}
				}
			}

			public enumOperator Operator
			{
				get { return _operator; }
				set
				{
					if (value != _operator)
					{
						// The default value means "no operator" and is not accepted from the UI.
						// The field is set but no change event is raised here; RestoreOperator
						// later raises "Operator" through the current dispatcher so that bindings
						// read the stored value back.
						if (value == default(enumOperator))
						{
							_operator = value;
							System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.WaitCallback( RestoreOperator ), this );
							return;
						}
						enumOperator oldValue = _operator;
						_operator = value;
						OnPropertyChanged( "Operator" );
						// A first real operator on an item that had none raises
						// OperatorFirstTimeSet after the Operator notification; the owner's
						// handler then appends a new empty operand.
						if (oldValue == default(enumOperator))
							OnOperatorFirstTimeSet();
					}
				}
			}

			public bool IsConstant
			{
				// A null source counts as constant.
				get { return ( _dataSource == null ) || ( _dataSource.DataSource == enumDataSource.enumDataSourceConstant ); }
			}

			public bool IsVariable
			{
				get { return ( IsConstant == false ); }
			}

			public string VariableValue
			{
				get
				{
					if (_dataSource == null)
						return string.Empty;
					return _dataSource.Value;
				}
			}

			public ItemDataSource[] AllDataSources
			{
				get { return _allDataSources; }
			}

			public GenericItemData<enumOperator>[] AllOperators
			{
				get { return _allOperators; }
			}

			/// <summary>
			/// Writes the fields directly and bypasses the Operator setter, so neither the
			/// default-value scheduling nor OperatorFirstTimeSet runs. RestoreOperator then raises
			/// Operator on each item at once.
			/// </summary>
			public static void SwapOperation(Item item1, Item item2)
			{
				enumOperator tmp = item1._operator;
				item1._operator = item2._operator;
				item2._operator = tmp;
				item1.RestoreOperator(item1);
				item2.RestoreOperator(item2);
			}

			protected virtual void OnOperatorFirstTimeSet()
			{
				EventHandler h = OperatorFirstTimeSet;
				if (h != null)
					h( this, EventArgs.Empty );
			}

			/// <summary>
			/// The parameter matches the WaitCallback signature used for the dispatcher call in the
			/// Operator setter.
			/// </summary>
			private void RestoreOperator(object o)
			{
				OnPropertyChanged( "Operator" );
			}

		}

		#endregion


		#region Private Methods ------------------------------------------------------------------

		/// <summary>
		/// Nulling _allOperators first makes the CreateNewItem calls rebuild the operator list for
		/// the current schema. The builder schemas start with two items: the first joined by index
		/// 1 of that list (+ or &amp;), the last with none, and both with constant value "0", so
		/// arithmetic gives 0 + 0. Setting Operator on item 0 repeats its current value and raises
		/// nothing, while each Value assignment triggers Item_PropertyChanged.
		/// </summary>
		public void ResetItems()
		{
			_items.Clear();
			_allOperators = null;
			switch (Schema)
			{
				case enumSchema.Dummy:
					break;
				case enumSchema.Arithmetics:
				case enumSchema.Concatenation:
					_items.Add( CreateNewItem( false ) );
					_items.Add( CreateNewItem( true ) );
					_items[ 0 ].Operator = _allOperators[1].Code;
					_items[ 0 ].Value = "0";
					_items[ 1 ].Value = "0";
					break;
			}
		}

		/// <summary>
		/// Built once and cached, with the constant entry always at index 0. Document variables are
		/// read through a 1-based collection, skipping the scratch variable and, while editing,
		/// this formula itself. Each COM object is released in a finally block, even when reading
		/// it fails.
		/// </summary>
		protected ItemDataSource[] GetAllItemDataSources()
		{
			if (_allItemDataSources == null)
			{
				List<ItemDataSource> dataSource = new List<ItemDataSource>();

				dataSource.Add( new ItemDataSource(enumDataSource.enumDataSourceConstant,
					Wizards.GetString("VAR_Formula_Operand_Constant"),
					string.Empty,
					Wizards.GetImage( "IcoTypeIn.png" ) ) );

				Variables allVariables = null;
				try
				{
					allVariables = Wizard.Document.Variables;
					for (int i = 1; i <= allVariables.Count; i++)
					{
						Variable v = null;
						try
						{
							v = allVariables.Item( i );
							if (v.Name == VariableDescription.TempVarName)
								continue;
							if (Wizard.ObjectToEdit != null && v.Name == ThisFormulaName)
								continue;

							VariableType varType = VariableDescription.GetVariableType(v.DataSource);

							dataSource.Add(new ItemDataSource(v.DataSource, v.Name, v.Value, varType.Icon));
						}
						finally
						{
							if (v != null)
								Marshal.ReleaseComObject(v);
						}
					}
				}
				finally
				{
					if (allVariables != null)
						Marshal.ReleaseComObject(allVariables);
				}

				_allItemDataSources = dataSource.ToArray();
			}
			return _allItemDataSources;
		}

		/// <summary>
		/// Index 0 is the empty "no operator" choice in both builder lists, and index 1 is the
		/// default first operator. Any schema other than Dummy and Concatenation gets the
		/// arithmetic list.
		/// </summary>
		protected GenericItemData<enumOperator>[] GetAllOperators()
		{
			if (_allOperators == null)
			{
				switch (Schema)
				{
					case enumSchema.Dummy:
						_allOperators = new GenericItemData<enumOperator>[0];
						break;
					case enumSchema.Arithmetics:
					default:
						_allOperators = new GenericItemData<enumOperator>[]{
							new GenericItemData<enumOperator>("", default(enumOperator)),
							new GenericItemData<enumOperator>("+", enumOperator.Add),
							new GenericItemData<enumOperator>("-", enumOperator.Substract),
							new GenericItemData<enumOperator>("*", enumOperator.Multiply),
							new GenericItemData<enumOperator>("/", enumOperator.Divide),
						};
						break;
					case enumSchema.Concatenation:
						_allOperators = new GenericItemData<enumOperator>[]{
							new GenericItemData<enumOperator>("", default(enumOperator)),
							new GenericItemData<enumOperator>("&", enumOperator.Concatenate),
						};
						break;
				}
			}
			return _allOperators;
		}

		/// <summary>
		/// An unrecognised schema falls back to the Dummy text.
		/// </summary>
		protected string GenerateExpression()
		{
			switch (Schema)
			{
				case enumSchema.Dummy:
					return GenerateExpressionDummy();
				case enumSchema.Arithmetics:
					return GenerateExpressionArithmetics();
				case enumSchema.Concatenation:
					return GenerateExpressionConcatenation();
			}
			return GenerateExpressionDummy();
		}

		protected string GenerateExpressionDummy()
		{
			return Wizards.GetString("VAR_FormulaDummyValue");
		}

		/// <summary>
		/// Constants contribute their typed text and variables their name. Every item but the last
		/// appends its own operator, and a missing operator is written as +. Example: constant 2
		/// with *, then variable Qty, gives 2 * Qty. An empty list yields 0.
		/// </summary>
		protected string GenerateExpressionArithmetics()
		{
			if (Items.Count == 0)
				return "0";

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Items.Count; i++)
			{
				Item item = Items[i];
				if (item.DataSource.IsConstant)
				{
					sb.Append(item.Value);
				}
				else
				{
					sb.Append(item.DataSource.Name);
				}
				if (i < ( Items.Count - 1 ))
				{
					switch (item.Operator)
					{
						case enumOperator.Add:
						default:
							sb.Append(" + ");
							break;
						case enumOperator.Substract:
							sb.Append(" - ");
							break;
						case enumOperator.Multiply:
							sb.Append(" * ");
							break;
						case enumOperator.Divide:
							sb.Append(" / ");
							break;
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Operators are ignored here: items are always joined by &amp;, and constants are wrapped
		/// in double quotes. Example: constant Lot followed by variable Batch gives "Lot" &amp;
		/// Batch.
		/// </summary>
		protected string GenerateExpressionConcatenation()
		{
			if (Items.Count == 0)
				return string.Empty;

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Items.Count; i++)
			{
				Item item = Items[i];
				if (item.DataSource.IsConstant)
				{
					sb.Append("\"" + item.Value + "\"");
				}
				else
				{
					sb.Append(item.DataSource.Name);
				}
				if (i < ( Items.Count - 1 ))
				{
					sb.Append(" & ");
				}
			}
			return sb.ToString();
		}

		protected void UpdateFormula(Formula var)
		{
			var.Expression = Expression;
		}

    /// <summary>
    /// Loads an existing formula into this description. Expression is set before Schema, so
    /// switching to Dummy, which does not regenerate the text, keeps the loaded expression. Editing
    /// therefore always reopens in Advanced mode. Padding counts as on when the pad character is
    /// non-empty.
    /// </summary>
    public void VariableToDescription(LabelManager2.Formula var)
    {
      CurrentValue = var.Value;
      MaxLength = (int)var.Length;
			Prefix = var.Prefix;
			Suffix = var.Suffix;
			Pad = var.PadCharacter.Length > 0;
			if (Pad)
			{
				PadString = var.PadCharacter;
				PadWidth = (int)var.PadLength;
			}

      counterActive = var.CounterUse !=  enumThree.enumThreeNo;

			Expression = var.Expression;
			Schema = enumSchema.Dummy;

			if (CounterActive)
			{
				Interval = (int)var.LabelCopies;

				if ((var.BaseType == enumCounterBaseType.enumCounterBaseCustom) && !string.IsNullOrEmpty(var.CustomSet))
					CustomCharacters = var.CustomSet;

				// A leading plus sign is trimmed from the increment text, so +5 becomes 5.
				increment = var.Increment.ToString().TrimStart(new char[] { '+' });
				minValue = var.ResetToValue.ToString();
				maxValue = var.MaxValue.ToString();

				counterBase = var.BaseType;

				if (var.ValuesInDecimalBase != enumThree.enumThreeNo)
					ValuesInDecimalOn();

	  		// Runs last, after the base and the decimal-value setting above have been loaded.
	  		UpdateBigNumberDescriptorsBase();
			}
		}

		#endregion


		#region Event Handlers -------------------------------------------------------------------

		/// <summary>
		/// Runs when an item gets its first operator, normally the last one, so the list grows by
		/// one operand. The new operand has no operator and keeps the last position empty.
		/// </summary>
		private void Item_OperatorFirstTimeSet(object sender, EventArgs e)
		{
			_items.Add( CreateNewItem( true ) );
		}

		/// <summary>
		/// Any property change on any item rebuilds the expression and the preview; CurrentItem is
		/// re-raised so bindings on it are read again.
		/// </summary>
		private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			Expression = GenerateExpression();
			UpdatePreviewText(Wizard.Document);
			OnPropertyChanged( "Expression" );
			OnPropertyChanged( "CurrentItem" );
		}

		#endregion



		#region Validation Implementation --------------------------------------------------------

		/// <summary>
		/// Wiring both handlers is what lets operator and value edits flow back into Expression and
		/// grow the list.
		/// </summary>
		protected Item CreateNewItem(bool bDefaultOperator)
		{
			Item item = new Item(GetAllItemDataSources(), GetAllOperators(), bDefaultOperator);
			item.OperatorFirstTimeSet += Item_OperatorFirstTimeSet;
			item.PropertyChanged += Item_PropertyChanged;
			return item;
		}

		/// <summary>
		/// An error from the base class is returned on its own. An empty column name runs every
		/// check below; otherwise only the matching one runs. The counter check rebuilds a
		/// CounterValue from CurrentValue, parsed as decimal when ValuesInDecimalBase is set, and
		/// treats any exception as an invalid value. Messages are joined by newlines and trimmed,
		/// and null means no error.
		/// </summary>
		public string GetError(string columnName)
		{
			string s = base.GetError(columnName);
			if (string.IsNullOrEmpty(s) == false)
				return s;

			StringBuilder errors = new StringBuilder();

			bool bAllTests = ( string.IsNullOrEmpty( columnName ) == true );

			if (bAllTests || columnName == "VariableName")
			{
				errors.Append(CheckVariableInput());
			}

			if (bAllTests || columnName == "PreviewText")
			{
				if (CounterActive)
				{
					try
					{
						if (ValuesInDecimalBase)
							new CounterValue(CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
						else
							new CounterValue(CounterBase, CurrentValue, CustomCharacters);
					}
					catch (Exception)
					{
						errors.Append(Wizards.GetString("VAR_InvalidCounterValue"));
						errors.Append(Environment.NewLine);
					}
				}
			}

			if (bAllTests || columnName == "PadWidth")
			{
				if (Pad)
				{
					// Valid pad widths run from PadLengthDesc.Minimum up to MaxLength, both
					// inclusive.
					if (PadWidth < PadLengthDesc.Minimum ||
						PadWidth > MaxLength)
					{
						errors.AppendFormat( Wizards.GetString( "VAR_PadOutOfRange" ), PadLengthDesc.Minimum, MaxLength );
						errors.Append( Environment.NewLine );
					}
				}
			}

			if (bAllTests || columnName == "MaxLength")
			{
				if (CounterActive)
				{
					try
					{
						if (ValuesInDecimalBase)
							new CounterValue(CounterBase, decimal.Parse(CurrentValue), CustomCharacters);
						else
							new CounterValue(CounterBase, CurrentValue, CustomCharacters);
					}
					catch (Exception)
					{
					}
				}
			}

			if (bAllTests || columnName == "CurrentItem")
			{
				// Use formula object to check expression coherency
				string tmp1;
				// Only the arithmetic schema is evaluated here; Dummy is checked under Expression,
				// and Concatenation under neither.
				if (Schema == enumSchema.Arithmetics)
					if (!CalculateDataFromExpression(Wizard.Document, out tmp1))
						errors.Append(Wizards.GetString("VAR_FormulaError") + Environment.NewLine);
			}

			if (bAllTests || columnName == "Expression")
			{
				// Use formula object to check expression coherency
				string tmp1;
				if (Schema == enumSchema.Dummy)
					if (!CalculateDataFromExpression(Wizard.Document, out tmp1))
						errors.Append(Wizards.GetString("VAR_InvalidFormulaExpressin") + Environment.NewLine);
			}

			return errors.Length > 0 ? errors.ToString().Trim() : null;
		}

		/// <summary>
		/// Always null, so this description never reports warnings.
		/// </summary>
		public string GetWarning(string columnName)
		{
			return null;
		}

		#endregion
	}
}
