/*
 * Pairs a variable name with the kind of object that hosts it and supplies the localized list of
 * those kinds. The current coordinates and maximum width are static, so every instance shares
 * them.
 */
using System;
using System.Text;
using LabelManager2;
using Dravenex;
using Dravenex.Windows;

namespace VelreDex
{
	public class VariableHostObject : BindableObject
	{
		public VariableHostObject()
		{
			// Each new instance discards the cached list, so the next read of AllHostObjectTypes
			// rebuilds it from the current localized strings.
			_allHostObjectTypes = null;
		}

		public static int CurrentYCoordinate { get; set; }
		public static int CurrentXCoordinate { get; set; }
		public static int MaxWidth { get; set; }

		private VariableHostObjectType _hostObjectType;
		private static Dravenex.Windows.GenericItemData<VariableHostObjectType>[] _allHostObjectTypes;

		private string _variable = String.Empty;
		public string Variable
		{
			get
			{
				return _variable;
			}
			set
			{
				if (value != _variable)
				{
					_variable = value;
					OnPropertyChanged("Variable");
				}
			}
		}

		public VariableHostObjectType HostObjectType
		{
			get
			{
				return _hostObjectType;
			}

			set
			{
				if (value != _hostObjectType)
				{
					_hostObjectType = value;
					OnPropertyChanged("HostObjectType");
				}
			}
		}

		public static Dravenex.Windows.GenericItemData<VariableHostObjectType>[] AllHostObjectTypes
		{
			get
			{
				// Built on the first read after a reset, with None, Text, Barcode and Image in
				// that order.
				if (_allHostObjectTypes == null)
				{
					_allHostObjectTypes = new GenericItemData<VariableHostObjectType>[] 
					{
						new GenericItemData<VariableHostObjectType>(Wizards.GetString("VAR_HostObjectNone"), VariableHostObjectType.None),
						new GenericItemData<VariableHostObjectType>(Wizards.GetString("VAR_HostObjectText"), VariableHostObjectType.Text),
						new GenericItemData<VariableHostObjectType>(Wizards.GetString("VAR_HostObjectBarcode"), VariableHostObjectType.Barcode),
						new GenericItemData<VariableHostObjectType>(Wizards.GetString("VAR_HostObjectImage"), VariableHostObjectType.Image)
					};
				}

				return _allHostObjectTypes;
			}
		}

		public override string ToString()
		{
			// For example "Total => Barcode". An undefined enum value has no name, so only "Total
			// => " remains.
			return _variable + " => " + Enum.GetName(typeof(VariableHostObjectType), _hostObjectType);
		}
	}
}
