using AutoMapper;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.DTOs.Magasins
{
    /// <summary>
    /// Builds a delivery slip line from the barcode terminal's copy.
    /// </summary>
    public interface IBordereauLivraisonLigneTypeConverter : ITypeConverter<BordereauLivraisonLigneCB, BordereauLivraisonLigne>
    {
    }
}
