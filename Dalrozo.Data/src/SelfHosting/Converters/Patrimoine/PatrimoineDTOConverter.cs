/*
 * Converts an asset entity into its DTO by hand instead of by convention. Common fields and the
 * parent id come first. For equipment, the addresses and nature label are added. Characteristic
 * values are then grouped into categories sorted by label. Finally, equipment gets its district
 * and sector labels taken from its classifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class PatrimoineDTOConverter : IPatrimoineDTOConverter
    {
        /// <summary>
        /// Fills the destination in place (a new one when AutoMapper maps to a new object) and returns
        /// it; equipment gets addresses, district and sector, while declarative elements get only
        /// characteristics.
        /// </summary>
        public PatrimoineDTO Convert(
            Dalrozo.Data.Models.Patrimoine.Patrimoine source,
            PatrimoineDTO destination,
            ResolutionContext context)
        {
            // Reuses the destination AutoMapper passes in, so existing fields not set below keep
            // their values.
            PatrimoineDTO patrimoineDTO = destination ?? new PatrimoineDTO();
            Dalrozo.Data.Models.Patrimoine.Patrimoine patrimoine1 = source;
            patrimoineDTO.Id = patrimoine1.Id;
            // TimeStamp is non-nullable on the entity and nullable on the DTO, hence the wrapping.
            patrimoineDTO.TimeStamp = new System.DateTime?(patrimoine1.TimeStamp);
            patrimoineDTO.Text = patrimoine1.Text;
            patrimoineDTO.CompleteText = patrimoine1.CompleteText;
            patrimoineDTO.TypePatrimoine = (int)patrimoine1.TypePatrimoine;
            // AffectationCourante must be loaded; a null current assignment leaves ParentId unset.
            if (patrimoine1.AffectationCourante != null)
                patrimoineDTO.ParentId = patrimoine1.AffectationCourante.PatrimoinePereId;

            // Nature is read only when its id is set, because the navigation is expected to be
            // null otherwise.
            if (patrimoine1 is PatrimoineEquipement)
            {
                if (patrimoine1.NaturePatrimoineId.HasValue)
                    patrimoineDTO.NaturePatrimoine = patrimoine1.NaturePatrimoine.Libelle;
            }

            // Must end up non-null: the source has to be equipment or a declarative element,
            // otherwise the Select below throws ArgumentNullException.
            IEnumerable<ValeurCaracteristique> valeurCaracteristiques = (IEnumerable<ValeurCaracteristique>)null;
            if (patrimoine1 is PatrimoineEquipement)
            {
                PatrimoineEquipement patrimoineEquipement = (PatrimoineEquipement)patrimoine1;
                patrimoineDTO.Adresses = (ICollection<AdresseDTO>)new List<AdresseDTO>();
                foreach (PatrimoineAdresse adresse in patrimoineEquipement.Adresses)
                    patrimoineDTO.Adresses.Add(new AdresseDTO() { Id = adresse.Adresse.Id, AdresseResume = adresse.Adresse.AdresseResume, TimeStamp = new System.DateTime?(adresse.Adresse.TimeStamp) });
                valeurCaracteristiques = patrimoineEquipement.Caracteristiques;
            }
            else if (patrimoine1 is ElementDeclaratifPatrimoine)
                valeurCaracteristiques = ((ElementDeclaratifPatrimoine)patrimoine1).Caracteristiques;
            // Distinct categories (by CategorieCaracteristiqueComparer) of all values, sorted by
            // label; values in categories B, A, B yield A then B.
            IOrderedEnumerable<CategorieCaracteristique> source1 = Enumerable.OrderBy<CategorieCaracteristique, string>(Enumerable.Distinct<CategorieCaracteristique>(Enumerable.Select<ValeurCaracteristique, CategorieCaracteristique>(valeurCaracteristiques, (Func<ValeurCaracteristique, CategorieCaracteristique>)(c => c.Caracteristique.CategorieCaracteristique)), (IEqualityComparer<CategorieCaracteristique>)new CategorieCaracteristiqueComparer()), (Func<CategorieCaracteristique, string>)(i => i.Libelle));
            // Always replaced, so a source with no characteristics gets an empty list rather than
            // null.
            patrimoineDTO.CategoriesCaracteristiques = (ICollection<CategorieCaracteristiqueDTO>)new List<CategorieCaracteristiqueDTO>();
            foreach (CategorieCaracteristique cat in source1)
            {
                CategorieCaracteristiqueDTO caracteristiqueDto = new CategorieCaracteristiqueDTO() { Id = cat.Id, Libelle = cat.Libelle, TimeStamp = new System.DateTime?(cat.TimeStamp), ValeursCaracteristiques = (ICollection<ValeurCaracteristiqueDTO>)new List<ValeurCaracteristiqueDTO>() };
                // The full value list is filtered again for each category, matching on CategorieId
                // against the category id.
                foreach (ValeurCaracteristique caracteristique in Enumerable.Where<ValeurCaracteristique>(valeurCaracteristiques, (Func<ValeurCaracteristique, bool>)(i => i.Caracteristique.CategorieId == cat.Id)))
                {
                    // GeoDataPoint values are skipped, so a category holding only such values
                    // still appears, with an empty value list.
                    if (caracteristique.Caracteristique.TypeValeurCaracteristique != Dalrozo.Data.Models.Commun.TypeValeurCaracteristique.GeoDataPoint)
                    {
                        // The displayed value comes from the value entity's own ToString.
                        ValeurCaracteristiqueDTO valeurCaracteristiqueDto = new ValeurCaracteristiqueDTO() { Id = caracteristique.Id, TimeStamp = new System.DateTime?(caracteristique.TimeStamp), CaracteristiqueId = caracteristique.CaracteristiqueId, LibelleCaracteristique = caracteristique.Caracteristique.Libelle, Unite = caracteristique.Caracteristique.Unite, Valeur = ((object)caracteristique).ToString() };
                        caracteristiqueDto.ValeursCaracteristiques.Add(valeurCaracteristiqueDto);
                    }
                }
                patrimoineDTO.CategoriesCaracteristiques.Add(caracteristiqueDto);
            }
            if (patrimoine1 is PatrimoineEquipement)
            {
                PatrimoineEquipement patrimoineEquipement = (PatrimoineEquipement)patrimoine1;
                // First classification whose PremiereClassificationId is 10 gives the district; a
                // null id counts as 0 and never matches.
                PatrimoineClassification patrimoineClassification = Enumerable.FirstOrDefault<PatrimoineClassification>((IEnumerable<PatrimoineClassification>)patrimoineEquipement.Classifications, (Func<PatrimoineClassification, bool>)(c => c.Classification.PremiereClassificationId.GetValueOrDefault() == 10));
                if (patrimoineClassification != null)
                    patrimoineDTO.Quartier = patrimoineClassification.Classification.Libelle;
                // Same lookup with 11 gives the sector; when none matches, Secteur keeps its
                // previous value.
                patrimoineClassification = Enumerable.FirstOrDefault<PatrimoineClassification>((IEnumerable<PatrimoineClassification>)patrimoineEquipement.Classifications, (Func<PatrimoineClassification, bool>)(c => c.Classification.PremiereClassificationId.GetValueOrDefault() == 11));
                if (patrimoineClassification != null)
                    patrimoineDTO.Secteur = patrimoineClassification.Classification.Libelle;
            }
            // The same instance is returned that was filled, which is the destination when one was
            // supplied.
            return patrimoineDTO;
        }
    }
}
