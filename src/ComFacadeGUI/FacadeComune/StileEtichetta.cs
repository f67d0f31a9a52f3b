using System;

namespace ComFacadeGUI.FacadeComune
{
    /// <summary>
    /// Contiene i valori che identificano lo stile di un controllo Etichetta
    /// </summary>
    [Serializable()]
    public enum StileEtichetta
    {
        /// <summary>
        /// Default is 0. Every other member is a distinct bit, from 1 up to SxMedioEvSfondoTema =
        /// 4096.
        /// </summary>
        Default = 0,
        TestoDxAlto = 1,
        TestoDxBasso = 2,
        TestoDxMedio = 4,
        TestoSxAlto = 8,
        TestoSxBasso = 16,
        TestoSxMedio = 32,
        TestoCentratoAlto = 64,
        TestoCentratoBasso = 128,
        TestoCentratoMedio = 256,
        SxMedioEvSfondo = 512,
        DxMedioEvidenziato = 1024,
        CentratoMedioEvSfondoScalato = 2048
        ,SxMedioEvSfondoTema = 4096
    }
}
