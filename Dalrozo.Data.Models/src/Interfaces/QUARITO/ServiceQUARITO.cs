namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Unit of the QUARITO organisation chart (read-only). Id is stored in Tiers.Numero of the
    /// Dalrozo service; CodeServicePere is the Id of the parent unit and CodeCollectivite the Id
    /// of a CollectiviteQUARITO.
    /// </summary>
    public class ServiceQUARITO
    {
        public string Id { get; set; }

        public string CodeCollectivite { get; set; }

        public string CodeServicePere { get; set; }

        public string LibelleService { get; set; }

        public string LibelleNature { get; set; }

        /// <summary>
        /// Level label such as "01"; parsed as a short when it holds a number.
        /// </summary>
        public string LibelleNiveau { get; set; }
    }
}
