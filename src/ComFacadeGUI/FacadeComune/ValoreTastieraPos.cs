/*
 * Serializable holder for a default field path, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace ComFacadeGUI.FacadeComune
{
	[Serializable]
    public class ValoreTastieraPOS
	{
		private string mPathCampoDefault;

		public ValoreTastieraPOS(string pathCampoDefault)
		{
			this.mPathCampoDefault = pathCampoDefault;
		}

		public string PathCampoDefault
		{
			get { return mPathCampoDefault; }
		}
    }
}
