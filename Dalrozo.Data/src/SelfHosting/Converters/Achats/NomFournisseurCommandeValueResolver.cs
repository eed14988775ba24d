/*
 * Returns the supplier's display name for an order: null with no supplier, the surname alone when
 * the first name is blank, otherwise surname, a space and first name.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.Models.Achats;
using System;

namespace Dalrozo.Data.SelfHosting.Converters.Achats
{
    public class NomFournisseurCommandeValueResolver: INomFournisseurCommandeSuiviLivraisonValueResolver
	{
		public string Resolve(Commande source, CommandeSuiviLivraisonDTO dest, string destMenber, ResolutionContext context)
		{
			if (source.Fournisseur == null)
				return null;
			if (String.IsNullOrWhiteSpace(source.Fournisseur.Prenom))
				return source.Fournisseur.Nom;
			else
				return $"{source.Fournisseur.Nom} {source.Fournisseur.Prenom}";
		}
	}
}
