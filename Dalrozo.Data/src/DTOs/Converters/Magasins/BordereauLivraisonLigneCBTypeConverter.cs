/*
 * Projects a BordereauLivraisonLigne into a BordereauLivraisonLigneCB, copying identifiers and the
 * recipient and exposing only the quantity still to deliver. The destination and context arguments
 * are not read.
 */
using System;
using Dalrozo.Data.DTOs.Converters.Magasins;
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class BordereauLivraisonLigneCBTypeConverter : IBordereauLivraisonLigneCBTypeConverter
    {
        public BordereauLivraisonLigneCB Convert(BordereauLivraisonLigne source, BordereauLivraisonLigneCB destination, ResolutionContext context)
        {
            var inputValue = source;

            var bordereauCB = new BordereauLivraisonLigneCB 
            {
                Id = inputValue.Id,
                TypeLigneBordereau = inputValue.TypeLigneBordereau,
                BordereauLivraisonId = inputValue.BordereauLivraisonId,
                NumeroColis = inputValue.ReferentielColis?.Numero ?? inputValue.NumeroColis,
                NumeroArticle = inputValue.Article?.Numero,
                NumeroInventaire = inputValue.NumeroInventaire,
                DescriptionArticle = inputValue.Description,
                QuantiteALivrer = inputValue.QuantiteALivrer - inputValue.QuantiteLivree,
                QuantiteLivree = decimal.Zero,
                Destinataire = inputValue.Destinataire,
                DestinataireId = inputValue.DestinataireId,
            };

            return bordereauCB;
        }
    }
}
