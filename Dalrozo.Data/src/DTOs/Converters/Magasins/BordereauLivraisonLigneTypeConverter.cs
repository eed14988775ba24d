/*
 * Turns a BordereauLivraisonLigneCB back into a concrete BordereauLivraisonLigne subtype. The line
 * type picks a factory from a static table, then only the id, parcel number, delivered quantity
 * and signature are copied, so other members keep the new object's defaults.
 */
using System;
using System.Collections.Generic;
using Dalrozo.Data.DTOs.Converters.Magasins;
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class BordereauLivraisonLigneTypeConverter : IBordereauLivraisonLigneTypeConverter
    {
        public BordereauLivraisonLigne Convert(BordereauLivraisonLigneCB source, BordereauLivraisonLigne destination, ResolutionContext context)
        {
            var inputValue = source;

            // Each call builds a fresh instance and the destination argument is not used. A
            // TypeLigneBordereau with no entry makes the indexer throw KeyNotFoundException.
            var bordereauLivraisonLigne = DestinationTypes[inputValue.TypeLigneBordereau].Invoke();
            bordereauLivraisonLigne.Id = inputValue.Id;
            bordereauLivraisonLigne.BordereauLivraisonId = inputValue.BordereauLivraisonId;
            bordereauLivraisonLigne.NumeroColis = inputValue.NumeroColis;
            bordereauLivraisonLigne.QuantiteLivree = inputValue.QuantiteLivree;
            bordereauLivraisonLigne.SignatureId = inputValue.SignatureId;

            return bordereauLivraisonLigne;
        }

        /// <summary>
        /// Maps each of the three line types to a factory for its subclass, and the table is filled
        /// once and shared by all instances.
        /// </summary>
        private static Dictionary<TypeLigneBordereau, Func<BordereauLivraisonLigne>> DestinationTypes { get; } = new Dictionary<TypeLigneBordereau, Func<BordereauLivraisonLigne>>{
            { TypeLigneBordereau.LIGNE_DE_COMMANDE, () => new BordereauLivLigneDeCommande()},
            { TypeLigneBordereau.LIGNE_DE_SORTIE,() => new BordereauLivLigneSortie()},
            { TypeLigneBordereau.LIGNE_DE_TRANSFERT, () => new BordereauLivLigneTransfert()},
        };
    }
}
