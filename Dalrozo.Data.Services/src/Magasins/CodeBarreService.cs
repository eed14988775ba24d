/*
 * Turns a batch of store operations into barcode entries and appends them to a list kept in the
 * connected user's parameters. The connected user's stored list is read first. Each operation is
 * then matched to its store, storekeeper, article, storage location and withdrawing party, using
 * per-call caches to avoid repeated lookups. The extended list is written back to the same
 * parameter row, which is created if it does not exist yet. Two application settings change the
 * result: one controls how articles are looked up by reference, and the other allows returns
 * without a label.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using Dalrozo.Data;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using CodeBarre.BusinessLayer;

namespace Dalrozo.Data.Services.Magasins
{
    public class CodeBarreService : Service, ICodeBarreService
    {
        #region Constructeur

        /// <summary>
        /// The user service supplies the connected user whose stored list is extended, and the
        /// configuration service supplies the two flags read at the start of each batch.
        /// </summary>
        public CodeBarreService(IDbContext dbContext, IUtilisateursService utilisateursService, IConfigurationApplicationService configApplicationService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
            ConfigApplicationService = configApplicationService;
        }

        #endregion

        #region IService

        private IUtilisateursService UtilisateursService { get; set; }
        private IConfigurationApplicationService ConfigApplicationService { get; set; }

        #endregion

        #region ICodeBarreService

        /// <summary>
        /// When throwExceptions is false, an unknown storekeeper does not stop the batch: the entry
        /// is still added, and its storekeeper name is marked as not found.
        /// </summary>
        public void AddOperations(List<Operation> operations, bool throwExceptions)
        {
            // Returning here leaves the user's stored list untouched and skips both settings
            // reads.
            if (operations == null || operations.Count == 0)
                return;

            var codesBarresEntity = new List<CodeBarreEntity>();

            // On récupère l'utilisateur connecté
            var user = UtilisateursService.GetConnectedUser();

            // Si un paramètre CodeBarreEntity a déjà été créé pour cet utilisateur, on l'utilisera pour ajouter ces pièces à la liste
            var paramCodeBarre = Set<ParametresUtilisateur>().FirstOrDefault(userParam => userParam.CodeUser == user.Id && userParam.TypeParameter == TypeParametreUtilisateur.CodesBarresPrises);
            if (paramCodeBarre != null)
            {
                // New entries are appended after the ones already stored, so repeated calls build
                // up the list instead of replacing it. A stored value that deserializes to null is
                // treated as an empty list.
                codesBarresEntity = paramCodeBarre.GetValues<List<CodeBarreEntity>>();
                if (codesBarresEntity == null)
                    codesBarresEntity = new List<CodeBarreEntity>();
            }

            // On vérifie si on doit rechercher les articles à partir de la premiere dans la liste pour les contrôles de magasins
            var utiliserPremiereReference = ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.RLC_CONTROLE_UTILISER_PREMIERE_REFERENCE);
            
            // On vérifie si les retours sans étiquette sont autorisés
            var retoursSansEtiquette = ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.RLC_RETOURS_SANS_ETIQUETTE);

            // On garde une liste des magasins, tiers et articles dans cette classe pour accélérer la récupération des infos
            var magasins = new List<Magasin>();
            var magasiniers = new List<Tiers>();
            var retirants = new List<Tiers>();
            var articles = new List<Article>();

            // The time is read once, so every entry from one call gets the same date_prise.
            var currentDateTime = this.GetCurrentDateTime();

            // On parcourt toutes les opérations de la liste fournie en paramètres
            foreach (var operation in operations.OrderBy(o => o.Id))
            {
                // On gère le cas où un magasin est inconnu de l'app web, on ne le recherche qu'une fois puis on l'ajoute à la liste
                var magasin = magasins.Where(mag => mag.Id.Equals(operation.MagasinId)).SingleOrDefault();
                // Returns never get a store, so their entries have no numero_magasin and cannot
                // fall back to the store's default location further down.
                if (magasin == null && operation.TypeOperation != (int)eTypeLigneImport.Retour) // On ne recherche pas le magasin pour les retours
                {
                    // Only stores with a non-empty Number can match, because that number is copied
                    // into numero_magasin.
                    magasin = Set<Magasin>().Where(mag => !string.IsNullOrEmpty(mag.Number) && mag.Id.Equals(operation.MagasinId)).SingleOrDefault();
                    if (magasin != null)
                        magasins.Add(magasin);
                }

                // On gère le cas où le magasinier est inconnu de l'app web, on ne le recherche qu'une fois puis on l'ajoute à la liste
                var magasinier = magasiniers.Where(t => t.Id.Equals(operation.MagasinierId)).FirstOrDefault();
                if (magasinier == null)
                {
                    // A storekeeper must be an Agent with a Numero, since the Numero becomes
                    // codeBarre.magasinier.
                    magasinier = Set<Tiers>().Where(t => t.Numero != null && t.Id.Equals(operation.MagasinierId) && t.Type == TypeTiers.Agent).FirstOrDefault();
                    if (magasinier != null)
                        magasiniers.Add(magasinier);
                    else if (throwExceptions)
                    {
                        // This second query runs without the Numero condition only to choose the
                        // error message. It tells an agent whose number is missing apart from an
                        // id that matches no agent at all.
                        magasinier = Set<Tiers>().Where(t => t.Id.Equals(operation.MagasinierId) && t.Type == TypeTiers.Agent).FirstOrDefault();
                        if (magasinier != null)
                            throw new Exception(Strings.LeMatriculeDoitEtreRenseigne);
                        throw new Exception(Strings.MagasinierInconnu);
                    }
                }

                var codeBarre = new CodeBarreEntity();
                codeBarre.Id = operation.Id;
                codeBarre.Id2 = operation.Id2;
                codeBarre.Id3 = operation.Id3;
                codeBarre.NumeroColis = operation.NumeroColis;
                codeBarre.numero_article = operation.Art;
                if (magasin != null)
                    codeBarre.numero_magasin = magasin.Number;
                codeBarre.numero_bon = operation.Dest;
                Article article = null;
                // There are three ways to find the article. A given ArtId is looked up by id only,
                // with no fallback to the number if it is not found. Otherwise, when the setting
                // is on, the first in-stock supply article whose manufacturer reference matches
                // Art is used. Failing both, the article is matched on its own number. Reference
                // and number matches ignore case.
                if (operation.ArtId != null)
                {
                    // Lorsque l'id article est renseigné
                    article = articles.Where(t => t.Id.Equals(operation.ArtId)).FirstOrDefault();
                    if (article == null)
                    {
                        // On gère le cas où l'article est inconnu de l'app web, on ne le recherche qu'une fois puis on l'ajoute à la liste
                        article = Set<Article>().Where(t => t.Id == operation.ArtId).FirstOrDefault();
                        if (article != null)
                            articles.Add(article);
                    }
                }
                else if (utiliserPremiereReference) // Si le paramètre est coché on recherche par reference fabriquant et on prends le premier article correspondant
                {
                    article = Set<ArticleFabriquant>()
                        .Include(i => i.Article)
                        .Where(artF => artF.Article != null && 
                                artF.Article.ArticleModele.TypeArticle == TypeArticle.Fourniture && 
                                !artF.Article.ArticleModele.HorsStock &&
                                artF.ReferenceFabriquant.ToLower().Equals(operation.Art.ToLower()))
                        .Select(artF => artF.Article)
                        .Include(i => i.ArticleModele)
                        .Include(i => i.Taille)
                        .Include(i => i.Couleur)
                        .Include(i => i.ConditionnementArticle)
                        .FirstOrDefault();
                }
                else
                {
                    // Lorsque l'id article n'est pas renseigné on recherche l'article par son numéro
                    article = Set<Article>().Where(art => art.ArticleModele.TypeArticle == TypeArticle.Fourniture && !art.ArticleModele.HorsStock && art.Numero.ToLower().Equals(operation.Art.ToLower())).FirstOrDefault();
                }
                
                // With no article found, a return is still accepted if returns without a label are
                // allowed. It gets an empty designation and keeps any CodeAm as its location. Any
                // other case gets the "reference not found" designation and no location.
                if (article == null)
                {
                    if (operation.TypeOperation == (int)eTypeLigneImport.Retour && retoursSansEtiquette)
                    { 
                        codeBarre.designation_complet = String.Empty;
                        if (operation.CodeAm.HasValue)
                        {
                            codeBarre.code_localisation = operation.CodeAm;
                        }
                    }
                    else
                    {
                        codeBarre.designation_complet = Strings.ReferenceArticleNonTrouvee;
                    }
                }
                else
                {
                    codeBarre.designation_complet = article.DesignationComplet;
                    if (operation.CodeAm.HasValue)
                    {
                        // For returns and stock or family checks, CodeAm is already a location id
                        // and is copied as is, with no label. For other operations, CodeAm is the
                        // id of an ArticleMagasin row, and its linked location provides both the
                        // id and the label.
                        if (operation.TypeOperation == (int)eTypeLigneImport.Retour || operation.TypeOperation == (int)eTypeLigneImport.ControleFamille || operation.TypeOperation == (int)eTypeLigneImport.ControleStock)
                        {
                            codeBarre.code_localisation = operation.CodeAm;
                        }
                        else
                        {
                            var articleMagasin = Set<ArticleMagasin>().Include(i => i.MagasinLocalisation).Where(artMag => artMag.Id == operation.CodeAm).SingleOrDefault();
                            if (articleMagasin != null && articleMagasin.MagasinLocalisation != null)
                            {
                                codeBarre.libelle_code_localisation = articleMagasin.MagasinLocalisation.LibelleComplet;
                                codeBarre.code_localisation = articleMagasin.MagasinLocalisation.Id;
                            }
                        }
                    }
                    else if (magasin != null)
                    {
                        // With no CodeAm, the location comes from the store's link to this
                        // article. Sorting LocalisationParDefaut in descending order puts a
                        // default location (true) ahead of the others, so it is picked when one
                        // exists.
                        var articleMagasin = Set<ArticleMagasin>()
                                        .Include(i => i.MagasinLocalisation)
                                        .Where(artMag => artMag.MagasinId == magasin.Id && artMag.ArticleId == article.Id)
                                        .OrderByDescending(i => i.LocalisationParDefaut)
                                        .FirstOrDefault();
                        if (articleMagasin != null && articleMagasin.MagasinLocalisation != null)
                        {
                            codeBarre.libelle_code_localisation = articleMagasin.MagasinLocalisation.LibelleComplet;
                            codeBarre.code_localisation = articleMagasin.MagasinLocalisation.Id;
                        }
                    }
                }
                // type_imp stores the enum member's name. A TypeOperation value that is not
                // defined in the enum gives its number as a string instead.
                codeBarre.type_imp = ((eTypeLigneImport)operation.TypeOperation).ToString();
                codeBarre.quantite = operation.Qte;
                codeBarre.quantite_cassee = operation.QteCassee;
                codeBarre.quantite_perdue = operation.QtePerdue;
                codeBarre.date_prise = currentDateTime;
                codeBarre.magasinier = magasinier?.Numero;

                codeBarre.retirant = operation.Retirant;

                // NumInv is copied without any check.
                codeBarre.NumeroInventaireArticle = operation.NumInv; // Si un code inventaire est renseigné, on le rajoute tel quel sans aucune vérification

                if (magasinier != null)
                {
                    codeBarre.nom_magasinier = magasinier.Nom;
                    if (magasinier.Prenom != null)
                        codeBarre.nom_magasinier = magasinier.Nom + " " + magasinier.Prenom;
                }
                else
                {
                    // When the storekeeper was not found, codeBarre.magasinier is null. The text
                    // then starts with an empty number and is followed by the "not found" note.
                    codeBarre.nom_magasinier = $"{codeBarre.magasinier} ({Strings.MatriculeNonTrouve})";
                }

                if (!String.IsNullOrEmpty(codeBarre.retirant))
                {
                    // The withdrawing party is matched on Numero, ignoring case, first in the
                    // cache and then in the database among parties that have a Numero. Its display
                    // name is built the same way as the storekeeper's: Nom, plus Prenom when
                    // present.
                    var tiers = retirants.Where(t => t.Numero.ToLower().Equals(codeBarre.retirant.ToLower())).FirstOrDefault();
                    if (tiers == null)
                    {
                        tiers = Set<Tiers>().Where(t => t.Numero != null && t.Numero.ToLower().Equals(codeBarre.retirant.ToLower())).FirstOrDefault();
                    }

                    if (tiers != null)
                    {
                        retirants.Add(tiers);
                        codeBarre.nom_retirant = tiers.Nom;
                        if (tiers.Prenom != null)
                            codeBarre.nom_retirant = tiers.Nom + " " + tiers.Prenom;
                    }
                    else
                    {
                        codeBarre.nom_retirant = $"{codeBarre.retirant} ({Strings.MatriculeNonTrouve})";
                    }
                }
                codesBarresEntity.Add(codeBarre);
            }

            //On sauvegarde les codes barres dans les paramètres utilisateur
            if (paramCodeBarre == null)
            {
                // A missing parameter row is created for this user and parameter type and added to
                // the set before the values are written into it.
                paramCodeBarre = new ParametresUtilisateur() { CodeUser = user.Id, TypeParameter = TypeParametreUtilisateur.CodesBarresPrises };
                this.Set<ParametresUtilisateur>().Add(paramCodeBarre);
            }
            // The full list is written back: the entries that were stored before plus one new
            // entry per operation, in ascending operation Id order.
            paramCodeBarre.SetValues(codesBarresEntity);
        }

        #endregion
    }
}
