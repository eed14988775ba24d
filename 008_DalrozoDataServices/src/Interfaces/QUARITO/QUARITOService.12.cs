namespace Dalrozo.Data.Services.Interfaces.QUARITO {

    public partial class QUARITOService : Service, ITPMService {
    }
}
