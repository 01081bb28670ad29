/*
 * Keeps the columns of a table together with default colours and a default font for them.
 * CollectionBase calls OnValidate before a column is added or replaced. OnValidate gives an
 * unnamed column a free ColumnN name and fills in colours whose Alpha is zero and fonts without a
 * name from the defaults. OnInsert then records this collection as the column's owner. Each
 * Default* setter also raises a matching *Set flag that never returns to false.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;

using PropertyDescriptorNameSpace;

namespace FormDataNameSpace
{
	public class ColumnCollection : System.Collections.CollectionBase
	{
		private FormColor defaultBackColor;
		private FormColor defaultForeColor;
		private FormFont defaultFont;
		/// <summary>
		/// A flag becomes true on the first assignment of its Default* property; the objects
		/// created in the constructor do not set it.
		/// </summary>
		private bool defaultBackColorSet = false;
		private bool defaultForeColorSet = false;
		private bool defaultFontSet = false;


        public ColumnCollection()
        {
            // Par défaut on a les settings des columns
			defaultBackColor = new FormColor();
			defaultForeColor = new FormColor();
			defaultFont = new FormFont();

		}

        public FormColor DefaultBackColor
		{
			get
			{
				return defaultBackColor;
			}
			set
			{
				defaultBackColor = value;
				defaultBackColorSet = true;
			}
		}

		public FormColor DefaultForeColor
		{
			get
			{
				return defaultForeColor;
			}
			set
			{
				defaultForeColor = value;
				defaultForeColorSet = true;
			}
		}

		public FormFont DefaultFont
		{
			get
			{
				return defaultFont;
			}
			set
			{
				defaultFont = value;
				defaultFontSet = true;
			}
		}

		public bool DefaultBackColorSet
		{
			get
			{
				return defaultBackColorSet;
			}
		}

		public bool DefaultForeColorSet
		{
			get
			{
				return defaultForeColorSet;
			}
		}

		public bool DefaultFontSet
		{
			get
			{
				return defaultFontSet;
			}
		}

		/// <summary>
		/// Runs on Add and Insert, after validation. Replacing an entry through the indexer goes
		/// through OnSet instead, so a column set by index gets no owner here.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			if (value is Column)
			{
				((Column)value).OwnerColumnCollection = this;
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A column receives the collection's default objects themselves, not copies. Later
			// changes to such a default object show in every column that took it.
			if (value is Column)
			{
				// On met des noms par défaut s'il ne sont pas spécifiés
				if (((Column)value).Name == null || ((Column)value).Name == String.Empty)
				{
					// Numbering starts at the current count and climbs until the name is free.
					// With two columns and Column2 already taken, n goes 2 then 3, and the new
					// column becomes Column3.
					int n = Count;
					while (this["Column" + n.ToString()] != null)
						n++;
					((Column)value).Name = "Column" + n.ToString();
				}
				// On copie les settings par défaut dans la Colonne si elles n'ont pas de couleurs et de font
				if (((Column)value).BackColor.Alpha == 0)
					((Column)value).BackColor = DefaultBackColor;
				if (((Column)value).ForeColor.Alpha == 0)
					((Column)value).ForeColor = DefaultForeColor;
				if (((Column)value).Font.Name == null || ((Column)value).Font.Name == String.Empty)
					((Column)value).Font = DefaultFont;
			}
		}

		public Column this [int index]
		{
			get
			{
				return (Column)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// The getter returns the first column with this name, or null; the setter replaces every
		/// column with that name.
		/// </summary>
		public Column this [string Name]
		{
			get
			{
				for (int i = 0;i < List.Count;i ++)
				{
					if (((Column)List[i]).Name == Name)
						return (Column)List[i];
				}

				return null;
			}
			set
			{
				for (int i = 0;i < List.Count;i ++)
				{
					if (((Column)List[i]).Name == Name)
						List[i] = value;
				}
			}
		}

		public int Add(Column value)
		{
			return List.Add(value);
		}

		public int IndexOf(Column value)
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, Column value)
		{
			List.Insert(index, value);
		}
		
		public void Remove(Column value)
		{
			List.Remove(value);
		}

        public override string ToString()
        {
            return this.GetType().ToString();
        }
    }
}
