using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using log4net;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {

        /// <summary>
        /// Get la liste des patrimoine disposant d'une valeur de caracteristique
        /// </summary>
        public IQueryable<Dalrozo.Data.Models.Patrimoine.ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3)
        {
            // The filters below are chained with Where, so all given characteristics must match on
            // the same element (logical AND). Nothing runs against the database until the caller
            // enumerates the returned query.
            IQueryable<ElementDeclaratifPatrimoine> elementsDeclaratifs = GetPatrimoineElementsDeclaratifsSimpleActifs();
            // Only characteristics whose category belongs to the Cotisant asset type are looked
            // up. An id from another asset type yields no match, and its filter is then skipped
            // rather than emptying the result.
            var cars = Set<Dalrozo.Data.Models.Commun.Caracteristique>().Where(c => (TypePatrimoine)c.CategorieCaracteristique.TypePatrimoine == TypePatrimoine.Cotisant).AsNoTracking();

            // The same variable is reused for each slot and holds the characteristic looked up
            // most recently.
            Dalrozo.Data.Models.Commun.Caracteristique objCar = null;

            // A null or empty value means this slot is not used. The first characteristic id is
            // not nullable, but it is ignored whenever its value is empty.
            if (!string.IsNullOrEmpty(valeurCaracteristique1))
            {
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId1);

                // An unknown or non-Cotisant characteristic id leaves the query unfiltered for
                // this slot, so the result can be wider than the caller asked for.
                if (objCar != null)
                {
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            // The stored date is reduced to its day and compared as "yyyy-MM-dd"
                            // text, so the caller must send exactly that form. For example, a
                            // value stored as 5 March 2021 at 14:30 matches "2021-03-05" only.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && pc.ValeurDate.Value.Date.ToString("yyyy-MM-dd") == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // Only hour and minute are compared, in 24-hour "HH:mm" form. For
                            // example, a stored time of 09:05 matches "09:05" but not "9:05".
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && pc.ValeurDate.Value.ToString("HH:mm") == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // The decimal is compared through its default ToString, so the input
                            // must use the same decimal separator and the same number of stored
                            // decimal places. For example, a stored 12.50 does not match "12.5".
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            // Listed integers are converted to Int32 before comparison, so the
                            // caller sends the integer text. For example, a stored 7.00 matches
                            // "7".
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            // Percentages are also compared as Int32 text, so the input is a whole
                            // number. For example, a stored 15.00 matches "15".
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            // For list-backed types, the caller sends the id of the chosen list
                            // entry, not its label.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            // For multi-select text lists, an element matches when any one of its
                            // selected list entries has the given id.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // Text is compared in upper case here, so "abc" matches "ABC". Empty
                            // stored text never matches.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte.ToUpper() == valeurCaracteristique1.ToUpper()) != null);
                            break;
                        default:
                            // An unhandled value type makes the method return null instead of a
                            // query, so callers must check for null before enumerating.
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }

            // The second slot is applied only when both its id and its value are given, and it
            // narrows the result of the first slot.
            if (caracteristiqueId2.HasValue && !string.IsNullOrEmpty(valeurCaracteristique2))
            {
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId2);

                if (objCar != null)
                {
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && pc.ValeurDate.Value.Date.ToString("yyyy-MM-dd") == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // In this slot the time is compared through ToShortTimeString, whose
                            // form depends on the current culture, so the expected input text
                            // follows that culture.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && pc.ValeurDate.Value.ToShortTimeString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // In this slot text is compared exactly as sent, so case must match.
                            // Empty stored text never matches.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            // As in the first slot, an unhandled value type makes the method
                            // return null.
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }
            // The third slot is applied only when both its id and its value are given, and it
            // narrows the result of the slots before it.
            if (caracteristiqueId3.HasValue && !string.IsNullOrEmpty(valeurCaracteristique3))
            {
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId3);

                if (objCar != null)
                {
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && pc.ValeurDate.Value.Date.ToString("yyyy-MM-dd") == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && pc.ValeurDate.Value.ToShortTimeString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && Convert.ToInt32(pc.ValeurNumerique).ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // In this slot text is compared exactly as sent, so case must match.
                            // Empty stored text never matches.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique3) != null);
                            break;
                        default:
                            // As in the first slot, an unhandled value type makes the method
                            // return null.
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }
            // The returned query may be null, may be unfiltered, or may be narrowed by up to three
            // characteristic values.
            return elementsDeclaratifs;
        }

    }

}
