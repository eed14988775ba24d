/*
 * Adds no members to TiersOdataDTO and only gives Fournisseur its own mapped subtype.
 */
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Ressources
{
    [AutoMapper(typeof(Fournisseur))]
    public class FournisseurOdataDTO : TiersOdataDTO
    {
    }
}
