/*
 * Loan slip DTO mapped from BonDePret, extending NumberDTO with an optional managing third party
 * held as an id and a navigation property.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Prets;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Prêts
{
    [AutoMapper(typeof(BonDePret))]
    public class BonDePretOdataDTO : NumberDTO
    {
        public int? TiersGestionnaireId { get; set; }
        public virtual Ressources.TiersOdataDTO TiersGestionnaire { get; set; }
    }
}
