/*
 * Base for AutoMapper value resolvers that read one numeric characteristic of an equipment into a
 * nullable decimal on its mobile DTO; each subclass only chooses the characteristic model to
 * match.
 */
using System.Linq;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public abstract class CaracteristiqueValueResolver
    {
        /// <summary>
        /// Characteristic model whose numeric value Resolve returns, compared by its int value with
        /// ModeleCaracteristiqueId.
        /// </summary>
        protected abstract ModeleCaracteristiqueEnum ModeleCaracteristique { get; }

        public decimal? Resolve(Equipement source, EquipementMobile destination, decimal? destMember,
            ResolutionContext context)
        {
            // The first match in collection order wins; entries with a null Caracteristique never
            // match, and no match yields null.
            var valeur = source.Caracteristiques
                .FirstOrDefault(evc => evc.Caracteristique?.ModeleCaracteristiqueId == (int)ModeleCaracteristique);
            if (valeur == null)
            {
                return null;
            }

            return valeur.ValeurNumerique;
        }
    }
}
