/*
 * Exposes a TypeDeVoie reference row for OData, carrying only its label.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Reference
{
    [AutoMapper(typeof(TypeDeVoie))]
    public class TypeDeVoieOdataDTO : DTO
    {
        public string Libelle { get; set; }
    }
}
