/*
 * Synchronises agents and level-one roads from the QUARITO source into the Dalrozo entity sets and
 * in-memory lists held by the partial service class. Source agents become Dalrozo agents with a
 * field-agent role and an optional posting. Saved active agents that drop out of the source are
 * archived. Each source road is matched by label, level 1 and the name of its collectivity: a
 * match is updated (unarchived, nature, road type, start and end addresses), otherwise a new road
 * is created. Natures and road types created along the way are appended to the shared lists, so
 * later roads reuse them. LoadVoieData must fill VoiesQUARITO and VoiesDALROZO before the
 * level-one pass runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Utils;
using FluentScheduler;
using log4net;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
	public partial class QUARITOService : Service, ITPMService
	{
		#region - Methodes d'agents -

		/// <summary>
		/// Creates the agent only when the source record has a name. The new agent is added both to
		/// the tracked Agent set and to AgentsDALROZO. serAff is the posting service passed in and
		/// may be swapped for the fallback service below. qual and civ are optional.
		/// </summary>
		private void CreateAgentDalrozo(AgentQUARITO agentQUARITO, Tiers serAff, Qualification qual, Civilite civ)
		{
			var cont = true;

			#region - Controle de validite de l'agent -

			// Only a null name rejects the record; an empty string still passes.
			if (agentQUARITO.NomAgent == null)
			{
				Log.Error($"CD_AGENT : {agentQUARITO.Id} - Le nom de l'agent n'est pas renseigné.");
				cont = false;
			}

			#endregion

			if (cont)
			{
				var agentDALROZO = Set<Agent>().Add(new Agent());
				agentDALROZO.ComputedProperties = true;
				agentDALROZO.Numero = agentQUARITO.Id;
				agentDALROZO.Nom = agentQUARITO.NomAgent;
				agentDALROZO.Type = TypeTiers.Interne;
				agentDALROZO.CodeIcone = 28;

				// A first name over 50 characters keeps its first 50, so a 60-character name loses
				// its last 10. A null first name is stored as null.
				if (agentQUARITO.PrenomAgent != null && agentQUARITO.PrenomAgent.Length > 50)
				{
					Log.Info($"CD_AGENT : {agentQUARITO.Id} - Le prénom de l'agent ({agentQUARITO.PrenomAgent}) excède la longueur maximale de 50 caractères, il sera tronqué.");
					agentDALROZO.Prenom = agentQUARITO.PrenomAgent.Substring(0, 50);
				}
				else
				{
					agentDALROZO.Prenom = agentQUARITO.PrenomAgent;
				}

				agentDALROZO.Actif = true;
				agentDALROZO.Litige = false;
				agentDALROZO.CoefBPM = 1;
				agentDALROZO.InsizeTs = DateTime.Now;
				agentDALROZO.UpsizeTs = DateTime.Now;
				if (civ != null) agentDALROZO.CiviliteId = civ.Id;
				agentDALROZO.TauxHoraire = 0;
				agentDALROZO.DroitHabillement = 0;
				agentDALROZO.DroitOutillage = 0;
				agentDALROZO.DroitMateriel = 0;

				if (qual != null)
				{
					agentDALROZO.QualificationId = qual.Id;
					agentDALROZO.Qualification = qual;
				}

				// Every created agent gets exactly one non-principal field-agent role, starting at
				// the context's current time.
				var role = Set<TiersRole>().Add(new TiersRole());
				role.RoleId = RoleId.AgentDeTerrain;
				role.TiersId = agentDALROZO.Id;
				role.Tiers = agentDALROZO;
				role.RolePrincipal = false;
				role.DateDeDebut = Context.GetCurrentDateTime();

				agentDALROZO.TiersRoles = new List<TiersRole>();
				agentDALROZO.TiersRoles.Add(role);

				AgentsDALROZO.Add(agentDALROZO);

				// The fallback posting is looked up only when this agent's Id appears more than
				// once in the source and a parent service code is present. The prefix picks the
				// setting: "TOU" uses TalmetroSansAffectation and "QUARITO" uses
				// QUARITOSansAffectation. If no service has the configured number, serAff becomes
				// null and no posting is created.
				if (AgentsQUARITO.Where(atpm => atpm.Id == agentQUARITO.Id).Count() > 1 && !string.IsNullOrEmpty(agentQUARITO.CodeServicePere))
				{
					// When the prefix matches neither case, or the matching setting is empty,
					// serAff keeps the value passed by the caller.
					if ((agentQUARITO.CodeServicePere.StartsWith("TOU") && !string.IsNullOrEmpty(QUARITOSettings.Collection["TalmetroSansAffectation"])) ||
						(agentQUARITO.CodeServicePere.StartsWith("QUARITO") && !string.IsNullOrEmpty(QUARITOSettings.Collection["QUARITOSansAffectation"])))
					{
						serAff = ServicesDALROZO.FirstOrDefault(s => (agentQUARITO.CodeServicePere.StartsWith("TOU") && s.Numero == QUARITOSettings.Collection["TalmetroSansAffectation"]) ||
																 (agentQUARITO.CodeServicePere.StartsWith("QUARITO") && s.Numero == QUARITOSettings.Collection["QUARITOSansAffectation"]));
					}
				}

				if (serAff != null)
				{
					var affectation = Set<TiersAffectation>().Add(new TiersAffectation());
					affectation.DateDeDebut = DateTime.Now;
					affectation.Tiers = agentDALROZO;
					affectation.TiersId = agentDALROZO.Id;
					affectation.TiersPere = serAff;
					affectation.TiersPereId = serAff.Id;
					// The posting sits one level below the parent's current posting: a parent at
					// level 2 puts the agent at level 3. This requires serAff.AffectationCourante
					// to be non-null.
					affectation.Niveau = serAff.AffectationCourante.Niveau + 1;

					// The agent inherits the collectivity of the service it is posted to.
					agentDALROZO.CollectiviteId = serAff.CollectiviteId;
					agentDALROZO.Collectivite = serAff.Collectivite;

					agentDALROZO.Affectations = new List<TiersAffectation>();
					agentDALROZO.Affectations.Add(affectation);
				}

				Log.Info($"CD_AGENT : {agentQUARITO.Id} - L'agent '{agentQUARITO.NomAgent}' a été crée.");
				// Only agents that passed the name check are counted.
				NbAgentsAjoutes++;
			}
		}

		/// <summary>
		/// Archives an agent only when all of these hold: it is saved (Id not 0), active, has a
		/// current posting, its collectivity number matches a source collectivity id after
		/// trimming, and its number is absent from the source agents. Agents of collectivities
		/// unknown to the source are left untouched.
		/// </summary>
		private void DeleteMissingAgents()
		{
			#region - Controle des agents supprimes -

			// Agents are visited deepest posting level first.
			foreach (var agentDALROZO in AgentsDALROZO.Where(aa => aa.Id != 0 && aa.Actif && aa.AffectationCourante != null).OrderByDescending(aa => aa.AffectationCourante.Niveau))
			{
				if (CollectivitesQUARITO.FirstOrDefault(c => !string.IsNullOrEmpty(c.Id) && agentDALROZO.Collectivite != null && agentDALROZO.Collectivite.Numero != null && c.Id.Trim() == agentDALROZO.Collectivite.Numero.Trim()) != null)
				{
					if (AgentsQUARITO.FirstOrDefault(at => agentDALROZO.Numero != null && at.Id == agentDALROZO.Numero) == null)
					{
						ArchiverAgent(agentDALROZO);
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Marks the agent inactive with today's departure date and counts it in NbAgentsArchives.
		/// </summary>
		private void ArchiverAgent(Agent agentDALROZO)
		{
			agentDALROZO.Actif = false;
			agentDALROZO.DateDepart = DateTime.Now;
			agentDALROZO.UpsizeTs = DateTime.Now;
			NbAgentsArchives++;
			Log.Info($"L'agent '{agentDALROZO.Numero} - {agentDALROZO.Nom}' a été archivé.");
		}

		/// <summary>
		/// Reverses archiving by clearing the departure date; unlike archiving, no counter changes
		/// here.
		/// </summary>
		private void DesarchiverAgent(Agent agentDALROZO)
		{
			agentDALROZO.Actif = true;
			agentDALROZO.DateDepart = null;
			agentDALROZO.UpsizeTs = DateTime.Now;
			Log.Info($"L'agent '{agentDALROZO.Numero} - {agentDALROZO.Nom}' a été désarchivé.");
		}

		#endregion

		#region - Methodes de collectivites -

		/// <summary>
		/// A collectivity with no parent collectivity id is made to point to itself, so afterwards
		/// every entry in CollectivitesDALROZO has a CollectiviteId.
		/// </summary>
		private void TraitementDesCodesCollectiviteDesCollectivites()
		{
			foreach (var collective in CollectivitesDALROZO)
			{
				if (!collective.CollectiviteId.HasValue)
				{
					collective.CollectiviteId = collective.Id;
					collective.Collectivite = collective;
				}
			}
		}

		#endregion

		#region - Methodes de voies -

		/// <summary>
		/// Loads the full road lists from both sides into the shared fields that
		/// UpdateOrCreateVoiesDalrozoLevel1 iterates and searches.
		/// </summary>
		public void LoadVoieData()
		{
			Log.Info("Chargement du référentiel VOIES QUARITO.");
			VoiesQUARITO = GetVoiesQUARITO();
			Log.Info($"{VoiesQUARITO.Count} voies/tronçons QUARITO chargés.");

			Log.Info("Chargement du référentiel VOIES DALROZO.");
			VoiesDALROZO = GetVoiesDalrozo();
			Log.Info($"{VoiesDALROZO.Count} voies/tronçons DALROZO chargés.");
		}

		/// <summary>
		/// These getters materialise the whole source table with ToList, so later filtering runs in
		/// memory.
		/// </summary>
		public ICollection<VoieQUARITO> GetVoiesQUARITO()
		{
			return SetQUARITO<VoieQUARITO>().ToList();
		}

		public ICollection<CollectiviteQUARITO> GetCollectivitesQUARITO()
		{
			return SetQUARITO<CollectiviteQUARITO>().ToList();
		}

		public ICollection<ServiceQUARITO> GetServicesQUARITO()
		{
			return SetQUARITO<ServiceQUARITO>().ToList();
		}

		public ICollection<AgentQUARITO> GetAgentsQUARITO()
		{
			return SetQUARITO<AgentQUARITO>().ToList();
		}

		private void UpdateOrCreateVoiesDalrozoLevel1()
		{
			Log.Info("-----------------------------------------------");
			Log.Info("Traitement du premier niveau. (voies)");
			foreach (var voie in VoiesQUARITO)
			{
				// The collectivity is found by exact name equal to the source commune label. With
				// no match, the road is logged as an error and skipped.
				var collectivite = CollectivitesDALROZO.FirstOrDefault(c => c.Nom == voie.LibelleCommune);
				if (collectivite != null)
				{
					// When several Dalrozo roads match, the first one found is updated.
					if (VoiesDALROZO.FirstOrDefault(va => va.Libelle == voie.LibelleVoie && va.Niveau == 1 && va.CollectiviteDAffectation != null && va.CollectiviteDAffectation.Tiers.Nom == voie.LibelleCommune) != null)
					{
						var voieDalrozo = VoiesDALROZO.FirstOrDefault(va => va.Libelle == voie.LibelleVoie && va.Niveau == 1 && va.CollectiviteDAffectation != null && va.CollectiviteDAffectation.Tiers.Nom == voie.LibelleCommune);
						UpdateVoieDalrozoLevel1(voieDalrozo, voie);
					}
					else
					{
						CreateVoieDalrozoLevel1(voie, collectivite);
					}
				}
				else
				{
					Log.Error($"CD_VOIE : {voie.Id} - La collectivité '{voie.LibelleCommune}' n'existe pas.");
				}
			}
		}

		/// <summary>
		/// Only saved roads (Id not 0) are updated. Each changed aspect sets modified, but the road
		/// is logged and counted once.
		/// </summary>
		private void UpdateVoieDalrozoLevel1(Models.Patrimoine.Voirie voieDalrozo, VoieQUARITO voieQUARITO)
		{
			if (voieDalrozo.Id != 0)
			{
				var modified = false;

				if (voieDalrozo.Archivage)
				{
					DesArchiverVoies(voieDalrozo, VoiesDALROZO);
					modified = true;
				}

				// The source nature label is normalised with Truncate(50).Trim(), and that same
				// form is used for the comparison, the lookup and any new nature.
				if (voieDalrozo.NaturePatrimoine.Libelle != voieQUARITO.LibelleNature.Truncate(50).Trim())
				{
					var naturePatrimoineDalrozo = NaturesPatrimoineDALROZO.FirstOrDefault(n => n.Libelle == voieQUARITO.LibelleNature.Truncate(50).Trim());
					if (naturePatrimoineDalrozo == null)
					{
						// A missing nature is created as a Voirie nature with a flat-rate cost
						// type. It is added to NaturesPatrimoineDALROZO so later roads with the
						// same label reuse it.
						var naturePatrimoine = Set<NaturePatrimoine>().Add(new NaturePatrimoine());
						naturePatrimoine.Libelle = voieQUARITO.LibelleNature.Truncate(50).Trim();
						naturePatrimoine.TypePatrimoine = TypePatrimoine.Voirie;
						naturePatrimoine.FTypeCoutDefUtilitaire = TypeCoutUtilisationVehicule.Forfaitaire;
						voieDalrozo.NaturePatrimoine = naturePatrimoine;
						NaturesPatrimoineDALROZO.Add(naturePatrimoine);
						Log.Info($"CD_VOIE : {voieQUARITO.Id} - La nature '{voieQUARITO.LibelleNature.Truncate(50).Trim()}' a été créée.");
					}
					else
					{
						voieDalrozo.NaturePatrimoine = naturePatrimoineDalrozo;
						voieDalrozo.NaturePatrimoineId = naturePatrimoineDalrozo.Id;
					}

					modified = true;
				}

				// Road types are compared on the raw source label, with no truncation or trimming.
				if (voieDalrozo.TypeDeVoie.Libelle != voieQUARITO.Type)
				{
					// A type created here is appended to TypeDeVoieDALROZO, so later roads with
					// the same label find it instead of creating another.
					var typeDeVoieDalrozo = TypeDeVoieDALROZO.FirstOrDefault(tv => tv.Libelle == voieQUARITO.Type);
					if (typeDeVoieDalrozo == null)
					{
						var typeDeVoie = Set<TypeDeVoie>().Add(new TypeDeVoie());
						typeDeVoie.Libelle = voieQUARITO.Type;
						voieDalrozo.CodeTypeDeVoie = typeDeVoie.Id;
						voieDalrozo.TypeDeVoie = typeDeVoie;
						TypeDeVoieDALROZO.Add(typeDeVoie);
						Log.Info($"CD_VOIE : {voieQUARITO.Id} - Le type de voie '{voieQUARITO.Type}' a été créé.");
					}
					else
					{
						voieDalrozo.CodeTypeDeVoie = typeDeVoieDalrozo.Id;
						voieDalrozo.TypeDeVoie = typeDeVoieDalrozo;
					}

					modified = true;
				}

				#region - Controle adresse Debut Voirie -

				// The start address is the road's first address with type code 7. A road with no
				// such address is left as is. The address is replaced only when the postal code or
				// town differs: an existing type-7 address with the same values is reused first,
				// and a new one is built only when none exists.
				var adresseDebut = voieDalrozo.Adresses.FirstOrDefault(pad => pad.Adresse.CodeTypeAdresse == 7);
				if (adresseDebut != null)
				{
					if (adresseDebut.Adresse.CodePostal != voieQUARITO.CodePostal || adresseDebut.Adresse.Ville != voieQUARITO.LibelleCommune)
					{
						var adresseDebutDb = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 7);
						if (adresseDebutDb == null)
						{
							var adresseDebutNew = Set<Adresse>().Add(new Adresse());
							adresseDebutNew.CodePostal = voieQUARITO.CodePostal;
							adresseDebutNew.Ville = voieQUARITO.LibelleCommune;
							adresseDebutNew.Pays = "France";
							adresseDebutNew.CodeTypeAdresse = 7; // Adresse de début de voirie.
							adresseDebutNew.AdresseResume = FormatAdresseResume(adresseDebutNew);
							adresseDebut.AdresseId = adresseDebutNew.Id;
							adresseDebut.Adresse = adresseDebutNew;
							Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal + " " + voieQUARITO.LibelleCommune + " France"}' a été créée.");
						}
						else
						{
							adresseDebut.AdresseId = adresseDebutDb.AdresseId;
							adresseDebut.Adresse = adresseDebutDb.Adresse;
						}

						modified = true;
					}
				}

				#endregion

				#region - Controle adresse Fin Voirie -

				// The end address follows the same rules as the start address, using type code 8.
				var adresseFin = voieDalrozo.Adresses.FirstOrDefault(pad => pad.Adresse.CodeTypeAdresse == 8);
				if (adresseFin != null)
				{
					if (adresseFin.Adresse.CodePostal != voieQUARITO.CodePostal || adresseFin.Adresse.Ville != voieQUARITO.LibelleCommune)
					{
						var adresseFinDb = PatrimoineAdresseVoirieEtBatimentDALROZO.FirstOrDefault(a => a.Adresse.CodePostal == voieQUARITO.CodePostal && a.Adresse.Ville == voieQUARITO.LibelleCommune && a.Adresse.CodeTypeAdresse == 8);
						if (adresseFinDb == null)
						{
							var adresseFinNew = Set<Adresse>().Add(new Adresse());
							adresseFinNew.CodePostal = voieQUARITO.CodePostal;
							adresseFinNew.Ville = voieQUARITO.LibelleCommune;
							adresseFinNew.Pays = "France";
							adresseFinNew.CodeTypeAdresse = 8; // Adresse de fin de voirie.
							adresseFinNew.AdresseResume = FormatAdresseResume(adresseFinNew);
							adresseFin.AdresseId = adresseFinNew.Id;
							adresseFin.Adresse = adresseFinNew;
							Log.Info($"CD_VOIE : {voieQUARITO.Id} - L'adresse '{voieQUARITO.CodePostal + " " + voieQUARITO.LibelleCommune + " France"}' a été créée.");
						}
						else
						{
							adresseFin.AdresseId = adresseFinDb.AdresseId;
							adresseFin.Adresse = adresseFinDb.Adresse;
						}

						modified = true;
					}
				}

				#endregion

				// One log line and one NbVoiesModifiees increment per road, however many fields
				// changed.
				if (modified)
				{
					Log.Info($"CD_VOIE : {voieQUARITO.Id} - La voie '{voieQUARITO.LibelleVoie}' a été modifiée.");
					NbVoiesModifiees++;
				}
			}
		}

		#endregion
	}
}
