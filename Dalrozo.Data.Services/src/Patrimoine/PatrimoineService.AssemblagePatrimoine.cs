/*
 * Builds a patrimoine entity from the parts of one query row: its affectation, its nature, its
 * address and the characteristic values held in dynamic objects. It then applies the caller's
 * access rights, clearing both Affiche and Autorise when a check fails. The collectivity, type and
 * nature checks run only for buildings, green spaces, roads, sites and vehicles, in that order.
 * Characteristics are attached only while the entity is still authorised, so access must be
 * settled before the characteristic values are built.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Changes the given instance in place and returns it. A null or empty restriction list
        /// places no limit for that check. Once Autorise is false, the checks that follow are
        /// skipped.
        /// </summary>
        private Models.Patrimoine.Patrimoine CreatePatrimoine(Models.Patrimoine.Patrimoine pa,
            PatrimoineAffectation paf, NaturePatrimoine nat, dynamic pad,
            BonsRoleTiers brt, IEnumerable<dynamic> listEvc, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees = null,
            IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = null,
            IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees = null,
            IQueryable<ValeurCaracteristiqueListe> valeurCaracteristiqueListes = null,
            IQueryable<ReleveCaracteristique> relevesCaracteristiques = null)
        {
            // Starts with an empty list so callers never see a null Affectations collection. When
            // an affectation is given, it gets a back-reference to the patrimoine and becomes the
            // only item in the list.
            pa.Affectations = new List<PatrimoineAffectation>();
            if (paf != null)
            {
                paf.Patrimoine = pa;
                pa.Affectations = new List<PatrimoineAffectation>
                    {paf};
            }

            if (nat != null)
            {
                pa.NaturePatrimoine = nat;
            }

            // Other kinds of patrimoine skip every rights check and keep the Autorise value they
            // came with.
            if (pa is Models.Patrimoine.Batiment || pa is Models.Patrimoine.EspaceVert || pa is Models.Patrimoine.Voirie || pa is Site || pa is Vehicule)
            {
                // Contrôle du droit sur les collectivités
                if (pa.Autorise && collectivitesAutorisees != null && collectivitesAutorisees.Count() > 0)
                {
                    // A patrimoine with no owning role tiers cannot match any allowed
                    // collectivity, so it is refused whenever a collectivity restriction exists.
                    if (brt != null)
                    {
                        // For example, with allowed tiers 5 and 8, a patrimoine whose role tiers
                        // is 7 is hidden and refused.
                        if (collectivitesAutorisees.FirstOrDefault(c => c.TiersId == brt.TiersId.Value) == null)
                        {
                            pa.Affiche = pa.Autorise = false;
                        }
                    }
                    else
                    {
                        pa.Affiche = pa.Autorise = false;
                    }
                }

                // Contrôle du droit sur le type de patrimoine
                if (pa.Autorise && typesPatAuthorises != null && typesPatAuthorises.Count() > 0)
                {
                    // A type that has no entry at all in the restriction list is refused outright.
                    if (typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).Any())
                    {
                        // An entry for the type grants access in three cases. A SansCollectivite
                        // entry matches only a patrimoine with no role tiers. Otherwise an entry
                        // with a null CollectiviteId matches any collectivity, and an entry with a
                        // set CollectiviteId must equal the role tiers. For example, an entry with
                        // CollectiviteId 3 rejects a patrimoine of tiers 4.
                        if (!typesPatAuthorises.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine
                                                            && (tp.SansCollectivite && brt == null
                                                                || (!tp.SansCollectivite && (tp.CollectiviteId == null ||
                                                                    (tp.CollectiviteId != null &&
                                                                    brt != null && brt.TiersId == tp.CollectiviteId)))))
                            .Any())
                        {
                            pa.Affiche = pa.Autorise = false;
                        }
                    }
                    else
                    {
                        pa.Affiche = pa.Autorise = false;
                    }
                }

                // Contrôle du droit sur la nature de patrimoine
                if (pa.Autorise && !(pa is Vehicule) && naturesPatAuthorisees != null && naturesPatAuthorisees.Count() > 0)
                {
                    // When natures are restricted, a patrimoine with no nature can match nothing
                    // and is refused.
                    if (pa.NaturePatrimoineId == null)
                    {
                        pa.Affiche = pa.Autorise = false;
                    }
                    else if (naturesPatAuthorisees.Where(tp =>
                        tp.NaturePatrimoineId == pa.NaturePatrimoineId).Any())
                    {
                        // Uses the same matching rules as the type check, keyed on the nature id
                        // instead.
                        if (!naturesPatAuthorisees.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId &&
                                                              (tp.SansCollectivite && brt == null
                                                               || (!tp.SansCollectivite && (tp.CollectiviteId == null ||
                                                                   (tp.CollectiviteId != null &&
                                                                   brt != null && brt.TiersId == tp.CollectiviteId)))))
                            .Any())
                        {
                            pa.Affiche = pa.Autorise = false;
                        }
                    }
                    else
                    {
                        pa.Affiche = pa.Autorise = false;
                    }
                }
            }

            // Each dynamic item is expected to expose evc and ct, plus the pre-loaded value lists
            // and readings. A refused equipment still gets an empty, non-null Caracteristiques
            // list.
            if (pa is Equipement)
            {
                var lEvc = new List<EquipementValeurCaracteristique>();
                if (pa.Autorise)
                {
                    foreach (var aevc in listEvc.Where(aevc => aevc != null))
                    {
                        if (aevc != null)
                        {
                            EquipementValeurCaracteristique evc = aevc.evc;
                            evc.Caracteristique = aevc.ct;
                            if (evc.Caracteristique.TypeValeurCaracteristique ==
                                TypeValeurCaracteristique.ValeurCaracteristiqueListe)
                            {
                                ((IQueryable<EquipementValeurCaracteristiqueListe>) valeurCaracteristiqueListes)
                                    .Where(evcl => evcl.EquipementValeurCaracteristiqueId == evc.Id)
                                    .ToList();
                                // The list values are taken from the dynamic item that was already
                                // loaded, not from a new query.
                                evc.EquipementValeurCaracteristiqueListes = aevc.EquipementValeurCaracteristiqueListes;
                            }

                            if (evc.Caracteristique.Releve)
                            {
                                ((IQueryable<EquipementReleveCaracteristique>) relevesCaracteristiques)
                                    .Where(erc => erc.EquipementValeurCaracteristiqueId == evc.Id)
                                    .ToList();
                                // The readings are likewise taken from the dynamic item.
                                evc.EquipementReleveCaracteristiques = aevc.EquipementReleveCaracteristiques;
                            }

                            lEvc.Add(evc);
                        }
                    }
                }

                ((Equipement) pa).Caracteristiques = lEvc;
            }
            else if (pa is ElementDeclaratifPatrimoine)
            {
                // Unlike equipment, declarative elements load their list values and readings from
                // the database, with one query per matching characteristic.
                var lEvc = new List<ElementDeclaratifPatrimoineValeurCaracteristique>();
                if (pa.Autorise)
                {
                    foreach (var aevc in listEvc.Where(aevc => aevc != null))
                    {
                        ElementDeclaratifPatrimoineValeurCaracteristique evc = aevc.evc;
                        evc.Caracteristique = aevc.ct;
                        if (evc.Caracteristique.TypeValeurCaracteristique ==
                            TypeValeurCaracteristique.ValeurCaracteristiqueListe)
                        {
                            // AsNoTracking keeps the loaded rows out of the shared context's
                            // change tracking.
                            evc.ElementDeclaratifValeurCaracteristiqueListes =
                                new ElementDeclaratifValeurCaracteristiqueListeService(Context)
                                    .GetByElementDeclaratifValeurCaracteristiqueId(evc.Id)
                                    .AsNoTracking()
                                    .ToList();
                        }

                        if (evc.Caracteristique.Releve)
                        {
                            evc.ElementDeclaratifReleveCaracteristiques = new ElementDeclaratifReleveCaracteristiqueService(Context)
                                    .GetByElementDeclaratifValeurCaracteristiqueId(evc.Id)
                                    .AsNoTracking()
                                    .ToList();
                        }

                        lEvc.Add(evc);
                    }
                }

                ((ElementDeclaratifPatrimoine) pa).Caracteristiques = lEvc;
            }

            // Adresses is always reset to an empty list first. The dynamic address item, when
            // present, supplies pad as the link row and adr as the address it points to.
            if (pa is PatrimoineEquipement)
            {
                ((PatrimoineEquipement) pa).Adresses = new List<PatrimoineAdresse>();
                if (pad != null)
                {
                    PatrimoineAdresse ad = pad.pad;
                    ad.Patrimoine = pa;
                    ad.Adresse = pad.adr;
                    ((PatrimoineEquipement) pa).Adresses = new List<PatrimoineAdresse>
                        {ad};
                }
            }

            // Returns the same instance that was passed in, now filled and with its rights flags
            // set.
            return pa;
        }
    }
}
