using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Tiers.<br />
    /// [A CONSERVER] champs correspondant au "BPM.Enumeration.Enumeration.TiersType".<br />
    /// </summary>
    [KnownType(typeof(Tiers))]
    [KnownType(typeof(Agent))]
    [KnownType(typeof(Fournisseur))]
    [KnownType(typeof(Service))]
    [KnownType(typeof(Collectivite))]
    public class Tiers : Entity
    {
        /// <summary>
        /// Type du Tiers (FOURNISSEUR, AGENT, SERVICE, etc.).<br />
        /// [A CONSERVER] columns CodeBase = "FOURN Fournisseur,AGENT Agent,SERVICE Service,GAIA GaiaUtilisateur,SOCIETE Societe,SI SystemeInformation,CFM Client"<br />
        /// </summary>
        [Required]
        public TypeTiers Type { get; set; }

        /// <summary>
        /// Nom principal du tiers.<br />
        /// </summary>
        [Required]
        [StringLength(255)]
        public string Nom { get; set; }

        /// <summary>
        /// Prénom de l'agent.<br />
        /// [A CONSERVER] Utilisé dans la recherche de tiers par prenom et nom.<br />
        /// </summary>
        [StringLength(50)]
        public string Prenom { get; set; }

        /// <summary>
        /// Numéro (Fournisseurs, Agents, Services, etc...).<br />
        /// </summary>
        [StringLength(30)]
        public string Numero { get; set; }

        /// <summary>
        /// Code Analytique.<br />
        /// </summary>
        [StringLength(20)]
        public string CodeAnalytique { get; set; }

        /// <summary>
        /// True si le tiers est encore actif, false sinon.<br />
        /// </summary>
        [Required]
        public bool Actif { get; set; }

        /// <summary>
        /// True si le tiers est en Litige, false sinon.<br />
        /// [A CONSERVER] Utilisé à partir de la direction des services techniques (avant, le champ n'existait pas).<br />
        /// </summary>
        [Required]
        public bool Litige { get; set; }

        /// <summary>
        /// Masse salariale d'un agent.<br />
        /// </summary>
        [Required]
        public decimal CoefBPM { get; set; }

        /// <summary>
        /// Code de la civilité du tiers (Mme, Mr, etc.).
        /// </summary>
        public int? CiviliteId { get; set; }

        /// <summary>
        /// Code de la collectivité dont fait partie le tiers.
        /// </summary>
        public int? CollectiviteId { get; set; }

        /// <summary>
        /// Code de la nature du tiers (Agent, Fournisseur, Service, etc.).
        /// </summary>
        public int? CodeNatureTiers { get; set; }

        /// <summary>
        /// Code de l'icône donnant une représentation graphique du Tiers.<br />
        /// </summary>
        public int? CodeIcone { get; set; }

        /// <summary>
        /// Date de la dernière comparaison client / serveur
        /// </summary>
        [Required]
        public DateTime InsizeTs { get; set; }

        /// <summary>
        /// Not virtual, so it is never lazy-loaded; it must be included explicitly.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public NatureTiers NatureTiers { get; set; }
        /// <summary>
        /// Liste des rôles joués par le tiers.<br />
        /// Présent uniquement depuis le client Angular.<br />
        /// </summary>
        public virtual ICollection<TiersRole> TiersRoles { get; set; }

        /// <summary>
        /// La date système.<br />
        /// Ce champ n'est rempli que depuis le client Blazor et le client Angular.<br />
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual DateTime CurrentDate { get; set; }

        /// <summary>
        /// Liste des affectations du Tiers.<br />
        /// Présent uniquement depuis le client Angular.<br />
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual ICollection<TiersAffectation> Affectations { get; set; }

        /// <summary>
        /// [Property de navigation] Affectation courante
        /// </summary>
        private TiersAffectation _affectationCourante;
        /// <summary>
        /// Cached on first read, so later changes to Affectations or CurrentDate are not seen by
        /// the same instance.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual TiersAffectation AffectationCourante
        {
            // If CurrentDate is never set it stays DateTime.MinValue, so every dated posting
            // counts as still open.
            get
            {
                // The first pass takes an open posting: OrderBy puts null end dates first, so an
                // open-ended posting wins over one ending later. If none is open, the second pass
                // takes the most recently ended one.
                if (_affectationCourante == null)
                    if (Affectations != null)
                        //	Première affectation 'non dépassée'
                        _affectationCourante = Affectations.OrderBy(paf => paf.DateDeFin).FirstOrDefault(paf => paf.DateDeFin == null || paf.DateDeFin > this.CurrentDate) ??
                            //	Dernière affectation 'dépassée'
                            Affectations.OrderByDescending(paf => paf.DateDeFin).FirstOrDefault(paf => paf.DateDeFin <= this.CurrentDate);
                // Returns null when Affectations is null or empty. A null result is not cached and
                // is recomputed on the next read.
                return _affectationCourante;
            }
        }

        /// <summary>
        /// Null either when there is no current posting or when the current posting sits at the top
        /// of the hierarchy.
        /// </summary>
        public int? CurrentTiersParentId
        {
            get
            {
                return AffectationCourante?.TiersPereId;
            }
         
        }

        /// <summary>
        /// Liste des caractéristiques du Tiers.<br />
        /// [navigation] REFACTORING PREST Property de navigation "BusinessRule.Patrimoine.SourcesEtRegles::::GetCaracteristiques" par Dapper.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual ICollection<TiersValeurCaracteristique> Caracteristiques { get; set; }

        /// <summary>
        /// Liste des dresses du tiers.<br />
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual ICollection<TiersAdresse> Adresses { get; set; }

        /// <summary>
        /// Gives "Nom Prenom" when a first name is present, otherwise just Nom, which may itself be
        /// null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Prenom))
                return $"{Nom} {Prenom}";
            return Nom;
        }

        /// <summary>
        /// Defaults to true. Set it to false to stop CodeComplet and Niveau from walking the parent
        /// chain, for example when the parents are not loaded.
        /// </summary>
        public bool ComputedProperties { get; set; } = true;


        /// <summary>
        /// [Property de navigation] Le code complet du tiers avec tous les codes de ses parents concaténés.<br />
        /// [A CONSERVER] property de navigation.<br />
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public string CodeComplet
        {
            // Builds the path recursively from the root. For a root with Id 3 and a child with Id
            // 12, the child gives ".3.12.".
            get
            {
                if (ComputedProperties)
                {
                    // Returns an empty string when there is no posting or the parent is not
                    // loaded, so a partial chain gives a truncated code without raising an error.
                    // A cycle in the postings would recurse without end.
                    if (AffectationCourante != null)
                        if (AffectationCourante.TiersPereId == null)
                            return $".{Id}.";
                        else if (AffectationCourante.TiersPere != null)
                            return $"{AffectationCourante.TiersPere.CodeComplet}{Id}.";
                }
                return string.Empty;
            }
           
        }

        /// <summary>
        /// [Property de navigation] Le niveau de profondeur du Tiers.<br />
        /// [A CONSERVER] property de navigation.<br />
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public int Niveau
        {
            // The root is 1 and each parent level adds 1; 0 means unknown because there is no
            // posting or the parent is not loaded.
            get
            {
                if (ComputedProperties)
                {
                    if (AffectationCourante != null)
                        if (AffectationCourante.TiersPereId == null)
                            return 1;
                        else if (AffectationCourante.TiersPere != null)
                            return AffectationCourante.TiersPere.Niveau + 1;
                }
                return 0;
            }

        }

        /// <summary>
        /// [A CONSERVER] SCHEMA is [Ressources].[Collectivite].
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Ressources.Collectivite Collectivite { get; set; }


    }
}
