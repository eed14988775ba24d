namespace Dalrozo.Data.Services.Interfaces.QUARITO {

    public partial class QUARITOService : Service, ITPMService {

        /// <summary>
        /// Address types (Adresse.CodeTypeAdresse) of a road: 7 is the start address and 8 the end
        /// address, as elsewhere in this service. Nested, so that it hides the TypeAdresse entity
        /// (Models.References) inside this class only.
        /// </summary>
        private enum TypeAdresse
        {
            Depart = 7,
            Arrivee = 8
        }
    }
}
