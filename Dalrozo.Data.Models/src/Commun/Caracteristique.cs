using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Groupe pour les caractéristiques
    /// </summary>
    public class GroupeCaracteristique : Entity
    {
        /// <summary>
        /// Identifiant de la catégorie de caractéristiques
        /// </summary>
        public int CategorieId { get; set; }

        /// <summary>
        /// Libellé du groupe de caractéristiques
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Ordre du groupe dans la catégorie
        /// </summary>
        public short Ordre { get; set; }
    }

    /// <summary>
    /// Characteristic definition. CaracteristiquePereId can point at another characteristic to
    /// build a hierarchy, and the null value marks a top-level entry.
    /// </summary>
    public class Caracteristique : Entity
    {
        public string Libelle { get; set; }
        public int? CaracteristiquePereId { get; set; }
        public int? ModeleCaracteristiqueId { get; set; }

        /// <summary>
        /// Modèle de la caractéristique
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public virtual ModeleCaracteristique ModeleCaracteristique { get; set; }
        /// <summary>
        /// Identifiant de la catégorie de la caractéristique
        /// </summary>
        public int CategorieId { get; set; }

        /// <summary>
        /// Catégorie de la caractéristique
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public virtual CategorieCaracteristique CategorieCaracteristique { get; set; }
        /// <summary>
        /// Sets which kind of value entries of this characteristic hold.
        /// </summary>
        public TypeValeurCaracteristique TypeValeurCaracteristique { get; set; }
        /// <summary>
        /// Sort order within its category or group.
        /// </summary>
        public short Ordre { get; set; }
        public short? Identifiant { get; set; }
        public string Unite { get; set; }
        /// <summary>
        /// Caractéristique est obligatoire sur le patrimoine
        /// </summary>
        public bool Obligatoire { get; set; }

        /// <summary>
        /// Flag kept apart from Obligatoire and Actif, and stored as a plain boolean.
        /// </summary>
        public bool Releve { get; set; }

        /// <summary>
        /// Indiquer si la caractéristique est active ou non
        /// </summary>
        [Required]
        public bool Actif { get; set; }

        /// <summary>
        /// Identifiant du groupe de caractéristiques
        /// </summary>
        public int? GroupeId { get; set; }
    }

    /// <summary>
    /// One choice of a list-type characteristic. ParentId lets choices depend on another choice,
    /// and null marks a root choice.
    /// </summary>
    public class CaracteristiqueListe : Entity
    {
        public string Libelle { get; set; }
        public int CaracteristiqueId { get; set; }
        public int? ParentId { get; set; }
    }

    /// <summary>
    /// Classe de catégorie de caractéristiques
    /// </summary>
    public class CategorieCaracteristique : Entity
    {
        /// <summary>
        /// Libellé de la catégorie
        /// </summary>
        public string Libelle { get; set; }
        /// <summary>
        /// Type de tiers de la catégorie
        /// </summary>
        public TypeTiers TypeTiers { get; set; }
        /// <summary>
        /// Type de patrimoine de la catégorie
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }
        /// <summary>
        /// Patrimoine autre
        /// </summary>
        public CategorieCaracteristiqueTypeAutre TypeAutre { get; set; }
        /// <summary>
        /// Ordre d'apparition de la catégorie
        /// </summary>
        [Required]
        public short Ordre { get; set; }
        /// <summary>
        /// Indiquer si la catégorie est active ou non
        /// </summary>
        [Required]
        public bool Actif { get; set; }
    }

    /// <summary>
    /// Compares categories by Id only, so two instances loaded separately with the same Id count as
    /// equal.
    /// </summary>
    public class CategorieCaracteristiqueComparer : IEqualityComparer<Commun.CategorieCaracteristique>
    {
        /// <summary>
        /// Throws NullReferenceException if either argument is null.
        /// </summary>
        public bool Equals(CategorieCaracteristique x, CategorieCaracteristique y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(CategorieCaracteristique obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Device description, not mapped as an entity since it has no Entity base. Every field is free
    /// text, including SDKVersion.
    /// </summary>
    public class MobileInformation
    {
        /// <summary>
        /// Marque du téléphone
        /// </summary>
        public string Manufacturer { get; set; }
        /// <summary>
        /// Modèle du téléphone
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// Version de l'OS
        /// </summary>
        public string VersionRelease { get; set; }
        /// <summary>
        /// Niveau de l'API pour la version de l'OS
        /// </summary>
        public string SDKVersion { get; set; }
        /// <summary>
        /// Version de l'appli
        /// </summary>
        public string AppVersion { get; set; }
        /// <summary>
        /// Identifiant du device
        /// </summary>
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// Client mobiles et journal des actions sur ce client
    /// </summary>
    public class MobileLog : Entity
    {
        /// <summary>
        /// Etat de l'entité à l'insertion/MAJ
        /// </summary>
        public EntityState Etat { get; set; }
        /// <summary>
        /// Statut du client au moment de la demande d'insertion/MAJ
        /// </summary>
        public MobileLogStatus Statut { get; set; }
        /// <summary>
        /// Identifiant du device de l'appareil mobile
        /// </summary>
        [Required]
        [StringLength(50)]
        public string DeviceId { get; set; }
        /// <summary>
        /// Identifiant de l'utilisateur qui effectue la demande
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Utilisateur qui effectue la demande
        /// </summary>
        public virtual Utilisateur Utilisateur { get; set; }
        /// <summary>
        /// Nullable, so an entry may carry no entry date.
        /// </summary>
        public System.DateTime? DateSaisie { get; set; }
        /// <summary>
        /// Identifiant de l'entité concernée (GUID en Base64 ou entier)
        /// </summary>
        [StringLength(50)]
        public string EntityId { get; set; }
        /// <summary>
        /// Type de l'entité (PATR, CEQ, DCEQ, ENCAD ...)
        /// </summary>
        public MobileLogEntityType EntityType { get; set; }
        /// <summary>
        /// Limited to 50 characters, like DeviceId and EntityId, whereas Libelle and Valeur allow
        /// up to 4000.
        /// </summary>
        [StringLength(50)]
        public string Code { get; set; }
        /// <summary>
        /// Libellé de l'entité concernée
        /// </summary>
        [StringLength(4000)]
        public string Libelle { get; set; }
        /// <summary>
        /// Valeur de l'entité concernée (valeur simple, concaténation de libellés ...)
        /// </summary>
        [StringLength(4000)]
        public string Valeur { get; set; }
    }


    /// <summary>
    /// Every owner reference is nullable, so a photo can belong to an item, a third party, an
    /// article model or classification, or a user. The image bytes are stored in the row itself.
    /// </summary>
    public class Photo : Entity
    {
        /// <summary>
        /// Identifiant du patrimoine
        /// </summary>
        public int? PatrimoineId { get; set; }
        /// <summary>
        /// Identifiant du tiers de la photo
        /// </summary>
        public int? TiersId { get; set; }
        /// <summary>
        /// Identifiant du modele article
        /// </summary>
        public int? ArticleModeleId { get; set; }
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int? UserId { get; set; }
        /// <summary>
        /// Image
        /// </summary>
        public byte[] Image { get; set; }
        /// <summary>
        /// Identifiant Domaine article
        /// </summary>
        public int? DomaineId { get; set; }
        /// <summary>
        /// Identifiant Famille article
        /// </summary>
        public int? FamilleId { get; set; }
        /// <summary>
        /// Identifiant Sous famille article
        /// </summary>
        public int? SousFamilleId { get; set; }
        /// <summary>
        /// Identifiant Categorie article
        /// </summary>
        public int? CategorieArticleId { get; set; }
    }


    /// <summary>
    /// Priority level of a work order. NombreJours is a short, so the delay is limited to 32767
    /// days.
    /// </summary>
    public class Priorite : Entity
    {
        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }
        [StringLength(100)]
        public string Description { get; set; }
        public TypePriorite TypePriorite { get; set; }
        public short NombreJours { get; set; }

        /// <summary>
        /// Couleur associée à la priorité du bon
        /// </summary>
        public int? Couleur { get; set; }
    }

    /// <summary>
    /// Named model that characteristics refer to through ModeleCaracteristiqueId.
    /// </summary>
    public class ModeleCaracteristique : Entity
    {
        public string Libelle { get; set; }
    }

    /// <summary>
    /// Valeurs des listes saisies en intervention
    /// </summary>
    public class ValeurCaracteristiqueListeReleve : ValeurCaracteristiqueListe
    {
        /// <summary>
        /// Identifiant du releve lié
        /// </summary>
        public int ReleveId { get; set; }
        /// <summary>
        /// Releve lié
        /// </summary>
        [JsonIgnore]
        public virtual ValeurCaracteristiqueReleve Releve { get; set; }
    }
}
