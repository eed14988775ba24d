/*
 * Defines the OData data-transfer objects for patrimony items (equipment, sites, roads,
 * declarative elements) and for their controls, characteristic values and interventions. Most
 * classes are plain property bags tied to a model type through AutoMapperAttribute.
 * PatrimoineOdata2DTO does real work: it picks the current assignment and the current owner,
 * service and tenant by comparing end dates with CurrentDate. It then builds the hierarchy
 * properties (full code, full label, level) by recursing into the parent item of that assignment.
 * CurrentDate has to be set before these properties are first read, because each non-null result
 * is cached.
 */
using Dalrozo.Data.DTOs.Odata.Ressources;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    /// <summary>
    /// KnownType lets a data-contract serializer accept a VoirieOdata2DTO where this base type is
    /// declared.
    /// </summary>
    [KnownType(typeof(VoirieOdata2DTO))]
    public class PatrimoineOdata2DTO : DTO
    {
        /// <summary>
        /// Libellé de l'équipement
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Le libellé de l'équipement est obligatoire")]
        [OdataAttribute("Libellé")]
        public string Libelle { get; set; }
        /// <summary>
        /// This JsonIgnore applies to CodeIcone below, so the icon code is never written to JSON.
        /// Subclasses override it with a fixed value.
        /// </summary>
        [JsonIgnore]

        public virtual int CodeIcone { get; set; }
        /// <summary>
        /// Numéro équipement 1 (code mairie)
        /// </summary>
        [OdataAttribute("Code mairie")]
        public string NumeroPatrimoine1 { get; set; }
        /// <summary>
        /// Numéro équipement 2 (code interne)
        /// </summary>
        [OdataAttribute("Code Analytique")]
        public string NumeroPatrimoine2 { get; set; }
        /// <summary>
        /// Numéro équipement 3 (identification)
        /// </summary>
        [OdataAttribute("Identifiant")]
        public virtual string NumeroPatrimoine3 { get; set; }
        /// <summary>
        /// Holds a user-supplied label. While it is null, Text falls back to Libelle.
        /// </summary>
        [IgnoreMap]
        private string _text;
        [IgnoreMap]
        [OdataAttribute("Libellé utilisateur")]
        public virtual string Text
        {
            // Assigning null to Text brings back the fallback to Libelle.
            get => _text ?? Libelle;
            set => _text = value;
        }
        /// <summary>
        /// Equipement archivé ou pas
        /// </summary>
        [DefaultValue(false)]
        [OdataAttribute("Archiver")]
        public bool Archivage { get; set; }

        /// <summary>
        /// Date d'entrée de l'équipement dans le patrimoine
        /// </summary>
        [OdataAttribute("Date d'entrée")]
        public DateTime DateEntree { get; set; }
        /// <summary>
        /// Date de sortie de l'équipement du patrimoine
        /// </summary>
        [OdataAttribute("Date de sortie")]
        public DateTime? DateSortie { get; set; }

        /// <summary>
        /// Has no setter and is virtual. Each concrete subclass returns a constant type.
        /// </summary>
        public virtual TypePatrimoine TypePatrimoine { get; }
        [IgnoreMap]
        public string CodeComplet
        {
            // Builds a dot-delimited path of ids from the root down. A root with Id 5 gives ".5.",
            // and its child with Id 12 gives ".5.12.". The parent's own CodeComplet is read
            // recursively, so each ancestor resolves its own current assignment.
            get
            {
                if (ComputedProperties)
                {
                    if (AffectationCourante != null)
                    {
                        if (!AffectationCourante.PatrimoinePereId.HasValue)
                        {
                            return $".{Id}.";
                        }

                        if (AffectationCourante.PatrimoinePere != null)
                        {
                            return $"{AffectationCourante.PatrimoinePere.CodeComplet}{Id}.";
                        }
                    }
                }

                // Reached when computation is off, there is no current assignment, or the parent
                // id is set but the parent object is not loaded.
                return string.Empty;
            }
        }
        [IgnoreMap]
        private string _libelleComplet;
        [IgnoreMap]
        [OdataAttribute("Libellé complet")]
        public string LibelleComplet
        {
            // Joins labels with "/" from the root down. A root returns its Libelle, and a child of
            // "Site" labelled "Salle" returns "Site/Salle".
            get
            {
                if (ComputedProperties)
                {
                    if (AffectationCourante != null)
                    {
                        if (AffectationCourante != null)
                        {
                            if (!AffectationCourante.PatrimoinePereId.HasValue)
                            {
                                return Libelle;
                            }

                            if (AffectationCourante.PatrimoinePere != null)
                            {

                                return $"{AffectationCourante.PatrimoinePere.LibelleComplet}/{Libelle}";
                            }
                        }
                    }

                }
                // Fallback to the stored value, which only the private setter and the CompleteText
                // getter write.
                return _libelleComplet;
            }
            private set => _libelleComplet = value;
        }
        [IgnoreMap]
        [OdataAttribute("Libellé complet utilisateur")]
        public string CompleteText
        {
            // Same path as LibelleComplet, but each level contributes its Text, so user labels
            // replace the raw labels all the way up.
            get
            {

                if (ComputedProperties)
                {

                    if (AffectationCourante != null)
                    {
                        if (!AffectationCourante.PatrimoinePereId.HasValue)
                        {
                            return Text;
                        }

                        if (AffectationCourante.PatrimoinePere != null)
                        {
                            return $"{AffectationCourante.PatrimoinePere.CompleteText}/{Text}";
                        }
                    }

                }

                // Without a computed hierarchy, the stored full label is reused and only its last
                // segment is replaced. When it is empty, it is seeded with Libelle, and this write
                // persists, so a later LibelleComplet returns Libelle.
                if (string.IsNullOrEmpty(_libelleComplet))
                {
                    _libelleComplet = Libelle;
                }
                // A stored "Site/Bat" with Text "Mon bât" gives "Site/Mon bât". With no slash, the
                // item is treated as a root and Text alone is returned.
                var index = _libelleComplet.LastIndexOf('/');
                if (index == -1)
                {
                    return Text;
                }
                var result = $"{_libelleComplet.Substring(0, index)}/{Text}";
                return result;
            }
        }
        /// <summary>
        /// Niveau 1 => racine, niveau = parent.niveau+1
        /// </summary>
        [IgnoreMap]
        [OdataAttribute("Niveau")]
        public int Niveau
        {
            // Recurses through the parents. A root is 1 and a grandchild of a root is 3. It is 0
            // whenever the chain cannot be resolved.
            get
            {
                if (ComputedProperties)
                {
                    if (AffectationCourante != null)
                    {
                        if (!AffectationCourante.PatrimoinePereId.HasValue)
                        {
                            return 1;
                        }

                        if (AffectationCourante.PatrimoinePere != null)
                        {
                            return AffectationCourante.PatrimoinePere.Niveau + 1;
                        }
                    }

                }
                return 0;
            }
        }
        /// <summary>
        /// Champ informatif
        /// </summary>
        [OdataAttribute("Peut être prêté")]
        public bool FPret { get; set; }
        /// <summary>
        /// Champ informatif
        /// </summary>
        [OdataAttribute("Peut être loué")]
        public bool FLocation { get; set; }
        /// <summary>
        /// Affectations
        /// </summary>
        public virtual ICollection<PatrimoineAffectationOdataDTO> Affectations { get; set; }

        /// <summary>
        /// Reference date for choosing the current assignment and role holders. It is neither
        /// serialized nor mapped, so calling code must set it. Left at its default, it is the
        /// minimal DateTime, and any assignment with an end date counts as still open.
        /// </summary>
        [JsonIgnore]
        [IgnoreMap]
        public virtual DateTime CurrentDate { get; set; }

        /// <summary>
        /// Cache for AffectationCourante. A null result is not cached and is recomputed on every
        /// read, but a found assignment stays even if CurrentDate changes later.
        /// </summary>
        private PatrimoineAffectationOdataDTO _affectationCourante;
        [JsonIgnore]
        [IgnoreMap]
        public virtual PatrimoineAffectationOdataDTO AffectationCourante
        {
            get
            {
                if (_affectationCourante == null)
                {
                    if (Affectations != null)
                    {
                        // First looks for an assignment that is still open, sorted by ascending
                        // end date; LINQ sorts null end dates first, so an open-ended assignment
                        // wins over one ending later. Failing that, it takes the one that ended
                        // most recently on or before CurrentDate. It stays null when Affectations
                        // is null or empty.
                        _affectationCourante = Affectations.OrderBy(paf => paf.DateFin).FirstOrDefault(paf => !paf.DateFin.HasValue || paf.DateFin > CurrentDate) ?? Affectations.OrderByDescending(paf => paf.DateFin).FirstOrDefault(paf => paf.DateFin <= CurrentDate);
                    }
                }
                return _affectationCourante;
            }
        }
        /// <summary>
        /// Nature activité
        /// </summary>
        [JsonIgnore]
        private int? NaturePatrimoineId { get; set; }

        /// <summary>
        /// Label given directly. It is used only while the NaturePatrimoine navigation is null.
        /// </summary>
        [IgnoreMap]
        private string _libelleNaturPatrimoine;

        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "La nature d'équipement est obligatoire")]
        [OdataAttribute("Nature d'équipement")]
        public string LibelleNaturePatrimoine
        {
            // A loaded nature always wins, and the getter returns its full hierarchical label
            // rather than the value that was set.
            get => NaturePatrimoine != null ? NaturePatrimoine.LibelleComplet : _libelleNaturPatrimoine;
            set => _libelleNaturPatrimoine = value;
        }

        [JsonIgnore]
        public virtual DTOs.Odata.Reference.NaturePatrimoineOdataDTO NaturePatrimoine { get; set; }
        /// <summary>
        /// Tiers rattachés
        /// </summary>
        public virtual ICollection<BonsRoleTiersOdataDTO> BonsRoleTiers { get; set; }

        [JsonIgnore]
        [IgnoreMap]
        public BonsRoleTiersOdataDTO CollectiviteDAffectation
        {
            // Lazily resolves the current holder of the Locataire role. A value that was set is
            // kept; a null lookup is repeated on each read.
            get => _collectiviteDAffectation ?? (_collectiviteDAffectation = GetAffectationCourante(RoleId.Locataire));
            set => _collectiviteDAffectation = value;
        }

        [JsonIgnore]
        [IgnoreMap]
        public BonsRoleTiersOdataDTO ServiceDAffectation
        {
            // Same lazy lookup for the Service role.
            get => _serviceDAffectation ?? (_serviceDAffectation = GetAffectationCourante(RoleId.Service));
            set => _serviceDAffectation = value;
        }

        [JsonIgnore]
        public int? ProprietaireBudgetId { get; set; }
        /// <summary>
        /// Gates every hierarchy computation. It starts true, and when false the hierarchy getters
        /// skip to their fallbacks.
        /// </summary>
        [IgnoreMap]
        private bool ComputedProperties { get; set; } = true;

        [IgnoreMap]
        private BonsRoleTiersOdataDTO _collectiviteDAffectation;

        [IgnoreMap]
        private BonsRoleTiersOdataDTO _serviceDAffectation;

        [IgnoreMap]
        private BonsRoleTiersOdataDTO _proprietaire;
        [IgnoreMap]
        private string _libelleproprietaire;

        /// <summary>
        /// Applies the same date rule as AffectationCourante to BonsRoleTiers, restricted to one
        /// role. It prefers the open entry ending soonest, with open-ended entries first, and
        /// otherwise takes the latest ended one. It returns null when the collection is null or has
        /// no entry for the role.
        /// </summary>
        private BonsRoleTiersOdataDTO GetAffectationCourante(RoleId roleId)
        {
            if (BonsRoleTiers == null)
                return null;

            var result = BonsRoleTiers.OrderBy(brt => brt.DateDeFin).FirstOrDefault(brt => (brt.DateDeFin == null || brt.DateDeFin > CurrentDate) && brt.RoleId == roleId) ?? BonsRoleTiers.OrderByDescending(brt => brt.DateDeFin).FirstOrDefault(brt => brt.DateDeFin <= CurrentDate && brt.RoleId == roleId);

            return result;
        }

        [OdataAttribute("Propriétaire")]
        public string LibelleProprietaire
        {
            get
            {
                // A non-empty label that was set wins. Otherwise the name of the current owner's
                // tiers is used, or an empty string when there is no owner.
                if (string.IsNullOrEmpty(_libelleproprietaire))
                {
                    return Proprietaire != null ? Proprietaire.Tiers.Nom : string.Empty;
                }

                return _libelleproprietaire;

            }
            set => _libelleproprietaire = value;
        }

        [JsonIgnore]
        [IgnoreMap]
        public BonsRoleTiersOdataDTO Proprietaire
        {
            // Lazily resolves the current Proprietaire role holder. A null result is looked up
            // again on the next read.
            get => _proprietaire ?? (_proprietaire = GetAffectationCourante(RoleId.Proprietaire));
            set => _proprietaire = value;
        }
    }
    /// <summary>
    /// Flat variant carrying foreign-key ids (type, nature) instead of navigation objects and
    /// computed hierarchy properties.
    /// </summary>
    public class PatrimoineSimpleOdataDTO : DTO
    {

        /// <summary>
        /// Libellé de l'équipement
        /// </summary>
        public string Libelle { get; set; }
        public string NumeroPatrimoine1 { get; set; }
        /// <summary>
        /// Numéro équipement 2 (code interne)
        /// </summary>
        public string NumeroPatrimoine2 { get; set; }
        /// <summary>
        /// Numéro équipement 3 (identification)
        /// </summary>
        public string NumeroPatrimoine3 { get; set; }

        /// <summary>
        /// Date d'entrée de l'équipement dans le patrimoine
        /// </summary>
        public DateTime DateEntree { get; set; }
        /// <summary>
        /// Date de sortie de l'équipement du patrimoine
        /// </summary>
        public DateTime? DateSortie { get; set; }

        public int TypePatrimoineId { get; set; }

        public int? NaturePatrimoineId { get; set; }

    }
    /// <summary>
    /// Site item with a fixed type and icon code 15.
    /// </summary>
    [AutoMapperAttribute(typeof(Models.Patrimoine.Site))]
    public class SiteOdataDTO : PatrimoineOdataDTO
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Site;

        public override int CodeIcone => 15;
    }
    /// <summary>
    /// Road item that flattens its start and end addresses into separate street, postal-code and
    /// city columns for OData. Each column is cached lazily from the addresses linked to the item.
    /// </summary>
    public class VoirieOdata2DTO : PatrimoineEquipementOdata2DTO
    {

        /// <summary>
        /// This label attribute applies to the TypePatrimoine override below.
        /// </summary>
        [OdataAttribute("Type de patrimoine")]

        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Voirie;
        /// <summary>
        /// Constant. It has no setter, so it cannot be changed per instance.
        /// </summary>
        [OdataAttribute("Code type d'équipement")]
        public int CodeTypeEquipement => 2;
        [OdataAttribute("Rue de l'adresse de début")]
        [JsonIgnore]
        public string AdresseDebutRue
        {
            // A null or empty cached value triggers a new lookup on each read, so a blank result
            // is never cached. Setting a non-empty value overrides the address, and setting null
            // or empty restores the lookup.
            get => string.IsNullOrEmpty(_adrDRue) ? _adrDRue = AdresseDebut == null ? string.Empty : AdresseDebut.Adresse1 : _adrDRue;
            set => _adrDRue = value;
        }

        [OdataAttribute("Code postal de l'adresse de début")]
        [JsonIgnore]
        public string AdresseDebutCP
        {
            get => string.IsNullOrEmpty(_adrDCp) ? _adrDCp = AdresseDebut == null ? string.Empty : AdresseDebut.CodePostal : _adrDCp;
            set => _adrDCp = value;
        }

        [OdataAttribute("Ville de l'adresse de début")]
        [JsonIgnore]
        public string AdresseDebutVille
        {
            get => string.IsNullOrEmpty(_adrDVille) ? _adrDVille = AdresseDebut == null ? string.Empty : AdresseDebut.Ville : _adrDVille;
            set => _adrDVille = value;
        }

        [OdataAttribute("Rue de l'adresse de fin")]
        [JsonIgnore]
        public string AdresseFinRue
        {
            get => string.IsNullOrEmpty(_adrFRue) ? _adrFRue = AdresseFin == null ? string.Empty : AdresseFin.Adresse1 : _adrFRue;
            set => _adrFRue = value;
        }

        [OdataAttribute("Code postal de l'adresse de fin")]
        [JsonIgnore]
        public string AdresseFinCP
        {
            get => string.IsNullOrEmpty(_adrFCp) ? _adrFCp = AdresseFin == null ? string.Empty : AdresseFin.CodePostal : _adrFCp;
            set => _adrFCp = value;
        }

        [OdataAttribute("Ville de l'adresse de fin")]
        [JsonIgnore]
        public string AdresseFinVille
        {
            get => string.IsNullOrEmpty(_adrFVille) ? _adrFVille = AdresseFin == null ? string.Empty : AdresseFin.Ville : _adrFVille;
            set => _adrFVille = value;
        }

        private DTOs.Odata.Commun.AdresseOdataDTO _adresseDebut;

        /// <summary>
        /// Resolved once from Adresses. If no start address exists, null stays in the field and the
        /// lookup repeats on the next read.
        /// </summary>
        private DTOs.Odata.Commun.AdresseOdataDTO AdresseDebut
        {
            get => _adresseDebut == null ? _adresseDebut = GetAdresseDebut() : _adresseDebut;
            set => _adresseDebut = value;
        }
        private DTOs.Odata.Commun.AdresseOdataDTO _adresseFin;
        private DTOs.Odata.Commun.AdresseOdataDTO AdresseFin
        {
            get => _adresseFin == null ? _adresseFin = GetAdresseFin() : _adresseFin;
            set => _adresseFin = value;
        }

        private string _adrDRue;
        private string _adrDCp;
        private string _adrDVille;

        private string _adrFRue;
        private string _adrFCp;
        private string _adrFVille;

        private DTOs.Odata.Commun.AdresseOdataDTO GetAdresseDebut()
        {
            // Takes the first linked entry whose address has type code 7. Entries without an
            // Adresse are skipped and later matches are ignored.
            var adresse = Adresses?.FirstOrDefault(a => a.Adresse != null && a.Adresse.CodeTypeAdresse == 7);
            return adresse?.Adresse;
        }

        private DTOs.Odata.Commun.AdresseOdataDTO GetAdresseFin()
        {
            // Same as the start lookup but with type code 8. It returns null when Adresses is null
            // or nothing matches.
            var adresse = Adresses?.FirstOrDefault(a => a.Adresse != null && a.Adresse.CodeTypeAdresse == 8);
            return adresse?.Adresse;
        }

    }
    /// <summary>
    /// Road variant built on PatrimoineEquipementOdataDTO, with icon code 3 and equipment type code
    /// 2.
    /// </summary>
    public class VoirieOdataDTO : PatrimoineEquipementOdataDTO
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.Voirie;
        public override int CodeIcone => 3;

        public override int CodeTypeEquipement => 2;
    }

    /// <summary>
    /// Category of control states, attached to a patrimony type.
    /// </summary>
    [AutoMapperAttribute(typeof(CategorieEtatControle))]
    public class CategorieEtatControleOdataDTO : DTO
    {
        [OdataAttribute("Libellé")]
        public string Libelle { get; set; }
        public TypePatrimoine TypePatrimoine { get; set; }
    }
    /// <summary>
    /// Control planned on a patrimony item from a control model, with up to two periodicities,
    /// counters of controls done and allowed, and the previous and next control dates.
    /// </summary>
    [AutoMapperAttribute(typeof(Controle))]
    public class ControleOdataDTO : DTO
    {
        public int ModeleControleId { get; set; }
        public virtual ModeleControleOdataDTO ModeleControle { get; set; }
        public int PatrimoineId { get; set; }
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }
        [OdataAttribute("Date de fin")]
        public DateTime? DateFin { get; set; }
        [OdataAttribute("Nombre de contrôle effectué")]
        public int? NbControlesEffectues { get; set; }
        [OdataAttribute("Nombre d'occurence maximale")]
        public int? NbOccurenceMaxi { get; set; }
        [OdataAttribute("Date du prochain contrôle")]
        public DateTime? DateProchainControle { get; set; }
        [OdataAttribute("Compteur prochain contrôle")]
        public int? CompteurProchainControle { get; set; }
        public int? Periodicite1Id { get; set; }
        public virtual DTOs.Odata.Commun.PeriodiciteOdataDTO Periodicite1 { get; set; }
        public int? Periodicite2Id { get; set; }
        [OdataAttribute("Observations")]
        public string Observations { get; set; }
        public virtual DTOs.Odata.Commun.PeriodiciteOdataDTO Periodicite2 { get; set; }
        [OdataAttribute("Date du dernier contrôle")]
        public DateTime? DateDernierControle { get; set; }
    }

    /// <summary>
    /// Declarative element item, with type ElementDeclaratif, icon code 1, and its own
    /// characteristic values.
    /// </summary>
    [AutoMapperAttribute(typeof(ElementDeclaratifPatrimoine))]
    public class ElementDeclaratifPatrimoineOdataDTO : PatrimoineOdataDTO
    {
        public override TypePatrimoine TypePatrimoine => TypePatrimoine.ElementDeclaratif;
        public override int CodeIcone => 1;
        public virtual System.Collections.Generic.ICollection<ElementDeclaratifPatrimoineValeurCaracteristiqueOdataDTO> Caracteristiques { get; set; }
    }
    /// <summary>
    /// Characteristic value of a declarative element. It links to its readings and to its list-type
    /// values.
    /// </summary>
    [AutoMapperAttribute(typeof(ElementDeclaratifPatrimoineValeurCaracteristique))]
    public class ElementDeclaratifPatrimoineValeurCaracteristiqueOdataDTO : DTOs.Odata.Commun.ValeurCaracteristiqueOdataDTO
    {
        public int PatrimoineId { get; set; }
        public int? PatrimoineElementDeclaratifId { get; set; }
        public virtual PatrimoineElementDeclaratifOdataDTO PatrimoineElementDeclaratif { get; set; }
        public virtual System.Collections.Generic.ICollection<ElementDeclaratifReleveCaracteristiqueOdataDTO> ElementDeclaratifReleveCaracteristiques { get; set; }
        public virtual System.Collections.Generic.ICollection<ElementDeclaratifValeurCaracteristiqueListeOdataDTO> ElementDeclaratifValeurCaracteristiqueListes { get; set; }
    }
    /// <summary>
    /// Reading of a declarative element characteristic, pointing back to the value it belongs to.
    /// </summary>
    [AutoMapperAttribute(typeof(ElementDeclaratifReleveCaracteristique))]
    public class ElementDeclaratifReleveCaracteristiqueOdataDTO : ReleveCaracteristiqueOdataDTO
    {
        public int ElementValeurCaracteristiqueId { get; set; }
        public virtual ElementDeclaratifPatrimoineValeurCaracteristiqueOdataDTO ElementDeclaratifPatrimoineValeurCaracteristique { get; set; }
    }
    [AutoMapperAttribute(typeof(ElementDeclaratifValeurCaracteristiqueListe))]
    public class ElementDeclaratifValeurCaracteristiqueListeOdataDTO : DTOs.Odata.Commun.ValeurCaracteristiqueOdataDTO
    {
        public int ElementDeclaratifValeurCaracteristiqueId { get; set; }
        public virtual ElementDeclaratifPatrimoineValeurCaracteristiqueOdataDTO ElementDeclaratifPatrimoineValeurCaracteristique { get; set; }
    }

    /// <summary>
    /// Reading of an equipment characteristic, linked to its value by
    /// EquipementValeurCaracteristiqueId.
    /// </summary>
    [AutoMapperAttribute(typeof(EquipementReleveCaracteristique))]
    public class EquipementReleveCaracteristiqueOdataDTO : ReleveCaracteristiqueOdataDTO
    {
        public int EquipementValeurCaracteristiqueId { get; set; }
        public virtual EquipementValeurCaracteristiqueOdataDTO EquipementValeurCaracteristique { get; set; }
    }
    [AutoMapperAttribute(typeof(EquipementValeurCaracteristiqueListe))]
    public class EquipementValeurCaracteristiqueListeOdataDTO : DTOs.Odata.Commun.ValeurCaracteristiqueListeOdataDTO
    {
        public int EquipementValeurCaracteristiqueId { get; set; }
        public virtual EquipementValeurCaracteristiqueOdataDTO EquipementValeurCaracteristique { get; set; }
    }
    /// <summary>
    /// Characteristic value of an equipment item. It groups that value's readings and list entries.
    /// </summary>
    [AutoMapperAttribute(typeof(EquipementValeurCaracteristique))]
    public class EquipementValeurCaracteristiqueOdataDTO : DTO
    {
        public int PatrimoineId { get; set; }
        public virtual System.Collections.Generic.ICollection<EquipementReleveCaracteristiqueOdataDTO> EquipementReleveCaracteristiques { get; set; }
        public virtual System.Collections.Generic.ICollection<EquipementValeurCaracteristiqueListeOdataDTO> EquipementValeurCaracteristiqueListes { get; set; }
    }

    /// <summary>
    /// Control state belonging to a category given by CategorieEtatsId.
    /// </summary>
    [AutoMapperAttribute(typeof(EtatControle))]
    public class EtatControleOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public int CategorieEtatsId { get; set; }
        public virtual CategorieEtatControleOdataDTO CategorieEtats { get; set; }
    }
    /// <summary>
    /// Links an intervention, repair order or task to a patrimony item and optionally one of its
    /// assignments, with a distribution share in Repartition.
    /// </summary>
    [AutoMapperAttribute(typeof(InterventionPatrimoine))]
    public class InterventionPatrimoineOdataDTO : DTO
    {
        public int? PatrimoineId { get; set; }
        public virtual PatrimoineOdataDTO Patrimoine { get; set; }
        public int? PatrimoineAffectationId { get; set; }
        public virtual PatrimoineAffectationOdataDTO PatrimoineAffectation { get; set; }
        public int? InterventionId { get; set; }
        public int? OrdreDeReparationId { get; set; }
        public int? TacheId { get; set; }
        public decimal Repartition { get; set; }
        public int? ProprietairePatrimoineId { get; set; }
        public int? ServicePatrimoineId { get; set; }
        public int? ProprietaireBudgetPatrimoineId { get; set; }
        /// <summary>
        /// Exposes only the first control in the collection's enumeration order. It is null when
        /// Controles is null or empty.
        /// </summary>
        public DTOs.Odata.Intervention.InterventionControleOdataDTO Controle => Controles != null ? Controles.FirstOrDefault() : null;
        public virtual System.Collections.Generic.ICollection<DTOs.Odata.Intervention.InterventionControleOdataDTO> Controles { get; set; }


    }
    /// <summary>
    /// Control model that names a state category and carries default observations.
    /// </summary>
    [AutoMapperAttribute(typeof(ModeleControle))]
    public class ModeleControleOdataDTO : DTO
    {
        public string Libelle { get; set; }
        public int CategorieEtatsId { get; set; }
        public string Observations { get; set; }
        public virtual CategorieEtatControleOdataDTO CategorieEtats { get; set; }
    }
}
