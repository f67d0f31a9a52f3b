/*
 * Looks up localized strings by id from resources embedded in this assembly, with one resource set
 * per language, and falls back to Italian when the requested language has no entry. A static
 * dictionary caches one ResourceManager per base name, so each one is built only once per process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using frwsys;
using System.Data;
using System.Resources;


namespace ComFacadeGUI {
    public class MultilinguaAsm {

        private static Dictionary<string, ResourceManager> mDictionaryResourceManager = new Dictionary<string, ResourceManager>();

        public static String GetRisorsa(String id, Lingua lingua) {

            String risorsa = String.Empty;

            if (String.IsNullOrEmpty(id))
                return String.Empty;

            String sigla = GetChiave(lingua);
            ResourceManager rm;
            if (!mDictionaryResourceManager.ContainsKey(sigla))
            {
                rm = new ResourceManager(sigla, typeof(MultilinguaAsm).Assembly);
                mDictionaryResourceManager.Add(sigla, rm);
            }
            else
            {
                rm = mDictionaryResourceManager[sigla];
            }
            risorsa = rm.GetString(id);
            // An Italian request that misses returns empty directly, so the recursion stops after
            // at most one extra call.
            if (String.IsNullOrEmpty(risorsa) && lingua != frwsys.Lingua.it)
                risorsa = GetRisorsa(id, frwsys.Lingua.it); //se non trovo la risorsa per la lingua specificata provo per l'italiano, se non c'e la restituisco vuota

            return risorsa;
        }

        private static String GetChiave(Lingua lingua) {

            return "ComFacadeGui.MultilinguaFrw.Risorse." + LinguaSigla.GetSigla(lingua);
        }

    }
}
