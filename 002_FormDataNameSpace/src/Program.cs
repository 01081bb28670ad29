using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Microsoft.CSharp;
using PropertyDescriptorNameSpace;


namespace FormDataNameSpace
{
	#region Program

	[
		TypeConverter(typeof(ProgramConverter)),
		Editor(typeof(ProgramEditor), typeof(UITypeEditor))
	]
	public class Program
	{
		private string code;


		#region Public Properties
		public Program()
		{
		}

		#endregion

		/// <summary>
		/// Compiles a fixed source file into a fixed assembly path and instantiates
		/// FormDesigner.Program with (Form, CsApp); its constructor is expected to do the script's
		/// work.
		/// </summary>
		public void Run(object Form, object CsApp)
		{
			string[] References = new string[]{
			"mscorlib.dll",
			"System.dll",
			"System.Data.dll",
			"System.Drawing.dll",
			"System.Windows.Forms.dll",
			"System.Xml.dll",
			"Interop.LabelManager2.dll",
			"Interop.FenritorRFTag.dll",
			"FormDescriptor.dll",
			"FormData.dll"
			};
			
			// Create a code compiler for the C# language.
			CSharpCodeProvider cscp = new CSharpCodeProvider();
			ICodeCompiler icc = cscp.CreateCompiler();
    
			// Obtain a reference to the code file.
			String dllName = @"d:\Program\Program\bin\debug\Output.dll";
			String codeFile = @"d:\Program\Program\bin\debug\Program.cs";

			// Begin building the compile parameters.
			CompilerParameters cp = new CompilerParameters(References, dllName,true);
    
		    // Invoke compilation.
			CompilerResults cr =  icc.CompileAssemblyFromFile(cp, codeFile);

			// A failed compile (including when Output.dll is still loaded and locked) stops here.
			if (cr.Errors.HasErrors)
				throw new InvalidOperationException(cr.Errors[0].ToString());
			Assembly ASM = Assembly.LoadFrom(dllName) ;
			Type programType = ASM.GetType("FormDesigner.Program");
			Activator.CreateInstance(programType, new object[] {Form, CsApp});
		}




	}
	#endregion
}
