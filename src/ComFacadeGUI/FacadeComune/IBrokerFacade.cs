/*
 * Defines the facade contract. A client opens with NuovaConnessione, which returns a ulong id
 * through out, forwards IRichiesta objects via InoltraRichiesta, and closes with
 * ChiusuraConnessione on that id. Asynchronous IRisposta objects return through
 * IGuiBroker.RiceviRispostaAsincrona. The Service methods take DatiLogin on every call instead of
 * a client id.
 */
using BrokerEntitaRemote;
using frwsys;
using frwsys2;
using System;
using System.Collections.Generic;
using System.Data;

namespace ComFacadeGUI.FacadeComune
{
    public enum StatoClient
    {
        Attivo, Sospeso
    }

    /// <summary>
    /// ClientConnessi and IsAlive expose server state; ImAlive is the matching check on the
    /// client-side IGuiBroker.
    /// </summary>
    public interface IBrokerFacade
    {
        string GetMessaggioBenvenuto(string messaggio);
        IRisposta NuovaConnessione(IGuiBroker guiBroker, DatiLogin datiLogin, InfoClient infoClient, out ulong idClient);
        IRisposta ChiusuraConnessione(ulong idClient);
        IRisposta InoltraRichiesta(IRichiesta richiesta);
        byte[] RichiediStampa();
        byte[] AnnullaRichiesta();
        int ClientConnessi { get; }
        bool IsAlive();
        frwsys.InfoUtente ServiceLogin(DatiLogin datiLogin, string idRichiedente);
        Dictionary<string, BrokerEntitaRemote.ValoreProgressivi> ServiceGetProgressivi(DatiLogin datiLogin, List<String> codiciArticolo, String nomeMagazzino, DateTime data);
        object ServiceGetValoreProgressivo(DatiLogin datiLogin, String negozio, BrokerEntitaRemote.IDProgressivo idProgressivo);
        object ServiceIncrementaValoreProgressivo(DatiLogin datiLogin, String negozio, BrokerEntitaRemote.IDProgressivo idProgressivo, object valore);
        object ServiceDecrementaValoreProgressivo(DatiLogin datiLogin, String negozio, BrokerEntitaRemote.IDProgressivo idProgressivo, object valore);
        System.Data.DataTable ServiceExecuteQuery(DatiLogin datiLogin, BrokerEntitaRemote.RichiestaLista input);
        object GetChiavePubblica();
        string RichiestaServizio(string parXml);
    }

    /// <summary>
    /// IdRichiesta is the same long that IRisposta exposes, which lets a response be matched to its
    /// request.
    /// </summary>
    public interface IRichiesta
    {
        long IdRichiesta { get; }
        ulong IdClient { get; }
        ulong IdSessione { get; }
    }

    public interface IGuiBroker
    {
        void RiceviRispostaAsincrona(IRisposta risposta);
        bool ImAlive();
    }

}
