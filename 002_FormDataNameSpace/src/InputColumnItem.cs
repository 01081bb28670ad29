/*
 * An input column item holds contents that are either fixed text or a reference to a variable, and
 * for variable contents it also holds a Cell that describes the editor used for the value. The
 * constructor subscribes to Contents.Changed: when the contents become Variable, a cell of the
 * current TypeOfCell is created, and when they change to anything else the cell is dropped.
 * GetValueDisplayed reaches the form's variable collection by reflection and builds the caption
 * shown for the item.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	[TypeConverter(typeof(PropertyDescriptorNameSpace.InputColumnItemConverter))]
	public class InputColumnItem : ColumnItem
	{
		//-------------------------------
		//    Constructor
		//-------------------------------
		public InputColumnItem()
		{   
			// The contents object must exist before the handler is attached, and the handler reads
			// typeOfCell.
			contents = new Contents();
			contents.Changed += new Contents.ContentsEventHandler(Contents_Changed);
			
			// Only the field is set here, not the property, so no cell is built yet and Cell stays
			// null until the contents become Variable.
			typeOfCell = TypeCell.TextBox;
		}

		//-------------------------------
		//    Attributes
		//-------------------------------
		private Contents contents;
		//-------------------------------
		//    Properties - browsable
		//-------------------------------
		[PropertyOrder(5), Category("Item")]
		public Contents Contents
		{
			get {return contents;}
			set {contents = value;}
		}

		//TypeCell : Variable only
		public enum TypeCell {TextBox, ComboBox, SpinBox};
		private TypeCell typeOfCell;
		/// <summary>
		/// RefreshProperties.All makes the grid query every property again after a change, so the
		/// newly built Cell appears. CustomBrowsable(false) keeps this property out of the list the
		/// custom converters build.
		/// </summary>
		[Category("Item"), PropertyOrder(40), CustomBrowsable(false), RefreshProperties(RefreshProperties.All)]
		public TypeCell TypeOfCell
		{
			get{return typeOfCell;}
			set
			{
				typeOfCell = value;
				// A new cell replaces the old one whenever the type is set, even to the same
				// value, so the previous cell's settings are lost. For fixed contents only the
				// stored type changes.
				if(contents.Type == Contents.TypeContents.Variable)
				{
					switch (typeOfCell)
					{
						case TypeCell.TextBox:
							Cell = new TextBoxCell();
							break;
						case TypeCell.ComboBox:
							Cell = new ComboBoxCell();
							break;
						case TypeCell.SpinBox:
							Cell = new SpinBoxCell();
							break;
					}
				}
			}
		}

		private Cell cell;
		//Variable only
		[Category("Item"), PropertyOrder(50), CustomBrowsable(false)]
		public Cell Cell
		{
			get{return cell;}
			set{cell = value;}
		}

		
		//-------------------------------
		//    Methods
		//-------------------------------
		//Display the value of the item: the variable name or the fixed text
		public override string GetValueDisplayed(object Form)
		{
			//Get Form
			Type FormType = Form.GetType();	
			// The form and its data are found by property name, so Form must expose FormDatas and
			// that object must expose Variables as a VariableCollection.
			PropertyInfo FormFormDatasProperty = FormType.GetProperty("FormDatas");
			object FormDatasObject = FormFormDatasProperty.GetValue(Form, null);
			Type FormDataType = FormDatasObject.GetType();	
			PropertyInfo FormDataTypeVariablesProperty = FormDataType.GetProperty("Variables");
			VariableCollection Variables = (VariableCollection) FormDataTypeVariablesProperty.GetValue(FormDatasObject, null);

			string value = null;
			switch(contents.Type)
			{
				case Contents.TypeContents.Fixed:
					value = ((FixedContents) Contents.Value).Text;
					break;
				case Contents.TypeContents.Variable:
					string VariableName = ((VariableContents) Contents.Value).VariableName;
					// If no variable has this name, value stays null and the method returns null.
					Variable Variable = Variables[VariableName];
					if(Variable != null)
					{
						// For example, a variable named Age with default 18 is shown as "Age
						// (18)".
						value = Variable.Name + " (";
						value = value + Variable.DefaultValue + ")";
					}
					break;
			}
			return value;
		}

		private void Contents_Changed()
		{
			if(this.Contents.Type == Contents.TypeContents.Variable)
			{
				// Assigning the stored type back runs the setter, which builds a cell of the kind
				// already chosen without changing that choice.
				if(cell == null)
					TypeOfCell = typeOfCell;
			}
			else
				cell = null;
		}
	}
}
