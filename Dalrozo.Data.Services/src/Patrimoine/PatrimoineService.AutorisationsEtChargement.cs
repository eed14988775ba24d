/*
 * Builds new patrimoine items in memory, linking an affectation, a nature, an address and empty
 * characteristic lists, and then checks the user's access to them. For Batiment, EspaceVert,
 * Voirie, Site and Vehicule items it clears Autorise and Affiche when the user's authorised
 * collectivities, patrimoine types or natures do not admit the item. SetAutorise runs the same
 * three checks on an existing item, finding its collectivity in a list by PatrimoineId. The Load
 * methods eager-load every patrimoine subtype with its related collections into the context, and a
 * read-only lookup finds an equipment by NumeroPatrimoine1 regardless of case.
 */
namespace Dalrozo.Data.Services.Patrimoine
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using Dalrozo.Data.DTOs.Patrimoine;
    using Dalrozo.Data.Models.Configuration;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.Models.References;
    using Dalrozo.Data.Models.Ressources;
    using Dalrozo.Data.Services.Ressources;
    using Dalrozo.Utils;

    using Models.ParcAuto;

    public partial class PatrimoineService : Service<Patrimoine>, IPatrimoineService
    {

        /// <summary>
        /// The checks run in order: collectivity, then type, then nature. Each one runs only while
        /// Autorise is still true, and a null or empty list puts no limit on that check. brt is the
        /// item's collectivity; when it is null the item counts as having none. The optional lists
        /// default to null, so a call without them leaves Autorise as the caller set it.
        /// </summary>
        private Patrimoine CreatePatrimoineSansCaracteristique(Patrimoine pa, PatrimoineAffectation paf, NaturePatrimoine nat, dynamic pad, BonsRoleTiers brt, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees = null, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = null, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees = null)
        {
            // Starting with an empty list means Affectations is never null, even when paf is null.
            pa.Affectations = new List<PatrimoineAffectation>();
            if (paf != null)
            {
                // Sets the back-reference so the affectation and the item point at each other
                // before they are saved.
                paf.Patrimoine = pa;
                pa.Affectations = new List<PatrimoineAffectation> { paf };
            }

            if (nat != null)
            {
                pa.NaturePatrimoine = nat;
            }

            // Equipement and ElementDeclaratifPatrimoine items get an empty characteristic list of
            // their own value type, so later code can add to it without a null check.
            if (pa is Equipement)
            {
                var caracteristiques = new List<EquipementValeurCaracteristique>();
                (pa as Equipement).Caracteristiques = caracteristiques;
            }
            else if (pa is ElementDeclaratifPatrimoine)
            {
                var caracteristiques = new List<ElementDeclaratifPatrimoineValeurCaracteristique>();
                (pa as ElementDeclaratifPatrimoine).Caracteristiques = caracteristiques;
            }

            if (pa is PatrimoineEquipement)
            {
                (pa as PatrimoineEquipement).Adresses = new List<PatrimoineAdresse>();
                if (pad != null)
                {
                    // pad is read at runtime through its pad and adr members; an object lacking
                    // either member makes the dynamic binder throw here.
                    PatrimoineAdresse patrimoineAdresse = pad.pad;
                    patrimoineAdresse.Patrimoine = pa;
                    patrimoineAdresse.Adresse = pad.adr;
                    (pa as PatrimoineEquipement).Adresses = new List<PatrimoineAdresse>() { patrimoineAdresse };
                }
            }

            // Only these five subtypes are filtered; any other type keeps its Autorise and Affiche
            // values unchanged.
            if (pa is Batiment || pa is EspaceVert || pa is Voirie || pa is Site || pa is Vehicule)
            {
                // With a non-empty collectivity list, an item with no brt is refused, and so is an
                // item whose brt.TiersId is not among the listed TiersId values.
                if (pa.Autorise && collectivitesAutorisees != null && collectivitesAutorisees.Count() > 0)
                {
                    if (brt != null)
                    {
                        if (collectivitesAutorisees.FirstOrDefault(c => c.TiersId == brt.TiersId.Value) == null)
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                    else
                    {
                        pa.Autorise = pa.Affiche = false;
                    }
                }

                // A type rule admits the item in three cases: the rule is SansCollectivite and the
                // item has no collectivity; the rule is not SansCollectivite and has no
                // CollectiviteId, so it covers any collectivity; or the rule's CollectiviteId
                // equals brt.TiersId. For example, with a rule for the item's type and
                // CollectiviteId 5, an item with TiersId 7 is refused and one with TiersId 5 is
                // kept.
                if (pa.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count() > 0)
                {
                    if (typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).Any())
                    {
                        if (!typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && brt == null) || (!tp.SansCollectivite && !tp.CollectiviteId.HasValue) || (!tp.SansCollectivite && tp.CollectiviteId.HasValue && brt != null && brt.TiersId == tp.CollectiviteId))).Any())
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                    else
                    {
                        // A non-empty rule list with no entry for this TypePatrimoine refuses the
                        // item outright.
                        pa.Autorise = pa.Affiche = false;
                    }
                }

                // Vehicles skip the nature check. For other items, a non-empty nature list refuses
                // any item without a NaturePatrimoineId; otherwise the same three-case match as
                // for types applies to the nature.
                if (pa.Autorise && !(pa is Vehicule) && naturesPatAuthorisees != null && naturesPatAuthorisees.Count() > 0)
                {
                    if (!pa.NaturePatrimoineId.HasValue)
                    {
                        pa.Autorise = pa.Affiche = false;
                    }
                    else
                    {
                        if (naturesPatAuthorisees.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).Any())
                        {
                            if (!naturesPatAuthorisees.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && brt == null) || (!tp.SansCollectivite && !tp.CollectiviteId.HasValue) || (!tp.SansCollectivite && tp.CollectiviteId.HasValue && brt != null && brt.TiersId == tp.CollectiviteId))).Any())
                            {
                                pa.Autorise = pa.Affiche = false;
                            }
                        }
                        else
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                }
            }

            return pa;
        }

        /// <summary>
        /// Applies the same checks as item creation to an already built item. The method only ever
        /// sets the flags to false, so the outcome depends on the Autorise value the caller set
        /// beforehand.
        /// </summary>
        public void SetAutorise(Patrimoine pa, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees, IEnumerable<BonsRoleTiers> collectivitesDAffectation)
        {
            if (pa is Batiment || pa is EspaceVert || pa is Voirie || pa is Site || pa is Vehicule)
            {
                // Takes the first entry whose PatrimoineId equals the item's Id; when none
                // matches, the item is treated as having no collectivity.
                BonsRoleTiers collectiviteDAffectation = collectivitesDAffectation.FirstOrDefault(brt => brt.PatrimoineId.Value == pa.Id);

                if (pa.Autorise && collectivitesAutorisees != null && collectivitesAutorisees.Count() > 0)
                {
                    if (collectiviteDAffectation != null)
                    {
                        if (collectivitesAutorisees.FirstOrDefault(c => c.TiersId == collectiviteDAffectation.TiersId.Value) == null)
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                    else
                    {
                        pa.Autorise = pa.Affiche = false;
                    }
                }

                if (pa.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count() > 0)
                {
                    if (typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).Any())
                    {
                        // Matches rules the same way as item creation, but compares the
                        // collectivity through collectiviteDAffectation.
                        if (!typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && collectiviteDAffectation == null) || (!tp.SansCollectivite && !tp.CollectiviteId.HasValue) || (!tp.SansCollectivite && tp.CollectiviteId.HasValue && collectiviteDAffectation != null && collectiviteDAffectation.TiersId.Value == tp.CollectiviteId.Value))).Any())
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                    else
                    {
                        pa.Autorise = pa.Affiche = false;
                    }
                }

                if (pa.Autorise && !(pa is Vehicule) && naturesPatAuthorisees != null && naturesPatAuthorisees.Count() > 0)
                {
                    if (!pa.NaturePatrimoineId.HasValue)
                    {
                        pa.Autorise = pa.Affiche = false;
                    }
                    else
                    {
                        if (naturesPatAuthorisees.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).Any())
                        {
                            if (!naturesPatAuthorisees.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && collectiviteDAffectation == null) || (!tp.SansCollectivite && !tp.CollectiviteId.HasValue) || (!tp.SansCollectivite && tp.CollectiviteId.HasValue && collectiviteDAffectation != null && collectiviteDAffectation.TiersId.Value == tp.CollectiviteId.Value))).Any())
                            {
                                pa.Autorise = pa.Affiche = false;
                            }
                        }
                        else
                        {
                            pa.Autorise = pa.Affiche = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads entities into the context with four queries split by subtype, so each query
        /// includes only the navigations that subtype has. Together they cover every Patrimoine:
        /// equipments, declarative elements, vehicle bases, and all the rest through LoadHOM.
        /// </summary>
        public void LoadPatrimoine()
        {
            Set().OfType<PatrimoineEquipement>()
                .Include(p => p.Affectations)
                .Include(e => e.Classifications.Select(c => c.Classification))
                .Include(e => e.Adresses.Select(a => a.Adresse))
                .Include(e => e.Caracteristiques.Select(c => c.Caracteristique))
                .Load();

            LoadElements();

            LoadVehiculesBase();

            LoadHOM();
        }

        /// <summary>
        /// Loads only declarative elements and vehicle bases, each with affectations and
        /// characteristic definitions.
        /// </summary>
        public void LoadVehicules()
        {
            LoadElements();
            LoadVehiculesBase();
        }

        private void LoadVehiculesBase()
        {
            Set().OfType<VehiculeBase>()
                .Include(p => p.Affectations)
                .Include(e => e.Caracteristiques.Select(c => c.Caracteristique))
                .Load();
        }

        private void LoadElements()
        {
            Set().OfType<ElementDeclaratifPatrimoine>()
                .Include(p => p.Affectations)
                .Include(e => e.Caracteristiques.Select(c => c.Caracteristique))
                .Load();
        }

        private void LoadHOM()
        {
            // Excludes the three subtypes loaded by the other queries, so the remaining types load
            // once, with affectations only.
            Set().Where(pa => (!(pa is PatrimoineEquipement) && !(pa is ElementDeclaratifPatrimoine) && !(pa is VehiculeBase)))
                .Include(p => p.Affectations)
                .Load();
        }

        public PatrimoineEquipement GetEquipementByNumeroPatrimoine1(string numeroPatrimoine1)
        {
            Context.Initialize(readOnly: true);
            // Upper-casing both sides makes the match ignore case. AsNoTracking returns an entity
            // the context does not track. When there is no match the result is null, and with
            // several matches the one returned is not set by any ordering.
            var geoEquip = Set<PatrimoineEquipement>().AsNoTracking().Where(x => x.NumeroPatrimoine1 != null && x.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()).FirstOrDefault();

            return geoEquip;
        }
    }
}
