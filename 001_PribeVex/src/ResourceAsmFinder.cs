using System;
using System.Reflection;
using Microsoft.Win32;

namespace PribeVex
{
	/// <summary>
	/// Loads the satellite assemblies of the listed assemblies for the current UI culture,
	/// and resolves assemblies that cannot be loaded for a specific culture by loading
	/// their culture neutral version, or the assembly file found beside the executing assembly.
	/// </summary>
	public class ResourceAsmFinder
	{
		/// <summary>
		/// Culture-neutral name currently being loaded. A resolve request for the same name returns
		/// null instead of recursing.
		/// </summary>
		private string CurrentResearchAsm;

		// Names of assemblies handled.
		// Upon loading of an assembly whose name is part of this list, its satellite assembly is loaded

		public string [] LocalizedAssembliesNames;

		public ResourceAsmFinder() {}

		/// <summary>
		/// LocalizedAssembliesNames must be set first. If it is null, the scans throw inside the
		/// catch blocks and nothing is localised. Handlers are hooked before the scan so assemblies
		/// loaded meanwhile are covered too.
		/// </summary>
		public void Process() {
			// Listens for assembly resolution before .Net really
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			// Listens after the new assembly's loading
			AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

			try {
				// Then loads satellite assemblies of the previously loaded assemblies
				Assembly[] LoadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
				foreach(Assembly Asm in LoadedAssemblies) {
					foreach(string AsmName in LocalizedAssembliesNames) {
						if(Asm.GetName().Name == AsmName) {
							// Here we load the satellite assembly
							Asm.GetSatelliteAssembly(System.Threading.Thread.CurrentThread.CurrentUICulture);
						}
					}
				}
			} catch (Exception) {}
		}

		private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args) {
			try {
				// Localises assemblies that are supposed to be localised, resource assemblies excepted
				string AsmName = args.LoadedAssembly.GetName().Name;
				// Skips satellite assemblies so that no satellite of a satellite is requested.
				if(!AsmName.ToUpper().EndsWith(".RESOURCES")) {
					foreach(string ListedAsmName in LocalizedAssembliesNames) {
						if(AsmName == ListedAsmName) {
							args.LoadedAssembly.GetSatelliteAssembly(System.Threading.Thread.CurrentThread.CurrentUICulture);
						}
					}
				}
			} catch (Exception) {}
		}

		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {

			if (args.Name == CurrentResearchAsm) {
				return null;
			}

			string name = args.Name;

			// Keeps the simple name, e.g. "Foo, Culture=fr-FR, PublicKeyToken=null" gives "Foo".
			int pos = name.IndexOf(",");
			if (pos != -1)
				name = name.Substring(0, name.IndexOf(","));

			Assembly result = null;

			try {
				// remove reference to specific Culture

				string requestedAssemblyName = args.Name;
				// "Foo, Culture=fr-FR, PublicKeyToken=null" becomes "Foo, Culture=neutral,
				// PublicKeyToken=null". A name with no Culture part, or with Culture last, makes
				// IndexOf or Substring throw and falls to the catch.
				int posCulture = requestedAssemblyName.IndexOf("Culture");
				pos = requestedAssemblyName.IndexOf(",", posCulture);
				requestedAssemblyName = requestedAssemblyName.Substring(0, posCulture)+ "Culture="+"neutral" + requestedAssemblyName.Substring(pos);
				CurrentResearchAsm = requestedAssemblyName;
				result = Assembly.Load(requestedAssemblyName);
			}
			catch {
				try {

					//Fallback for satellite assemblies which are not found
					if (name == Assembly.GetExecutingAssembly().GetName().Name) {
						//return main assembly for its own satellite resources
						return Assembly.GetExecutingAssembly();
					}

					// Looks for "<name>.dll" in the executing assembly's folder and returns null
					// if that load fails.
					string EntryPath = Assembly.GetExecutingAssembly().Location;
					EntryPath = System.IO.Path.GetDirectoryName(EntryPath);
					result = Assembly.LoadFrom(EntryPath + "\\" + name + ".dll");
					return result;
				} catch (Exception) {
					return result;
				}
			}
			
			return result;
		}
	}
}
