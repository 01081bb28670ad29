using System;
using System.Windows.Forms;
using System.Data;
using PribeVex;
using System.Runtime.InteropServices;
using LabelManager2;

namespace PribeVex
{
	/// <summary>
	/// Summary description for NotUsedBatchPrint.
	/// </summary>
	public class NotUsedBatchPrint
	{
		System.Data.DataTable		m_dsPrintJob;				// la collection d'impression
		Lppx2Manager	m_Lppx2Manager				// Manager gérant l'application LabelPrimt
                        = null;
		LabelManager2.Application CsApp;

		/// <summary>
		/// Name of the Print BoolColumn
		/// </summary>
		string PrintColumnName = "BoolForPrint";

		/// <summary>
		/// Constructeur par défaut 
		/// </summary>
		public NotUsedBatchPrint()
		{
			//-- Init
			m_dsPrintJob = null;
		}//^

		~NotUsedBatchPrint()
		{
		}//^

		public void SetLppx2Manager(Lppx2Manager Lppx2Manager)
		{
			m_Lppx2Manager = Lppx2Manager;
		}


		public void SetPrintJob(System.Data.DataTable dsPrintJob)
		{
			m_dsPrintJob = dsPrintJob;
		}//^

		public bool Start()
		{
			CsApp = m_Lppx2Manager.GetApplication();
			if (CsApp == null || m_dsPrintJob == null)
				return false;

			Document doc = m_Lppx2Manager.GetActiveDocument();
			if (doc == null)
				return false;

			Array variables = m_Lppx2Manager.GetVariablesArray(doc);
			if (variables == null)
				return false;

			int iVarCount = variables.GetLength(0);

			foreach(DataRow dsrow in m_dsPrintJob.Rows)
			{
				//-- if printRow
				if((bool)dsrow[PrintColumnName] == true)
				{
					// Columns are read in table order and the loop stops at the print flag column,
					// so only columns placed before it reach the label.
					foreach (DataColumn dscolumn in m_dsPrintJob.Columns)
					{
						//Printing Columns Name start, so we can leave...
						if (dscolumn.ColumnName == PrintColumnName)
							break;

						for (int i =0; i<iVarCount; i++)
						{
							string strRead = (string)variables.GetValue(i,0);
							// Names match without regard to case. The same array is reused for
							// every row, so a variable with no matching column keeps the previous
							// row's value.
							if (strRead.ToUpper() == dscolumn.ColumnName.ToUpper())
							{
								//Read value as a String
								string strVal = dsrow[dscolumn.ColumnName].ToString();

								// cas particulier des bool converti en string en passant par ToString;
								if (dsrow[dscolumn.ColumnName].GetType()== typeof(System.Boolean))
								{
									// Booleans become "1" or "0" rather than the True or False
									// text that ToString gives.
									bool bVal = (bool)dsrow[dscolumn.ColumnName];
									if (bVal == true) strVal = "1";
									else strVal = "0";
								}

								variables.SetValue(strVal,i,1);
							}//^if
						}//^for						
					}//^foreach column			

					doc.WriteVariables(variables);
					// One copy is printed for each flagged row.
					doc.PrintDocument(1);
				}
			}

			System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);

			return true;
		}//^

		public bool Stop()
		{
			return true;
		}//^
	}//^
}
