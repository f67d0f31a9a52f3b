// Namespace di librerie esterne (non disponibili) nominati solo da direttive using: nulla vi è usato.
namespace Ax.System { }
namespace frwServer.Comune { }
namespace ComFacadeLogic { }
namespace frwComFacGui { }
namespace GestBilancia.Comunicazione { }
namespace GestioneRetriversStampanti.Helpers { }
namespace GestioneFiscale { }
namespace SistemaPromo { }
namespace GuiWinForm { }
namespace RetrieversRenderPrinter { }
namespace ComFacade { }
namespace ComFacadeGui.ComunicazioneBilancia { }
namespace ComFacadeGUI.SocketInterno { }
namespace ComFacadeGUI.Helper { }
namespace frwComFac.Starter { }
namespace frwComFacadeClient { }
