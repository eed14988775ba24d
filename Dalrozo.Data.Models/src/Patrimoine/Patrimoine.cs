/*
 * Abstract base for the asset kinds listed in its KnownType attributes, holding shared numbers,
 * dates and flags. The hierarchy properties CodeComplet, CompleteText, LibelleComplet and Niveau
 * recurse through AffectationCourante.PatrimoinePere, so they rely on Affectations and each
 * parent's affectations being loaded. AffectationCourante and the two tiers-role properties pick
 * the record current at CurrentDate and cache the first non-null result, so CurrentDate and the
 * collections must be set before those getters are first read. Setting ComputedProperties to false
 * stops the recursion and falls back on stored values.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Patrimoine
{
    [KnownType(typeof(Batiment))]
    [KnownType(typeof(EspaceVert))]
    [KnownType(typeof(Voirie))]
    [KnownType(typeof(Vehicule))]
    [KnownType(typeof(ElementDeclaratifPatrimoine))]
    [KnownType(typeof(Site))]
    [KnownType(typeof(PatrimoineArticle))] 
    public abstract class Patrimoine : Entity
    {
        #region Propriétés de patrimoine

        /// <summary>
        /// Getter-only; subtypes return a constant, as EspaceVert and ElementDeclaratifPatrimoine
        /// do.
        /// </summary>
        public abstract TypePatrimoine TypePatrimoine { get; }

        [Required, StringLength(100)]
        public string Libelle { get; set; }

        [Required]
        public virtual int CodeIcone { get; set; }

        [StringLength(50)]
        public string NumeroPatrimoine1 { get; set; }

        [StringLength(50)]
        public string NumeroPatrimoine2 { get; set; }

        [StringLength(50)]
        public virtual string NumeroPatrimoine3 { get; set; }

        [Required]
        public bool Archivage { get; set; }

        [Required]
        public DateTime DateEntree { get; set; }

        public DateTime? DateSortie { get; set; }

        #endregion

        #region Propriétés (non mappées) calculées

        private string _text;
        private string _libelleComplet;

        /// <summary>
        /// A null _text makes Text fall back to Libelle.
        /// </summary>
        public virtual string Text
        {
            get { return _text ?? Libelle; }
            set { _text = value; }
        }


        /// <summary>
        /// Builds a dotted path of ids from the root: a root with Id 5 gives ".5.", and its child
        /// with Id 12 gives ".5.12.". Returns empty when computation is off, no current affectation
        /// exists, or a parent id is set but the parent is not loaded.
        /// </summary>
        [JsonIgnore]
        public string CodeComplet
        {
            get
            {
                if (ComputedProperties)
                {
                    var pa = AffectationCourante;
                    if (pa != null)
                    {
                        if (!pa.PatrimoinePereId.HasValue)
                        {
                            return string.Format(".{0}.", Id);
                        }
                        else if (pa.PatrimoinePere != null)
                        {
                            return string.Format("{0}{1}.", pa.PatrimoinePere.CodeComplet, Id);
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks the same way as LibelleComplet but joins Text values. When the walk cannot run,
        /// the stored _libelleComplet supplies the parent path: with "Site/Bat A" stored, i is 4
        /// and the result is "Site/" + Text; a null value or one with no "/" gives Text alone.
        /// </summary>
        public string CompleteText
        {
            get
            {
                if (ComputedProperties)
                {
                    var pa = AffectationCourante;
                    if (pa != null)
                    {
                        if (!pa.PatrimoinePereId.HasValue)
                        {
                            return Text;
                        }
                        else if (pa.PatrimoinePere != null)
                        {
                            return pa.PatrimoinePere.CompleteText + "/" + Text;
                        }
                    }
                }
                var i = _libelleComplet?.LastIndexOf('/') ?? -1;
                return i == -1 ? Text : (_libelleComplet.Substring(0, i) + "/" + Text);
            }
        }

        /// <summary>
        /// Computed as the parent's path plus "/" plus Libelle, e.g. "Site/Bâtiment A". The setter
        /// fills only the fallback, which is returned when computation is off, no affectation is
        /// found or the parent is not loaded, so a set value is not seen while a computed path
        /// exists.
        /// </summary>
        [Required]
        public string LibelleComplet
        {
            get
            {
                if (ComputedProperties)
                {
                    var pa = AffectationCourante;
                    if (pa != null)
                    {
                        if (!pa.PatrimoinePereId.HasValue)
                        {
                            return Libelle;
                        }
                        else if (pa.PatrimoinePere != null)
                        {
                            return pa.PatrimoinePere.LibelleComplet + "/" + Libelle;
                        }
                    }
                }
                return _libelleComplet;
            }
            set { _libelleComplet = value; }
        }


        /// <summary>
        /// Depth in the hierarchy: 1 for a root, the parent's level plus 1 for a child, 0 when it
        /// cannot be computed.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public int Niveau
        {
            get
            {
                if (ComputedProperties)
                {
                    var pa = AffectationCourante;
                    if (pa != null)
                    {
                        if (!pa.PatrimoinePereId.HasValue)
                        {
                            return 1;
                        }
                        else if (pa.PatrimoinePere != null)
                        {
                            return pa.PatrimoinePere.Niveau + 1;
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Defaults to true; set it to false to make the four path properties use their fallbacks
        /// without touching parents.
        /// </summary>
        public bool ComputedProperties { get; set; } = true;

        [IgnoreDataMember]
        public bool Autorise { get; set; } = true;

        [IgnoreDataMember]
        public bool Affiche { get; set; } = true;

        [Required]
        public bool FPret { get; set; }

        [Required]
        public bool FLocation { get; set; }
        #endregion

        #region Propriétés d'affectation
        /// <summary>
        /// Cache for AffectationCourante; nothing here resets it, so once a non-null value is
        /// cached, later changes to CurrentDate or Affectations are not picked up.
        /// </summary>
        private PatrimoineAffectation _affectationCourante;
        public virtual ICollection<PatrimoineAffectation> Affectations { get; set; }

        /// <summary>
        /// Reference date for choosing the current affectation and tiers roles; if it is never set,
        /// it holds DateTime.MinValue.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public virtual DateTime CurrentDate { get; set; }

        [IgnoreDataMember]
        public bool ArchiveMobile { get; set; } = false;

        [JsonIgnore, IgnoreDataMember]
        public virtual PatrimoineAffectation AffectationCourante
        {
            get
            {
                if (_affectationCourante == null)
                {
                    if (Affectations != null)
                    {
                        // Prefers a record still open at CurrentDate (no end, or an end after it).
                        // OrderBy puts a null DateFin first, so an open-ended record wins over one
                        // with a future end.
                        var pa = Affectations.OrderBy(paf => paf.DateFin).FirstOrDefault(paf => !paf.DateFin.HasValue || paf.DateFin > CurrentDate);
                        if (pa == null)
                        {
                            // If none is open, takes the record that ended most recently on or
                            // before CurrentDate.
                            pa = Affectations.OrderByDescending(paf => paf.DateFin).FirstOrDefault(paf => paf.DateFin <= CurrentDate);
                        }
                        _affectationCourante = pa;
                    }
                }
                return _affectationCourante;
            }
        }
        #endregion

        #region Propriétés de Nature
        public int? NaturePatrimoineId { get; set; }

        public virtual NaturePatrimoine NaturePatrimoine { get; set; }
        #endregion

        #region Propriétés de Tiers
        private BonsRoleTiers _collectiviteDAffectation;
        private BonsRoleTiers _serviceDAffectation;

        public virtual ICollection<BonsRoleTiers> BonsRoleTiers { get; set; }

        /// <summary>
        /// Resolved lazily and cached; an assignment replaces the cache, and a null cache triggers
        /// a new lookup on the next read.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public BonsRoleTiers CollectiviteDAffectation { get { return _collectiviteDAffectation ?? (_collectiviteDAffectation = GetAffectationCourante(RoleId.CollectiviteDAffectation)); } set { _collectiviteDAffectation = value; } }

        [JsonIgnore, IgnoreDataMember]
        public BonsRoleTiers ServiceDAffectation { get { return _serviceDAffectation ?? (_serviceDAffectation = GetAffectationCourante(RoleId.ServiceDAffectation)); } set { _serviceDAffectation = value; } }

        /// <summary>
        /// Applies the AffectationCourante rule filtered by role: an entry open at CurrentDate
        /// first, open-ended ones before others, else the latest one ended by then. Returns null
        /// when BonsRoleTiers is not loaded or no entry has the role.
        /// </summary>
        private BonsRoleTiers GetAffectationCourante(RoleId roleId)
        {
            if (BonsRoleTiers == null) return null;
            var brt = BonsRoleTiers.OrderBy(brt2 => brt2.DateDeFin).FirstOrDefault(brt2 => (!brt2.DateDeFin.HasValue || brt2.DateDeFin > CurrentDate) && brt2.RoleId == roleId);
            if (brt == null) brt = BonsRoleTiers.OrderByDescending(brt2 => brt2.DateDeFin).FirstOrDefault(brt2 => brt2.DateDeFin <= CurrentDate && brt2.RoleId == roleId);
            return brt;
        }
        #endregion

        #region Propriétés déclaratives

        public int? ProprietaireBudgetId { get; set; }

        public string CodeAnalytique { get; set; }
        #endregion

        #region Propriétés d'état

        public int? EtatPatrimoineId { get; set; }
        #endregion

        #region Propriétés de navigation
        public virtual ICollection<Photo> Photos { get; set; }

        public virtual ICollection<PieceJointe> PiecesJointes { get; set; }

        #endregion
    }
}
