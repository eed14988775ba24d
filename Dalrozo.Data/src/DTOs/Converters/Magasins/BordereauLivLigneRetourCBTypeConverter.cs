/*
 * Builds a BordereauLivLigneRetourCB from a BordereauLivLigneRetour as an AutoMapper type
 * converter. Article, inventory and description data come from the linked DemandeFournitureLigne
 * and, when present, from the ReferentielColis.
 */
using System;
using Dalrozo.Data.DTOs.Converters.Magasins;
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class BordereauLivLigneRetourCBTypeConverter : IBordereauLivLigneRetourCBTypeConverter
    {
        public BordereauLivLigneRetourCB Convert(BordereauLivLigneRetour source, BordereauLivLigneRetourCB destination, ResolutionContext context)
        {
            var inputValue = source;

            var bordereauCB = new BordereauLivLigneRetourCB 
            {
                Id = inputValue.Id,
                BordereauLivraisonId = inputValue.BordereauLivraisonId,
                NumeroColis = inputValue.ReferentielColis?.Numero ?? inputValue.NumeroColis,
                NumeroArticle = inputValue.DemandeFournitureLigne.Article?.Numero,
                NumeroInventaire = inputValue.DemandeFournitureLigne.PatrimoineHOM?.NumeroPatrimoine1,
                DescriptionArticle = inputValue.ReferentielColisId == null ? inputValue.DemandeFournitureLigne.Designation : inputValue.ReferentielColis?.Libelle,
                QuantiteARetourner = inputValue.DemandeFournitureLigne.QteAccepte - inputValue.QuantiteRetournee,
                QuantiteRetournee = decimal.Zero,
                Destinataire = inputValue.Destinataire,
                DestinataireId = inputValue.DestinataireId,
            };

            return bordereauCB;
        }
    }
}
