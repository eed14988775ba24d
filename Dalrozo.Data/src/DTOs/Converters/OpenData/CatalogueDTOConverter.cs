using Dalrozo.Data.DTOs.OpenData;
using Dalrozo.Data.Models.OpenData;
using AutoMapper;
using System;

namespace Dalrozo.Data.DTOs.Converters.OpenData
{
	public class CatalogueDTOConverter : ITypeConverter<Requete, CatalogueOdataDTO>, ICatalogueDTOConverter
	{
		/// <summary>
		/// Tiers, Tiers.Collectivite and Thematique are dereferenced without checks and must be
		/// loaded; only NatureTiers may be null.
		/// </summary>
		public CatalogueOdataDTO Convert(Requete source, CatalogueOdataDTO destination, ResolutionContext context)
		{
			// Both COLL_TEMP_FIN and DATE_MAJ take the time of conversion, not a stored value, so
			// two calls give different results.
			CatalogueOdataDTO catalogueOdataDTO = new CatalogueOdataDTO()
			{
				Id = source.Id,
				TimeStamp= source.TimeStamp,
				
				COLL_NOM = source.Tiers.Nom,

				COLL_SIRET = source.Tiers.Collectivite.NumeroSiret,
				COLL_TYPE = (source.Tiers.NatureTiers == null) ? null : source.Tiers.NatureTiers.Numero,
				ID_CATALOGUE = source.identifiant,
				TITRE = source.titre,
				DESCRIPTION = source.description,
				THEME = source.Thematique.Libelle,
				PRODUCTEUR = source.producteur,
				COUV_SPAT = source.couverture_spaciale,
				COUV_TEMP_DEBUT = source.couverture_temporelle_debut,
				COUV_TEMP_FIN = DateTime.Now,
				DATE_PUBL = source.date_premiere_publication,
				FREQ_MAJ = source.Periodicite.ToString(), //12/11/18 : On précise que la fréquence de mise à jour est la périodicité des exports (ie, combien de fois par an un jeu est exporté) 
				DATE_MAJ = DateTime.Now,
				MOT_CLES = source.mot_cles,
				LICENCE = source.IDlicence.ToString(), //12/11/18 : On utilise l'Id de la licence, pour renvoyer ensuite l'url correspondant au mapping du FJdvLicences
				FORMATS = source.format_sortie,
				URL=source.url,
				HEURE_EXPORT=source.heure_export
			};

			return catalogueOdataDTO;
		}
	}
}
