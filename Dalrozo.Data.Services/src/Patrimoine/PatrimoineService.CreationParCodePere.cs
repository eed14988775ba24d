using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.References;
using Dalrozo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        #region "Méthodes"

        /// <summary>
        /// Ajoute les équipements issues du SIG dans la base de données.
        /// </summary>
        /// <param name="codeTypePatrimoine">Numero du type patrimoine</param>
        /// <param name="codeNaturePatrimoine">Numéro du type de nature de patrimoine faisant référence</param>
        /// <param name="prefix">Prefix du futur code SIG</param>
        /// <param name="coordonneeX">Coordonnée X</param>
        /// <param name="coordonneeY">Coordonnée Y</param>
        /// <param name="codeMairiePere">Code SIG à 11 chiffres de l'équipement parent</param>
        /// <param name="codeGenre">Code référence au genre lié à ce type de patrimoine</param>
        /// <returns>L'équipement créé à partir du SIG</returns>
        public PatrimoineEquipement CreateEquipementByCodePere(int codeTypePatrimoine, int codeNaturePatrimoine, string prefix, decimal coordonneeX, decimal coordonneeY, string codeMairiePere, int? codeGenre = null)
        {
            NaturePatrimoine naturePatrimoine = this.NaturePatrimoineService.GetById(codeNaturePatrimoine);
            if (naturePatrimoine == null)
            {
                return null;
            }

            TypePatrimoine codeType = (TypePatrimoine)codeTypePatrimoine;
            // Builds the new code as prefix plus the highest existing number for this type, nature
            // and prefix, plus one, left-padded to five digits: with prefix "ABC" and a maximum of
            // 41, the code is "ABC00042". A maximum of 99999 gives a six-digit suffix, because
            // PadLeft never truncates.
            string patrimoineCodeSig = prefix + ((GetMaxNumber(codeType, codeNaturePatrimoine, prefix)) + 1).ToString().PadLeft(5, '0');

            // The parent is read before the transaction opens and without tracking, so its
            // collections are detached copies; only its values and Id are copied onto the new
            // entity, and the parent itself is never updated.
            PatrimoineEquipement patrimoinePere = GetPatrimoinePere(codeMairiePere);

            using (var transaction = Context.Database.BeginTransaction())
            {
                switch (codeType)
                {
                    case TypePatrimoine.Batiment:
                        // The first SaveChanges is needed so that the database assigns the
                        // entity's Id. Every characteristic, role, classification, assignment and
                        // address built afterwards copies that Id, and each would carry zero if
                        // this save were dropped.
                        Models.Patrimoine.Batiment batiment = CreateEquipement<Models.Patrimoine.Batiment>(patrimoineCodeSig, null, naturePatrimoine);
                        Context.SaveChanges();

                        // On récupère les infos depuis le patrimoine pere
                        SetInfoPatrimoinePere<Models.Patrimoine.Batiment>(batiment, patrimoinePere);

                        // On gère les infos liées aux caractéristiques
                        batiment.Caracteristiques = new List<EquipementValeurCaracteristique>();
                        // The characteristic ids differ per type: 107, 182 and 183 for a building,
                        // 203, 207 and 208 for a green space, 304, 308 and 309 for a road. A value
                        // is stored in the text, date, numeric or list field according to the
                        // characteristic's own value type.
                        EquipementValeurCaracteristique codeSIGBatiment = CreateEquipementValeurCaracteristique(107, batiment.Id, patrimoineCodeSig);
                        batiment.Caracteristiques.Add(codeSIGBatiment);
                        EquipementValeurCaracteristique coordonneeXBatiment = CreateEquipementValeurCaracteristique<decimal>(182, batiment.Id, coordonneeX);
                        batiment.Caracteristiques.Add(coordonneeXBatiment);
                        EquipementValeurCaracteristique coordonneeYBatiment = CreateEquipementValeurCaracteristique<decimal>(183, batiment.Id, coordonneeY);
                        batiment.Caracteristiques.Add(coordonneeYBatiment);

                        // This save writes the copied parent data and the characteristics. The
                        // assignment and address steps below read LibelleComplet, which is already
                        // final at this point.
                        Context.SaveChanges();

                        // On lie au patrimoine Pere via PatrimoineAffectation
                        CreatePatrimoineAffectation<Models.Patrimoine.Batiment>(batiment, patrimoinePere);

                        // On créé les informations liées à l'adresse du bâtiment
                        batiment.Adresses = new List<PatrimoineAdresse>();
                        // Address type 5 is used for buildings, 6 for green spaces, and 7 and 8
                        // for the two addresses of a road. Each call creates its own Adresse row.
                        batiment.Adresses.Add(CreateAdresse<Models.Patrimoine.Batiment>(5, batiment, patrimoinePere));

                        // This runs after the assignment exists, since the current assignment is
                        // the one it updates.
                        SetCodeCompletAffectationCourante<Models.Patrimoine.Batiment>(batiment, patrimoinePere);

                        Context.SaveChanges();

                        // The commit happens only on this path. If any step throws, the using
                        // block disposes the uncommitted transaction and none of the saves above
                        // are kept.
                        transaction.Commit();

                        return batiment;
                    case TypePatrimoine.EspaceVert:
                        Models.Patrimoine.EspaceVert espaceVert = CreateEquipement<Models.Patrimoine.EspaceVert>(patrimoineCodeSig, null, naturePatrimoine);
                        Context.SaveChanges();

                        // On récupère les infos depuis le patrimoine pere
                        SetInfoPatrimoinePere<Models.Patrimoine.EspaceVert>(espaceVert, patrimoinePere);

                        // On gère les infos liées aux caractéristiques

                        espaceVert.Caracteristiques = new List<EquipementValeurCaracteristique>();
                        EquipementValeurCaracteristique codeSIGEspaceVert = CreateEquipementValeurCaracteristique<string>(203, espaceVert.Id, patrimoineCodeSig);
                        espaceVert.Caracteristiques.Add(codeSIGEspaceVert);
                        EquipementValeurCaracteristique coordonneeXESpaceVert = CreateEquipementValeurCaracteristique<decimal>(207, espaceVert.Id, coordonneeX);
                        espaceVert.Caracteristiques.Add(coordonneeXESpaceVert);
                        EquipementValeurCaracteristique coordonneeYEspaceVert = CreateEquipementValeurCaracteristique<decimal>(208, espaceVert.Id, coordonneeY);
                        espaceVert.Caracteristiques.Add(coordonneeYEspaceVert);

                        // Only green spaces take the optional genre. It is stored as
                        // characteristic 1115, and when it matches a list entry it replaces the
                        // generated label.
                        if (codeGenre.HasValue)
                        {
                            EquipementValeurCaracteristique codeGenreEspaceVert = CreateEquipementValeurCaracteristique<int>(1115, espaceVert.Id, codeGenre.Value);
                            espaceVert.Caracteristiques.Add(codeGenreEspaceVert);

                            // Mise à jour du Libellé Complet
                            CaracteristiqueListe caracteristiqueListe = Set<CaracteristiqueListe>().AsNoTracking().Where(x => x.Id == codeGenre).FirstOrDefault();
                            if (caracteristiqueListe != null)
                            {
                                espaceVert.Libelle = caracteristiqueListe.Libelle;
                                if (patrimoinePere != null)
                                {
                                    // This rebuilds the path because SetInfoPatrimoinePere ran
                                    // with the generated label; the path becomes the parent's
                                    // LibelleComplet followed by "/" and the genre label.
                                    espaceVert.LibelleComplet = patrimoinePere.LibelleComplet + "/" + espaceVert.Libelle;
                                }
                                else
                                {
                                    espaceVert.LibelleComplet = caracteristiqueListe.Libelle;
                                }
                            }
                        }

                        Context.SaveChanges();

                        // On lie au patrimoine Pere via PatrimoineAffectation
                        CreatePatrimoineAffectation<Models.Patrimoine.EspaceVert>(espaceVert, patrimoinePere);

                        // On créé les informations liées à l'adresse de l'espace vert
                        espaceVert.Adresses = new List<PatrimoineAdresse>();
                        espaceVert.Adresses.Add(CreateAdresse<Models.Patrimoine.EspaceVert>(6, espaceVert, patrimoinePere));

                        SetCodeCompletAffectationCourante<Models.Patrimoine.EspaceVert>(espaceVert, patrimoinePere);

                        Context.SaveChanges();

                        transaction.Commit();

                        return espaceVert;
                    case TypePatrimoine.Voirie:
                        Models.Patrimoine.Voirie voirie = CreateEquipement<Models.Patrimoine.Voirie>(patrimoineCodeSig, null, naturePatrimoine);
                        Context.SaveChanges();

                        // On récupère les infos depuis le patrimoine pere
                        SetInfoPatrimoinePere<Models.Patrimoine.Voirie>(voirie, patrimoinePere);

                        // On gère les infos liées aux caractéristiques
                        voirie.Caracteristiques = new List<EquipementValeurCaracteristique>();
                        EquipementValeurCaracteristique codeSIG = CreateEquipementValeurCaracteristique<string>(304, voirie.Id, patrimoineCodeSig);
                        voirie.Caracteristiques.Add(codeSIG);
                        EquipementValeurCaracteristique coordonneeXVoirie = CreateEquipementValeurCaracteristique<decimal>(308, voirie.Id, coordonneeX);
                        voirie.Caracteristiques.Add(coordonneeXVoirie);
                        EquipementValeurCaracteristique coordonneeYVoirie = CreateEquipementValeurCaracteristique<decimal>(309, voirie.Id, coordonneeY);
                        voirie.Caracteristiques.Add(coordonneeYVoirie);

                        Context.SaveChanges();

                        // On lie au patrimoine Pere via PatrimoineAffectation
                        CreatePatrimoineAffectation<Models.Patrimoine.Voirie>(voirie, patrimoinePere);

                        // On créé les informations liées aux adresses de la voirie
                        voirie.Adresses = new List<PatrimoineAdresse>();
                        voirie.Adresses.Add(CreateAdresse<Models.Patrimoine.Voirie>(7, voirie, patrimoinePere));
                        voirie.Adresses.Add(CreateAdresse<Models.Patrimoine.Voirie>(8, voirie, patrimoinePere));

                        SetCodeCompletAffectationCourante<Models.Patrimoine.Voirie>(voirie, patrimoinePere);

                        Context.SaveChanges();

                        transaction.Commit();

                        return voirie;
                    // Any other type opens and disposes a transaction without writing anything,
                    // and the method returns null. A missing nature also returns null before any
                    // code is generated.
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Ajoute les équipements issues du SIG dans la base de données.
        /// </summary>
        /// <typeparam name="T">Équipement hérité de Patrimoine Équipement</typeparam>
        /// <param name="codeSig">Code SIG de l'équipement.</param>
        /// <param name="libelle">Libellé de l'équipement.</param>
        /// <param name="naturePatrimoine">Nature patrimoine lié au type équipement.</param>
        /// <returns>Nouvel équipement hérité de Patrimoine Equipement</returns>
        private T CreateEquipement<T>(string codeSig, string libelle, NaturePatrimoine naturePatrimoine) where T : Equipement, new()
        {
            // Only the entity is filled in here; the caller must save it before its Id can be
            // used.
            T result = new T();

            // Informations Générales Patrimoine
            result.NumeroPatrimoine1 = codeSig;
            result.Affiche = true;
            result.Archivage = false;
            result.Autorise = true;
            result.DateEntree = DateTime.Now;

            // Informations Patrimoine Equipement
            result.SommeLargeursEnfants = false;
            result.SommeLongueursEnfants = false;
            result.SommeSurfacesEnfants = false;
            result.NombreDElement = 1;
            result.SommeNombreDElementsEnfants = false;
            result.Surface = 0;
            result.Longueur = 0;
            result.Largeur = 0;

            // Nature Equipement
            result.NaturePatrimoineId = naturePatrimoine.Id;
            result.NaturePatrimoine = naturePatrimoine;
            result.Observations = Strings.CreeDepuisLeSIG;

            if (naturePatrimoine.CodeIcone.HasValue)
            {
                result.CodeIcone = naturePatrimoine.CodeIcone.Value;
            }

            // CodeTypeEquipement is never set in this method, so it comes from the concrete type
            // T. A type outside the three cases leaves Libelle null when no label is given.
            switch ((TypeEquipement)result.CodeTypeEquipement)
            {
                case TypeEquipement.BATIMENT:
                    result.Libelle = !string.IsNullOrEmpty(libelle) ? libelle : Strings.NouveauBatiment + " - " + codeSig;
                    break;
                case TypeEquipement.ESPACEVERT:
                    result.Libelle = !string.IsNullOrEmpty(libelle) ? libelle : Strings.NouvelEspaceVert + " - " + codeSig;
                    break;
                case TypeEquipement.VOIRIE:
                    result.Libelle = !string.IsNullOrEmpty(libelle) ? libelle : Strings.NouvelleVoirie + " - " + codeSig;
                    break;
            }
            // The full label starts out equal to the label; SetInfoPatrimoinePere prefixes it with
            // the parent's path when there is a parent.
            result.LibelleComplet = result.Libelle;

            Set<T>().Add(result);
            return result;
        }

        /// <summary>
        /// Retourne le plus grand numéro déjà attribué après le préfixe aux patrimoines de ce type et
        /// de cette nature, ou 0 s'il n'y en a aucun.
        /// </summary>
        /// <param name="typePatrimoine">Type de patrimoine ; Equipement couvre tous les équipements.</param>
        /// <param name="codeNaturePatrimoine">Identifiant de la nature de patrimoine.</param>
        /// <param name="prefix">Préfixe des numéros de patrimoine.</param>
        /// <returns>Le plus grand numéro trouvé, 0 sinon.</returns>
        private int GetMaxNumber(TypePatrimoine typePatrimoine, int codeNaturePatrimoine, string prefix)
        {
            prefix = prefix ?? string.Empty;
            // TypePatrimoine is not a column, so the type is selected through the entity classes.
            IQueryable<Models.Patrimoine.Patrimoine> patrimoines = typePatrimoine == TypePatrimoine.Equipement
                ? Set().OfType<Equipement>()
                : Set().Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>(typePatrimoine));
            // Archived assets keep their numbers, so they are read too.
            List<string> numeros = patrimoines.AsNoTracking()
                .Where(pa => pa.NaturePatrimoineId == codeNaturePatrimoine && pa.NumeroPatrimoine1.StartsWith(prefix))
                .Select(pa => pa.NumeroPatrimoine1)
                .ToList();
            // Only what follows the prefix counts: "BAT00041" gives 41 for the prefix "BAT". A
            // remainder that is not a number counts as 0.
            return numeros.Select(numero => int.TryParse(numero.Substring(prefix.Length), out int valeur) ? valeur : 0)
                .DefaultIfEmpty(0)
                .Max();
        }

        /// <summary>
        /// Récupère le patrimoine Mère lié au type d'un patrimoine
        /// </summary>
        /// <param name="codeMairiePere">Code SIG à 12 ou 11 chiffres du patrimoine père</param>
        /// <returns>Le paatrimoine père lié à un patrimoine</returns>
        private PatrimoineEquipement GetPatrimoinePere(string codeMairiePere)
        {
            // On récupère le patrimoine Mère s'il on ajoute un nouvel élément
            if (!string.IsNullOrEmpty(codeMairiePere))
            {
                // On tente avec le code SIG à 12 chiffres
                var patrimoinePere = Set<PatrimoineEquipement>()
                    .AsNoTracking()
                    .Include(x => x.Affectations)
                    .Include(x => x.BonsRoleTiers)
                    .Include(x => x.Adresses)
                    .Include(x => x.Classifications)
                    .Where(x => x.NumeroPatrimoine1 == codeMairiePere + "90")
                    .FirstOrDefault();

                // On tente avec le code SIG à 11 chiffres
                if (patrimoinePere == null)
                {
                    patrimoinePere = Set<PatrimoineEquipement>()
                        .AsNoTracking()
                        .Include(x => x.Affectations)
                        .Include(x => x.BonsRoleTiers)
                        .Include(x => x.Adresses)
                        .Include(x => x.Classifications)
                        .Where(x => x.NumeroPatrimoine1 == codeMairiePere).FirstOrDefault();
                }

                return patrimoinePere;
            }
            return null;
        }

        /// <summary>
        /// Met à jour l'objet entity en fonction de l'objet patrimoinePere passé en paramètre
        /// </summary>
        /// <typeparam name="T">Type d'équipement</typeparam>
        /// <param name="entity">Objet à mettre à jour</param>
        /// <param name="patrimoinePere">Objet servant de base de récupération d'informations</param>
        private void SetInfoPatrimoinePere<T>(T entity, PatrimoineEquipement patrimoinePere) where T : PatrimoineEquipement
        {
            // On récupère les informations du patrimoine mère
            if (patrimoinePere != null)
            {
                // Récupère le libellé du patrimoine
                entity.LibelleComplet = patrimoinePere.LibelleComplet + "/" + entity.Libelle;

                // Récupère le code analytique du patrimoine
                entity.CodeAnalytique = patrimoinePere.CodeAnalytique;

                // Récupère le type de voie du patrimoine
                entity.CodeTypeDeVoie = patrimoinePere.CodeTypeDeVoie;

                // Récupère les informations des bons roles tier
                if (patrimoinePere.CollectiviteDAffectation != null)
                {
                    var patrimoinePereCollectivite = new BonsRoleTiers();
                    patrimoinePereCollectivite.PatrimoineId = entity.Id;
                    patrimoinePereCollectivite.RoleId = RoleId.RC_PATRIMOINEAFFECTATIONCOLLECTIVITE;
                    patrimoinePereCollectivite.TiersId = patrimoinePere.CollectiviteDAffectation.TiersId;
                    patrimoinePereCollectivite.DateDeDebut = DateTime.Now;
                    patrimoinePereCollectivite = Set<BonsRoleTiers>().Add(patrimoinePereCollectivite);
                    if (entity.BonsRoleTiers == null)
                    {
                        entity.BonsRoleTiers = new List<BonsRoleTiers>();
                    }
                    entity.BonsRoleTiers.Add(patrimoinePereCollectivite);
                    entity.CollectiviteDAffectation = patrimoinePereCollectivite;
                }

                if (patrimoinePere.ServiceDAffectation != null)
                {
                    var patrimoinePereService = new BonsRoleTiers();
                    patrimoinePereService.PatrimoineId = entity.Id;
                    patrimoinePereService.RoleId = RoleId.RC_PATRIMOINEAFFECTATIONSERVICE;
                    patrimoinePereService.TiersId = patrimoinePere.ServiceDAffectation.TiersId;
                    patrimoinePereService.DateDeDebut = DateTime.Now;
                    patrimoinePereService = Set<BonsRoleTiers>().Add(patrimoinePereService);
                    if (entity.BonsRoleTiers == null)
                    {
                        entity.BonsRoleTiers = new List<BonsRoleTiers>();
                    }
                    entity.BonsRoleTiers.Add(patrimoinePereService);
                    entity.ServiceDAffectation = patrimoinePereService;
                }

                // Classifications are copied only when the parent has at least one. Otherwise the
                // collection is left as it was on the new entity.
                if (patrimoinePere.Classifications != null && patrimoinePere.Classifications.Count > 0)
                {
                    entity.Classifications = new List<PatrimoineClassification>();
                    foreach (var classif in patrimoinePere.Classifications)
                    {
                        PatrimoineClassification newClassif = new PatrimoineClassification();
                        newClassif.ClassificationId = classif.ClassificationId;
                        newClassif.PatrimoineId = entity.Id;
                        newClassif.PremiereClassificationId = classif.PremiereClassificationId;
                        newClassif = Set<PatrimoineClassification>().Add(newClassif);
                        entity.Classifications.Add(newClassif);
                    }
                }
            }
        }

        /// <summary>
        /// Crée une valeur de caractéristique pour les équipements liés au SIG.
        /// </summary>
        /// <typeparam name="T">Type de l'objet servant pour la valeur de caractéristique</typeparam>
        /// <param name="caracteristiqueId">Id de caractéristique servant de value</param>
        /// <param name="patrimoineId">Id de patrimoine</param>
        /// <param name="valeur">Valeur représentant le type de caractéristique</param>
        /// <returns>Nouveau objet EquipementValeurCaracteristique associé à un équipement</returns>
        private EquipementValeurCaracteristique CreateEquipementValeurCaracteristique<T>(int caracteristiqueId, int patrimoineId, T valeur)
        {
            // A characteristic id with no matching row leaves caracteristique null, and a non-null
            // value then throws on the switch below. A null value skips the switch and leaves
            // every value field empty.
            Models.Commun.Caracteristique caracteristique = Set<Models.Commun.Caracteristique>().Where(x => x.Id == caracteristiqueId).FirstOrDefault();
            EquipementValeurCaracteristique result = new EquipementValeurCaracteristique();
            result.Caracteristique = caracteristique;
            result.CaracteristiqueId = caracteristiqueId;
            result.DateReleve = DateTime.Now;
            result.PatrimoineId = patrimoineId;
            // A value type that has no case here leaves all value fields empty.
            if (valeur != null)
            {
                switch (caracteristique.TypeValeurCaracteristique)
                {
                    case TypeValeurCaracteristique.Text:
                    case TypeValeurCaracteristique.MultipleText:
                    case TypeValeurCaracteristique.PlageNumerique:
                    case TypeValeurCaracteristique.PlageDate:
                    case TypeValeurCaracteristique.TextDefaut:
                        result.ValeurTexte = Convert.ToString(valeur);
                        break;
                    case TypeValeurCaracteristique.DateTime:
                    case TypeValeurCaracteristique.Date:
                        result.ValeurDate = Convert.ToDateTime(valeur);
                        break;
                    case TypeValeurCaracteristique.Decimal:
                    case TypeValeurCaracteristique.NombreDefaut:
                    case TypeValeurCaracteristique.DecimalDefaut:
                        result.ValeurNumerique = Convert.ToDecimal(valeur);
                        break;
                    case TypeValeurCaracteristique.SimpleListe:
                    case TypeValeurCaracteristique.SimpleListeAutoComplete:
                    case TypeValeurCaracteristique.MultipleListe:
                    case TypeValeurCaracteristique.MultipleListeAutoComplete:
                    case TypeValeurCaracteristique.SimpleListeArborescente:
                    case TypeValeurCaracteristique.MultipleListeArborescente:
                        result.CaracteristiqueListeId = Convert.ToInt32(valeur);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Crée une valeur de caractéristique pour les équipements liés au SIG
        /// </summary>
        /// <param name="caracteristiqueId">Id de caractéristique servant de value</param>
        /// <param name="patrimoineId">Id de patrimoine</param>
        /// <returns>Nouveau objet EquipementValeurCaracteristique associé à un équipement, null dans le champ de valeur</returns>
        private EquipementValeurCaracteristique CreateEquipementValeurNulleCaracteristique(int caracteristiqueId, int patrimoineId)
        {
            // This works like the generic version but never fills a value field.
            Models.Commun.Caracteristique caracteristique = Set<Models.Commun.Caracteristique>().Where(x => x.Id == caracteristiqueId).FirstOrDefault();
            EquipementValeurCaracteristique result = new EquipementValeurCaracteristique();
            result.Caracteristique = caracteristique;
            result.CaracteristiqueId = caracteristiqueId;
            result.DateReleve = DateTime.Now;
            result.PatrimoineId = patrimoineId;

            return result;
        }

        /// <summary>
        /// Lie l'équipement au patrimoine père.
        /// </summary>
        /// <typeparam name="T">Type équipement</typeparam>
        /// <param name="entity">Équipement généré depuis le SIG</param>
        /// <param name="patrimoinePere">Équipement servant de référence</param>
        private void CreatePatrimoineAffectation<T>(T entity, PatrimoineEquipement patrimoinePere) where T : Models.Patrimoine.Patrimoine
        {
            PatrimoineAffectation patrimoineAffectation = new PatrimoineAffectation()
            {
                PatrimoineId = entity.Id,
                Patrimoine = entity,
                DateDebut = DateTime.Now,
                Quantite = 1,
                Desinvestissement = false
            };
            // Without a parent the assignment sits at level 1 and uses the short label; with a
            // parent it sits one level below the parent and uses the full path.
            if (patrimoinePere != null)
            {
                patrimoineAffectation.LibelleComplet = entity.LibelleComplet;
                patrimoineAffectation.PatrimoinePereId = patrimoinePere.Id;
                patrimoineAffectation.Niveau = patrimoinePere.Niveau + 1;
            }
            else
            {
                patrimoineAffectation.LibelleComplet = entity.Libelle;
                patrimoineAffectation.Niveau = 1;
            }
            this.Set<PatrimoineAffectation>().Add(patrimoineAffectation);

            // This replaces any existing assignment collection, so only this assignment is
            // attached in memory.
            entity.Affectations = new List<PatrimoineAffectation>();
            entity.Affectations.Add(patrimoineAffectation);
        }

        /// <summary>
        /// Créé les information liées à l'adresse du patrimoine.
        /// </summary>
        /// <typeparam name="T">Type équipement</typeparam>
        /// <param name="entity">Équipement généré depuis le SIG.</param>
        /// <param name="patrimoinePere">Équipement servant de référence</param>
        /// <param name="codeTypeAdresse">Type de l'adresse à créer</param>
        /// <returns>Nouvel objet PatrimoineAdresse</returns>
        private PatrimoineAdresse CreateAdresse<T>(int codeTypeAdresse, T entity, PatrimoineEquipement patrimoinePere) where T : PatrimoineEquipement
        {
            // The address takes its Id only when the next SaveChanges runs. AdresseId holds the
            // unsaved value, and the Adresse navigation property carries the link.
            Adresse adresse = Set<Adresse>().Add(new Adresse());
            adresse.CodeTypeAdresse = codeTypeAdresse;

            if (patrimoinePere != null)
            {
                // Only the parent's first address is copied, whatever its type. The new address
                // keeps its own type code.
                if (patrimoinePere.Adresses != null && patrimoinePere.Adresses.Count > 0 && patrimoinePere.Adresses.First().Adresse != null)
                {
                    Adresse adressePere = patrimoinePere.Adresses.First().Adresse;

                    adresse.Adresse1 = adressePere.Adresse1;
                    adresse.Adresse2 = adressePere.Adresse2;
                    adresse.AdresseResume = adressePere.AdresseResume;
                    adresse.CodePostal = adressePere.CodePostal;
                    adresse.Email = adressePere.Email;
                    adresse.Numero = adressePere.Numero;
                    adresse.Pays = adressePere.Pays;
                    adresse.Ville = adressePere.Ville;
                }
            }

            PatrimoineAdresse result = new PatrimoineAdresse()
            {
                AdresseId = adresse.Id,
                Adresse = adresse,
                PatrimoineId = entity.Id,
                Patrimoine = entity
            };

            return result;
        }

        #endregion
    }
}
