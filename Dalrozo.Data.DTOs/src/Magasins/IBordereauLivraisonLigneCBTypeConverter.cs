using AutoMapper;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.DTOs.Magasins
{
    /// <summary>
    /// Converts a delivery slip line for the barcode terminal.
    /// </summary>
    public interface IBordereauLivraisonLigneCBTypeConverter : ITypeConverter<BordereauLivraisonLigne, BordereauLivraisonLigneCB>
    {
    }
}
