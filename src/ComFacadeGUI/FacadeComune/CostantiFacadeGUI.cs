using System;
using System.Reflection;

namespace ComFacadeGUI.FacadeComune
{
	public abstract class CostantiFacadeGUI
	{
		/// <summary>
		/// Carica l'assembly indicato e crea un'istanza della sua classe pubblica che implementa l'interfaccia
		/// </summary>
		/// <param name="nomeAssembly">Percorso o nome dell'assembly</param>
		/// <param name="interfaccia">Interfaccia da implementare</param>
		/// <returns>Istanza creata</returns>
		public static object GetIstanzaFromInterfaccia(string nomeAssembly, Type interfaccia)
		{
			// An existing file path is loaded from disk; any other string is treated as an
			// assembly display name.
			Assembly assembly = System.IO.File.Exists(nomeAssembly) ? Assembly.LoadFrom(nomeAssembly) : Assembly.Load(nomeAssembly);
			foreach (Type tipo in assembly.GetExportedTypes())
			{
				// The first exported concrete class that implements the interface is used, in the
				// order GetExportedTypes returns them. Activator.CreateInstance needs a public
				// parameterless constructor on it.
				if (tipo.IsClass && !tipo.IsAbstract && interfaccia.IsAssignableFrom(tipo))
					return Activator.CreateInstance(tipo);
			}
			throw new frwsys.ErroreInternoFramework(string.Format("Nessuna classe dell'assembly {0} implementa {1}", nomeAssembly, interfaccia.FullName));
		}
	}
}
