/*
 * Builds the flat open-data equipment record from a Patrimoine by hand. Id, label and SIRET are
 * copied for any patrimoine, while type, address, ERP and position fields are filled only when the
 * source is a PatrimoineEquipement. Each of those fields comes from the first entry in
 * Caracteristiques that matches a fixed id and is rendered with ToString. If no entry matches, the
 * field stays null.
 */
using Dalrozo.Data.DTOs.OpenData;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;
using System;
using System.Linq;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Converters.OpenData
{
    public class EquipementDTOConverter : ITypeConverter<Models.Patrimoine.Patrimoine, EquipemenOdataDTO>, IEquipementDTOConverter
    {
        public EquipemenOdataDTO Convert(Models.Patrimoine.Patrimoine source, EquipemenOdataDTO destination, ResolutionContext context)
        {
            // COLL_SIRET is null only when CollectiviteDAffectation is null; the Tiers and
            // Collectivite beneath it are dereferenced without checks.
            EquipemenOdataDTO equipemenOdataDTO = new EquipemenOdataDTO()
            {
                Id = source.Id,
                COLL_SIRET = (source.CollectiviteDAffectation == null) ? null : source.CollectiviteDAffectation.Tiers.Collectivite.NumeroSiret,
                EQUIP_ID = source.NumeroPatrimoine1,

            };

            // The as-cast yields null for other Patrimoine subtypes, and those subtypes keep every
            // equipment-only field null.
            PatrimoineEquipement equipement = source as PatrimoineEquipement;

            if (equipement != null)
            {
                // FirstOrDefault takes the first characteristic with this id, so any later
                // duplicates are ignored.
                var tmpCategorie = equipement.Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 474);
                equipemenOdataDTO.EQUIP_TYPE = (tmpCategorie == null) ? null : tmpCategorie.ToString();

                var tmpType = equipement.Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 475);
                equipemenOdataDTO.EQUIP_SOUSTYPE = (tmpType == null) ? null : tmpType.ToString();
            }

            equipemenOdataDTO.EQUIP_LIBELLE = source.Libelle;

            if (equipement != null)
            {
                // Only an address whose CodeTypeAdresse is 5 is exported; if none exists, all ADR_
                // fields stay null.
                PatrimoineAdresse adresse = equipement.Adresses.FirstOrDefault(a => a.Adresse.CodeTypeAdresse == 5);

                //Adresse
                if (adresse != null)
                {
                    equipemenOdataDTO.ADR_NUMERO = adresse.Adresse.Numero;
                    equipemenOdataDTO.ADR_NOMVOIE = adresse.Adresse.Adresse1;
                    equipemenOdataDTO.ADR_COMPLEMENTAIRE = adresse.Adresse.Adresse2;
                    equipemenOdataDTO.ADR_CODEPOSTAL = adresse.Adresse.CodePostal;
                    equipemenOdataDTO.ADR_VILLE = adresse.Adresse.Ville;
                }
                
                //ERP
                var categorieErp = equipement.Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 162);
                equipemenOdataDTO.ERP_CATEGORIE = (categorieErp == null) ? null : categorieErp.ToString();

                var typeErp = equipement.Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 161);
                equipemenOdataDTO.ERP_TYPE = (typeErp == null) ? null : typeErp.ToString();

                //Position
                var tmpLat = equipement.Caracteristiques.FirstOrDefault(c => new[] { 182, 207, 308 }.Contains(c.CaracteristiqueId));
                // Each coordinate accepts any of three ids and takes whichever matching
                // characteristic comes first in the collection, not the lowest id. For example,
                // entries with ids 308 then 182 give the 308 value.
                equipemenOdataDTO.EQUIP_LAT = (tmpLat == null) ? null : tmpLat.ToString();
                var tmpLong = equipement.Caracteristiques.FirstOrDefault(c => new[] { 183, 208, 309 }.Contains(c.CaracteristiqueId));
                equipemenOdataDTO.EQUIP_LONG = (tmpLong == null) ? null : tmpLong.ToString();
                var tmpX = equipement.Caracteristiques.FirstOrDefault(c => new[] { 177, 205, 306 }.Contains(c.CaracteristiqueId));
                equipemenOdataDTO.EQUIP_X = (tmpX == null) ? null : tmpX.ToString();
                var tmpY = equipement.Caracteristiques.FirstOrDefault(c => new[] { 178, 206, 307 }.Contains(c.CaracteristiqueId));
                equipemenOdataDTO.EQUIP_Y = (tmpY == null) ? null : tmpY.ToString();
            }

            return equipemenOdataDTO;
        }
    }
}
