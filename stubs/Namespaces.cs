// Namespace di librerie esterne (non disponibili) nominati solo da direttive using: nulla vi è usato.
namespace Ax.System { }
namespace frwServer.Comune { }
namespace ComFacadeLogic { }
namespace frwComFacGui { }
